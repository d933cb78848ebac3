/*
 * Asset holding one named piece art set: black and white sprites for each of six piece types, plus
 * one colourless texture per type. ReturnSprite and ReturnTexture map a GridObject.PieceType to
 * the matching field. When no case matches, they log a warning and fall back to a pawn.
 * RandomSprite feeds ReturnSprite a random type and colour.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Piece Sprites", menuName = "Scriptable Objects/Piece Sprites")]
public class PieceSprites : ScriptableObject
{
    public string SetName;
    public int SetCost;

    //Sprites
    public Sprite BlackKing;
    public Sprite BlackQueen;
    public Sprite BlackRook;
    public Sprite BlackBishop;
    public Sprite BlackKnight;
    public Sprite BlackPawn;

    public Sprite WhiteKing;
    public Sprite WhiteQueen;
    public Sprite WhiteRook;
    public Sprite WhiteBishop;
    public Sprite WhiteKnight;
    public Sprite WhitePawn;

    //Textures
    public Texture2D King;
    public Texture2D Queen;
    public Texture2D Rook;
    public Texture2D Bishop;
    public Texture2D Knight;
    public Texture2D Pawn;

    public Sprite ReturnSprite(GridObject.PieceType _piece, bool _isBlack)
    {
        // The colour picks which of the two switches runs. A type not listed in that switch leaves
        // it and reaches the warning below.
        if(_isBlack)
        {
            switch(_piece)
            {
                case GridObject.PieceType.Pawn  : return BlackPawn;
                case GridObject.PieceType.Knight: return BlackKnight;
                case GridObject.PieceType.Bishop: return BlackBishop;
                case GridObject.PieceType.Rook  : return BlackRook;
                case GridObject.PieceType.Queen : return BlackQueen;
                case GridObject.PieceType.King  : return BlackKing;
                default: break;
            }
        }
        else
        {
            switch(_piece)
            {
                case GridObject.PieceType.Pawn  : return WhitePawn;
                case GridObject.PieceType.Knight: return WhiteKnight;
                case GridObject.PieceType.Bishop: return WhiteBishop;
                case GridObject.PieceType.Rook  : return WhiteRook;
                case GridObject.PieceType.Queen : return WhiteQueen;
                case GridObject.PieceType.King  : return WhiteKing;
            }
        }
        
        Debug.LogWarning("GameAssets.ConvertToSprite did not find and return the proper piece type to sprite.");
        // The fallback for an unmatched type is the white pawn, even when a black sprite was asked
        // for.
        return WhitePawn;
    }

    public Texture2D ReturnTexture(GridObject.PieceType _piece)
    {
        switch(_piece)
        {
            case GridObject.PieceType.Pawn  : return Pawn;
            case GridObject.PieceType.Knight: return Knight;
            case GridObject.PieceType.Bishop: return Bishop;
            case GridObject.PieceType.Rook  : return Rook;
            case GridObject.PieceType.Queen : return Queen;
            case GridObject.PieceType.King  : return King;
        }

        Debug.LogWarning("GameAssets.ReturnTexture did not find and return the proper piece type to sprite.");
        // Same fallback rule for textures: an unmatched type gets the pawn texture.
        return Pawn;
    }

    public Sprite RandomSprite()
    {
        // Random.Range with int bounds excludes the top, so the cast sees 0 to 5. Random.value >
        // 0.5 picks black about half the time.
        return ReturnSprite((GridObject.PieceType)Random.Range(0,6), (Random.value > 0.5f));
    }
}
