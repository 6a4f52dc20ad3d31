/// <summary>
/// The slot an Equipment fills; a Weapon's strength is its attack, a Shield's its defense.
/// </summary>
public enum EquipmentType
{
	Weapon = 0,
	Shield = 1,
}
