/// <summary>
/// Three cell kinds, Floor, Hole and Wall, numbered zero to two.
/// </summary>
public enum CellType
{
	Floor = 0,
	Hole = 1,
	Wall = 2,
}
