/// <summary>
/// Execute has no body, so IsFinished stays false until something calls Complete.
/// </summary>
public class CmdFireBeam : Command
{
    public override void Execute()
    {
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
