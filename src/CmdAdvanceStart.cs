/*
 * Begins a turn advance by locking interaction and passing CommandManager.AddActionFront a batch.
 * The batch moves black pieces, triggers pickups, runs tile effects, plans white moves and clears
 * premoves; this command then finishes immediately.
 */
using System.Collections.Generic;

public class CmdAdvanceStart : Command
{
    public override void Execute()
    {
        // Stays locked until a later command, such as CmdAdvanceDone or CmdUnlockInterface, sets
        // it back to false.
        GameManager.LockInteraction = true;

        List<Command> AddedCommands = new List<Command>();
        AddedCommands.Add(new CmdMoveBlack());
        AddedCommands.Add(new CmdTilePickups());
        AddedCommands.Add(new CmdTileEffects());
        AddedCommands.Add(new CmdCalcWhiteMoves());
        AddedCommands.Add(new CmdClearPremoves());
        CommandManager.AddActionFront(AddedCommands);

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
