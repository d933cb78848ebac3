/// <summary> 
/// For having a black piece move to a specific location via an animation   
/// </summary>
public class CmdMoveBlackPiece : Command
{
    GridObject Piece;
    
    /// <summary>
    /// A null piece completes immediately in the constructor.
    /// </summary>
    public CmdMoveBlackPiece(GridObject _obj)
    {
        if(_obj != null)
            Piece = _obj;
        else Complete();
    }

    public override void Execute()
    {
        // BestMove(false) allows non-attack moves, unlike the white variant.
        CommandManager.AddActionFront(new CmdMovePiece(Piece, Piece.BestMove(false)));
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
