/*
 * Queues one move for each black piece, scanning rows from the bottom up and each row left to
 * right. Each CmdMovePiece is built without a target and with attackOnly false, so it calls
 * BestMove(false) only when it runs.
 */
using System.Collections.Generic;

public class CmdMoveBlack : Command
{
    public override void Execute()
    {
        List<Command> AddedCommands = new List<Command>();

        GridTile Tile;

        for(int j = 0; j < GridManager.Ini.GridSize.y; j ++)
        for(int i = 0; i < GridManager.Ini.GridSize.x; i ++)
        {
            Tile = GridManager.Ini.GridTiles[i, j];

            if(Tile.ChildObj != null && Tile.ChildObj.IsBlack)
                AddedCommands.Add(new CmdMovePiece(Tile.ChildObj, false));
        }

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
