/// <summary>
/// Calls TilePickupManager.TriggerPickups and completes within the same Execute call, never waiting
/// on an update.
/// </summary>
public class CmdTilePickups : Command
{
    public override void Execute()
    {
        TilePickupManager.TriggerPickups();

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
