/// <summary>
/// Item kinds with None at minus one; explicit values skip several integers.
/// </summary>
public enum ItemType
{
	None = -1,
	Key = 0,
	Potion = 2,
	CellMagic = 5,
	CellPotion = 7,
	SpeedUp = 8,
	AttackUp = 10,
	DefenseUp = 11,
}
