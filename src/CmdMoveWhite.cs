/*
 * Queues one attack-only move for each white piece. Each move is built without a target, so it
 * calls BestMove(true) when it runs. The scan goes from the top row down, opposite to
 * CmdMoveBlack, and each row left to right.
 */
using System.Collections.Generic;

public class CmdMoveWhite : Command
{
    public override void Execute()
    {
        List<Command> AddedCommands = new List<Command>();

        GridTile Tile;

        //LOOP THROUGH THE WHOLE GRID
        for(int j = GridManager.Ini.GridSize.y -1; j >= 0; j --)
        for(int i = 0; i < GridManager.Ini.GridSize.x; i ++)
        {
            Tile = GridManager.Ini.GridTiles[i, j];

            if(Tile.ChildObj != null && !Tile.ChildObj.IsBlack)
                AddedCommands.Add(new CmdMovePiece(Tile.ChildObj, true));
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
