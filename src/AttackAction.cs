
/// <summary>
/// Holds one attack: the attacking unit, target cell and ability.
/// </summary>
public class AttackAction
{
    public Unit     attacker = null;
    public Point2   targetCell = null;
    public AttackAbility ability = null;
}
