/// <summary>
/// Holds a damage outcome: a success flag, an integer amount and a critical flag.
/// </summary>
public class Damage
{
	public bool success;
	public int value;
	public bool critical;
}
