/// <summary>
/// Two movement kinds, with Land as zero and Air as one.
/// </summary>
public enum MoveType
{
	Land = 0,
	Air = 1,
}
