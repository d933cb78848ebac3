/// <summary>
/// Resets per-turn white state on every tile in one pass. It clears each tile's white premove mark
/// and the conveyer-moved flag of any piece there, then completes.
/// </summary>
public class CmdClearPremoves : Command
{
    public override void Execute()
    {
        GridTile Tile;

        for(int j = GridManager.Ini.GridSize.y -1; j >= 0; j --)
        for(int i = 0; i < GridManager.Ini.GridSize.x; i ++)
        {
            Tile = GridManager.Ini.GridTiles[i, j];

            // Called on every tile, whether or not it holds a piece.
            Tile.SetWhitePremove(false);

            //for pieces that can move certain number of times turn
            if(Tile.ChildObj != null && Tile.ChildObj.HasMovedConveyer)
                Tile.ChildObj.HasMovedConveyer = false;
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
