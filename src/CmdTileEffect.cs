/// <summary> 
/// Executes a single tile effect.
/// </summary>
public class CmdTileEffect : Command
{
    TileEffect Effect;
    
    public CmdTileEffect(TileEffect _effect)
    {
        Effect = _effect;
    }

    /// <summary>
    /// Runs the wrapped effect and completes within this one call, so the command never waits on a
    /// game update.
    /// </summary>
    public override void Execute()
    {
        Effect.Execute();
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
