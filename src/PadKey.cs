/// <summary>
/// Five input keys numbered consecutively from zero through four.
/// </summary>
public enum PadKey
{
	Left = 0,
	Right = 1,
	Shot = 2,
	ArrowPanel = 3,
	SwitchWeapon = 4,
}
