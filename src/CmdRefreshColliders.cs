/// <summary> 
/// Refreshes the colliders of the pieces.
/// </summary>
public class CmdRefreshColliders : Command
{
    public override void Execute()
    {
        // Runs as a queued step so colliders refresh after the earlier commands.
        EventManager.RefreshColliders();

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
