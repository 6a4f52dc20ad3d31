/*
 * Purchase confirmation view. Each time it is shown, it fills its labels and icon from the
 * parent's Equipment, and pressing OK hands that equipment to Title.BuyEquipment.
 */
using UnityEngine;

/// <summary>
/// 機能購入確認画面
/// </summary>
public class TitleDialogShopConfirmController : MonoBehaviour {
	/// <summary>
	/// 親オブジェクト
	/// </summary>
	[SerializeField]
	private TitleDialogController parent;

	// 装備名
	[SerializeField]
	private UILabel name;

	// 変更前
	[SerializeField]
	private UILabel beforeValue;

	// 変更後
	[SerializeField]
	private UILabel afterValue;

	// 値段
	[SerializeField]
	private UILabel price;

	[SerializeField]
	private UI2DSprites type;		// 剣(0)/盾(1)

	private const int SpriteWeapon = 0;
	private const int SpriteShield = 1;

	private void Awake() {
		gameObject.SetActive(false);
	}

	private void OnEnable() {
		// 名前を更新
		name.text = parent.Equipment.DisplayName;
		// 攻撃力/防御力を更新
		if (parent.Equipment.type == EquipmentType.Weapon) {
			// "Before" shows the current attack. "After" is base attack plus the item's attack, so
			// base 10 and item 5 give 15, no matter what weapon is equipped now. Shields use
			// defense the same way.
			beforeValue.text = GameData.Instance.playerStatus.Attack.ToString();
			afterValue.text = (GameData.Instance.playerStatus.BaseAttack + parent.Equipment.attack).ToString();
		} else {
			beforeValue.text = GameData.Instance.playerStatus.Defense.ToString();
			afterValue.text = (GameData.Instance.playerStatus.BaseDefense + parent.Equipment.defense).ToString();
		}
		// 値段を更新
		price.text = parent.Equipment.price.ToString();
		// アイコンを更新
		type.Show(parent.Equipment.type == EquipmentType.Weapon ? SpriteWeapon : SpriteShield);
	}

	public void OnPressOkBtn() {
		Title.Instance.BuyEquipment(parent.Equipment);
	}
}
