/// <summary>
/// Carries the stage the battle scene loads when it appears.
/// </summary>
public class BattleArgument {
    public Stage stage;
}
