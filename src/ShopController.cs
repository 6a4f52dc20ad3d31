/*
 * Fills two UIGrids with weapons and shields from Entity data, sorted by attack or by defense, and
 * tracks which tab is shown. Refresh rebuilds both grids on every enable and then defers
 * Reposition through Invoke, so the layout runs after the destroyed items are gone. Switching tabs
 * stores how far that list was revealed in PlayerPrefs, and this stored count drives the new
 * badges next time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopController : MonoBehaviour {
	const int Weapon = 0;
	const int Shield = 1;
	
	[SerializeField] UIGrid[] grids;
		
	int mAppearingWeapon = 0;
	int mAppearingShield = 0;
	int mStarCnt = 0;
	UIToggle mWeaponTab;
	UIToggle mShieldTab;
	
	void Awake() {
		foreach(UIGrid grid in grids) {
			// Names are compared as b before a, so items sort in descending name order.
			grid.onCustomSort = delegate(Transform a, Transform b) {
				return String.Compare(b.name, a.name); // 特に意味はない
			};
		}
		mWeaponTab = transform.FindChild("WeaponTab").GetComponent<UIToggle>();
		mShieldTab = transform.FindChild("ShieldTab").GetComponent<UIToggle>();
		gameObject.SetActive( false );
	}
	
	void OnEnable() {
		Refresh();
	}
	
	public void Refresh() {
		mStarCnt = GameData.Instance.ComputeTotalStarCount();
		List<Equipment> weaponList = new List<Equipment>(Entity.Instance.weapons.Values);
		// Subtracting the values sorts in ascending order, weakest first.
		weaponList.Sort((a, b) => a.attack - b.attack );
		List<Equipment> shieldList = new List<Equipment>(Entity.Instance.shields.Values);
		shieldList.Sort((a, b) => a.defense - b.defense );
		mAppearingWeapon = CreateEquipmentItems(weaponList, grids[Weapon], GameData.Instance.playerStatus.weapon);
		mAppearingShield = CreateEquipmentItems(shieldList, grids[Shield], GameData.Instance.playerStatus.shield);
		Invoke ("Reposition", 0);
	}

	void Reposition(){
		foreach( var grid in grids ){
			grid.gameObject.SetActive( true );
			grid.Reposition();
			grid.GetComponent<UIScrollView>().ResetPosition();
		}
		if( mWeaponTab.value ){
			ChangeWeapon();
		}
		else{
			ChangeShield();
		}
	}

	string GetAppearingPrefKey(EquipmentType type) {
		return "AppearedEquipment" + type.ToString();
	}
	
	// 星が足りない商品が出るまで表示していく。出たら止める
	int CreateEquipmentItems(List<Equipment> equipments, UIGrid grid, Equipment possession) {
		int count = 0;
		int appearingCount = PlayerPrefs.GetInt(GetAppearingPrefKey(possession.type), 0);
		
		foreach(Transform item in grid.transform) {
			Destroy(item.gameObject);
		}
		
		// Items up to the owned one are created without setting IsNew and do not count toward the
		// result. If the owned item is not in the list, current is -1 and every item goes through
		// the reveal check.
		int current = equipments.IndexOf(possession);
		for(int i = 0; i < equipments.Count; i ++) {
			Equipment equipment = equipments[i];
			EquipmentItem item = TitleResource.Instance.CreateEquipmentItem(i, grid.transform, equipment);
			if(i > current) {
				item.IsNew = (appearingCount < i);
				count = i;
				// Example with 5 items: the owned item is at index 1 and the star cost is exceeded
				// at index 3. Items 0 to 3 are created, the loop stops, and the method returns 3.
				// An item is marked new when its index is above the stored count.
				if(equipment.starCount > mStarCnt) {
					break;
				}
			}
		}
		return count;
	}
	
	public void OnChangeWeapon() {
		ChangeWeapon();
	}
	
	private void ChangeWeapon() {
		mWeaponTab.value = true;
		grids[Weapon].gameObject.SetActive(true);
		grids[Shield].gameObject.SetActive(false);
		
		PlayerPrefs.SetInt(GetAppearingPrefKey(EquipmentType.Weapon), mAppearingWeapon);
	}
	
	public void OnChangeShield() {
		ChangeShield();
	}
	
	private void ChangeShield() {
		mShieldTab.value = true;
		grids[Weapon].gameObject.SetActive(false);
		grids[Shield].gameObject.SetActive(true);
		
		PlayerPrefs.SetInt(GetAppearingPrefKey(EquipmentType.Shield), mAppearingShield);
	}
}
