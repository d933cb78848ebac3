/// <summary>
/// Counts one session's actions, turns, captures and pawn events. ResetStats replaces the instance
/// when gameplay starts, and GameOver prints ReturnStatsText.
/// </summary>
public class GameplayStats
{
    public int Actions;
    public int Turns;
    public int CapPawn;
    public int CapKnight;
    public int CapBishop;
    public int CapRook;
    public int CapQueen;
    public int PawnsMade;
    public int PawnsUpgraded;

    /// <summary>
    /// Update kill count for type of piece
    /// </summary>
    public void CapturePiece(GridObject.PieceType _piece)
    {
        // Piece types other than these five change no counter.
        switch (_piece)
        {
            case GridObject.PieceType.Pawn:
                CapPawn += 1;
                break;
            case GridObject.PieceType.Knight:
                CapKnight += 1;
                break;
            case GridObject.PieceType.Bishop:
                CapBishop += 1;
                break;
            case GridObject.PieceType.Rook:
                CapRook += 1;
                break;
            case GridObject.PieceType.Queen:
                CapQueen += 1;
                break;
        }
    }

    public string ReturnStatsText()
    {
        // The lines are ordered turns, actions, pawn counts and then captures. The last line has
        // no trailing newline.
        string _txt = string.Format("Turns: {0}\n", Turns) +
               string.Format("Actions: {0}\n", Actions) +
               string.Format("Pawns made: {0}\n", PawnsMade) +
               string.Format("Pawns upgraded: {0}\n", PawnsUpgraded) +
               string.Format("Pawns captured: {0}\n", CapPawn) +
               string.Format("Knights captured: {0}\n", CapKnight) +
               string.Format("Bishops captured: {0}\n", CapBishop) +
               string.Format("Rooks captured: {0}\n", CapRook) + 
               string.Format("Queens captured: {0}", CapQueen);

        return _txt;
    }
}
