/// <summary>
/// Has each white piece pick its next move. It scans rows from the top row down, each row left to
/// right, calls SetBestMove on white pieces and completes in one call.
/// </summary>
public class CmdCalcWhiteMoves : Command
{
    public override void Execute()
    {
        GridTile Tile;

        for(int j = GridManager.Ini.GridSize.y -1; j >= 0; j --)
        for(int i = 0; i < GridManager.Ini.GridSize.x; i ++)
        {
            Tile = GridManager.Ini.GridTiles[i, j];

            if(Tile.ChildObj != null && !Tile.ChildObj.IsBlack)
                Tile.ChildObj.SetBestMove();
        }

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
