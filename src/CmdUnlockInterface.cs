/// <summary>
/// Sets GameManager.LockInteraction back to false so interaction is allowed again, finishing in the
/// same Execute call.
/// </summary>
public class CmdUnlockInterface : Command
{
    public override void Execute()
    {
        GameManager.LockInteraction = false;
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
