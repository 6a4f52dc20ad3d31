/*
 * Renders one shop entry for an Equipment. SetEquipment fills the name and price, tints the price
 * and enables the button by CanBuy, then shows either the sold-out and equipped state for owned
 * gear or a star shortfall for gear the player cannot unlock yet. Awake must run before
 * SetEquipment, because it caches the button and sprite components that SetEquipment uses. OnClick
 * opens the shop dialog only while the item can be bought.
 */
using UnityEngine;

public class EquipmentItem : MonoBehaviour {
	[SerializeField] GameObject newIcon;
	[SerializeField] GameObject soldOutIcon;
	[SerializeField] GameObject valid;
	[SerializeField] GameObject invalid;
	[SerializeField] UILabel name;
	[SerializeField] UILabel remainingStar;
	[SerializeField] UILabel value;
	[SerializeField] GameObject price;
	[SerializeField] GameObject equipped;
	UIButton mButton;
	UI2DSprites mSprite;
	/// <summary>
	/// スプライトに表示するUI2DSpriteの番号.
	/// </summary>
	const int SpriteValid = 0;
	/// <summary>
	/// スプライトに表示するUI2DSpriteの番号.
	/// </summary>
	const int SpriteInvalid = 1;
	/// <summary>
	/// Each channel is divided by 256, so a red value of 163 gives about 0.637.
	/// </summary>
	Color CantBuy = new Color( 163f / 256f, 65f / 256f, 65f / 256f );

	public bool IsNew{
		set{ newIcon.SetActive(value); }
	}
	public Equipment Equipment{
		get;
		private set;
	}

	public void SetEquipment( Equipment equipment ){
		Equipment = equipment;
		name.text = equipment.DisplayName;
		value.text = equipment.price.ToString();
		if (equipment.CanBuy())
		{
			value.color = Color.black;	
		}
		else
		{
			value.color = CantBuy;
		}
		mButton.enabled = equipment.CanBuy();
		if( equipment.PossessedByPlayer() ){
			SetPossession( GameData.Instance.playerStatus.weapon == equipment ||
				GameData.Instance.playerStatus.shield == equipment );
		}
		else{
			int starCnt = GameData.Instance.ComputeTotalStarCount();
			// The shortfall view is reached only for items not owned. With 12 stars against a cost
			// of 15, the label reads 15必要（あと3）.
			if( starCnt < equipment.starCount ){
				SetStarShort( starCnt );
			}
		}
	}

	void Awake(){
		valid.SetActive( true);
		invalid.SetActive( false);
		mButton = GetComponent<UIButton>();
		mSprite = GetComponent<UI2DSprites>();
	}

	public void OnClick(){
		if( Equipment.CanBuy() ){
			Title.Instance.ShowShopDialog(Equipment);
		}
	}

	void SetPossession( bool currentEquip ){
		soldOutIcon.SetActive( true );
		price.SetActive( false );
		equipped.SetActive( currentEquip );
	}

	void SetStarShort( int starCnt ){
		remainingStar.text = string.Format( "{0}必要（あと{1}）", 
			Equipment.starCount, Equipment.starCount - starCnt );
		valid.SetActive( false );
		invalid.SetActive( true );
		mSprite.Show( SpriteInvalid );
	}
}
