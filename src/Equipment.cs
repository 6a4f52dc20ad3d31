using UnityEngine;

public class Equipment : ScriptableObject {
	public int id;
	public EquipmentType type;
	public string displayName;
	public int price;
	public int attack;
	public int defense;
	/// <summary>
	/// Total stars the player needs before this can be bought.
	/// </summary>
	public int starCount;

	public string DisplayName { get { return displayName; } }

	int Strength { get { return type == EquipmentType.Weapon ? attack : defense; } }

	/// <summary>
	/// True when the player's item of this type is this one or a stronger one.
	/// </summary>
	public bool PossessedByPlayer() {
		var status = GameData.Instance.playerStatus;
		var own = type == EquipmentType.Weapon ? status.weapon : status.shield;
		return own == this || (own != null && own.Strength > Strength);
	}

	public bool CanBuy() {
		return !PossessedByPlayer() && GameData.Instance.money >= price && GameData.Instance.ComputeTotalStarCount() >= starCount;
	}
}
