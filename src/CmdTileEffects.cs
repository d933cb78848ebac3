/// <summary>
/// Clears all tile warnings, then runs TileEffectManager's effect pass, and finishes in the same
/// call.
/// </summary>
public class CmdTileEffects : Command
{
    public override void Execute()
    {
        EventManager.ClearAllTileWarning();
        TileEffectManager.ProcessEffects();

        Complete();
    }

    public override void Complete()
    {
        ActionComplete = true;
    }

    public override bool IsFinished
    {
        get {return ActionComplete;}
    }
}
