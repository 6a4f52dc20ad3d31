/// <summary>
/// Seven areas with explicit values running consecutively from zero to six.
/// </summary>
public enum AreaType
{
	Highway = 0,
	Town = 1,
	SilverMine = 2,
	Shrine = 3,
	Swamp = 4,
	MountainPass = 5,
	DarkCastle = 6,
}
