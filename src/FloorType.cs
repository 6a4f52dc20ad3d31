/// <summary>
/// Three values numbered zero to two: wall only, hole only, or either.
/// </summary>
public enum FloorType
{
	WallOnly = 0,
	HoleOnly = 1,
	WallOrHole = 2,
}
