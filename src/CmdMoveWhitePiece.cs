/// <summary>
/// Moves one white piece: Execute asks it for its best attack-only target and queues a CmdMovePiece
/// to that tile. A null piece marks the command finished at construction.
/// </summary>
public class CmdMoveWhitePiece : Command
{
    GridObject Piece;
    
    public CmdMoveWhitePiece(GridObject _obj)
    {
        if(_obj != null)
            Piece = _obj;
        else Complete();
    }

    public override void Execute()
    {
        CommandManager.AddActionFront(new CmdMovePiece(Piece, Piece.BestMove(true)));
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
