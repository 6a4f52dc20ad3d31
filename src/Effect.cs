public abstract class Effect
{
	/// <summary>
	/// Subclasses return true once their effect has ended.
	/// </summary>
	public abstract bool IsFinished();
}
