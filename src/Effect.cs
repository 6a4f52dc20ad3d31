/// <summary>
/// Abstract base for effects, whose subclasses report through IsFinished whether they have
/// finished.
/// </summary>
public abstract class Effect : UnityEngine.Object
{
	public abstract bool IsFinished();
}
