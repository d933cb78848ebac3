/*
 * Represents one chess piece on the board. It sets its stats and sprite from its piece type, moves
 * between tiles, takes damage behind an optional one-hit shield, and picks a target tile.
 * LegalMoves asks MoveCalculator for candidate tiles by piece type, BestMove ranks them, and
 * SetBestMove stores the result as PremoveTile. The piece and its GridTile point at each other, so
 * MoveToTile updates both sides, and an EventManager event drives SetHasMovedThisTurn.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridObject : MonoBehaviour
{
    public enum PieceType
    {
        Pawn, Knight, Bishop, Rook, Queen, King
    };

    public PieceType Piece = PieceType.Pawn;
    public bool IsBlack = false;
    public int Attack { get; private set; }
    public int MaxHealth { get; private set; }
    /// <summary>
    /// When set, the next positive hit is absorbed instead of reducing Health.
    /// </summary>
    private bool DamageShield = false;

    /// <summary>
    /// BestMove prefers targets with a higher Value.
    /// </summary>
    public int Value;

    public int Health { get; private set; }

    public GameObject ShieldObject;

    public TextMesh AttackText;
    public TextMesh HealthText;
    public GameObject HasMovedPip;
    public GameObject TextBackground;

    public GridTile ParentTile { get; private set; }
    public GridTile PremoveTile { get; private set; }

    public bool HasMoved { get; private set; } = false;
    public bool HasMovedThisTurn { get; private set; } = false;
    public bool HasMovedConveyer = false;

    private void Awake()
    {
        // Runs before the subscription, so the pip starts shown for white pieces and hidden for
        // black ones.
        SetHasMovedThisTurn(false);
        ShieldObject.SetActive(false);
        EventManager.OnResetHasMovedThisTurn += SetHasMovedThisTurn;
    }
    private void OnDestroy()
    {
        EventManager.OnResetHasMovedThisTurn -= SetHasMovedThisTurn;
    }

    /// <summary>
    /// Reads Piece and IsBlack, so set those first; it refills Health to MaxHealth, so calling it
    /// again also heals.
    /// </summary>
    public void AssignValues()
    {
        Sprite pic = GameAssets.ActiveSprites.ReturnSprite(Piece, IsBlack);

        switch (Piece)
        {
            case PieceType.Pawn:
                Attack = 1;
                MaxHealth = 1;
                Value = 1;
                break;
            case PieceType.Knight:
                Attack = 3;
                MaxHealth = 2;
                Value = 3;
                break;
            case PieceType.Bishop:
                Attack = 3;
                MaxHealth = 2;
                Value = 3;
                break;
            case PieceType.Rook:
                Attack = 3;
                MaxHealth = 4;
                Value = 5;
                break;
            case PieceType.Queen:
                Attack = 5;
                MaxHealth = 4;
                Value = 9;
                break;
            case PieceType.King:
                Attack = 2;
                MaxHealth = 20;
                Value = 12;
                break;
            default:
                Debug.LogError("Tried to assign sprite with piece value");
                break;
        }


        GetComponent<SpriteRenderer>().sprite = pic;
        Health = MaxHealth;

        HealthText.text = Health.ToString();
        AttackText.text = Attack.ToString();
    }

    public void MoveToTile(GridTile _tile)
    {
        // Frees the old tile before claiming the new one, so both tiles agree about who is on
        // them.
        if (ParentTile != null)
            ParentTile.SetChildObj(null);

        SetParentTile(_tile);
        _tile.SetChildObj(this);

        transform.parent = ParentTile.transform;
        // Black pieces sit one unit toward negative z and white pieces two.
        transform.localPosition = Vector3.back * (IsBlack ? 1 : 2);
    }
    public void SetParentTile(GridTile _tile)
    {
        ParentTile = _tile;
    }

    /// <summary>
    /// Returns true when the hit would bring Health to zero or below, and Health and its text are
    /// then left unchanged. Example: Health 3 and damage 2 leave 1 and return false, while Health 2
    /// and damage 2 return true. Zero or negative damage skips the shield, and negative damage
    /// heals up to MaxHealth.
    /// </summary>
    public bool TakeDamage(int _dam)
    {
        if (DamageShield && _dam > 0)
        {
            EventManager.DamageNumber(ParentTile, 0);
            SetDamageShield(false);
            return false;
        }

        EventManager.DamageNumber(ParentTile, _dam);

        if (Health - _dam > 0)
        {
            Health -= _dam;
            Health = Mathf.Clamp(Health, 0, MaxHealth);
            HealthText.text = Health.ToString();
            return false;
        }

        return true;
    }
    public void SetDamageShield(bool _shield)
    {
        ShieldObject.SetActive(_shield);
        DamageShield = _shield;
    }

    public static PieceType RandomPiece()
    {
        // Integer Random.Range excludes the upper bound, so with six names this yields 0 to 5 and
        // any piece type can come out.
        return (PieceType)Random.Range(0, System.Enum.GetNames(typeof(PieceType)).Length);
    }

    public void SetBestMove()
    {
        // Counts only attacks; a null result or the piece's own tile clears the premove.
        GridTile bestMove = BestMove(true);

        if (bestMove != null && bestMove != ParentTile)
        {
            SetPremoveTile(bestMove);
        }
        else
        {
            SetPremoveTile(null);
        }
    }

    public void RemoveInfoPlate()
    {
        HealthText.text = "";
        AttackText.text = "";
        HasMovedPip.gameObject.SetActive(false);
        TextBackground.gameObject.SetActive(false);
        ShieldObject.SetActive(false);
    }

    public void SetHasMoved(bool _b)
    {
        HasMoved = _b;
    }
    public void SetHasMovedThisTurn(bool _b)
    {
        // Black pieces never show the pip and never update HasMovedThisTurn.
        if (IsBlack)
        {
            HasMovedPip.SetActive(false);
            return;
        }

        HasMovedPip.SetActive(!_b);
        HasMovedThisTurn = _b;
    }

    public void SetPremoveTile(GridTile _tile)
    {
        PremoveTile = _tile;
    }

    public List<GridTile> NextMoveArrow()
    {
        return new List<GridTile>();
    }
    public List<GridTile> LegalMoves(bool _stopAtPiece)
    {
        switch (Piece)
        {
            case PieceType.Pawn:
                return MoveCalculator.GetPawnMoves(this);
            case PieceType.Knight:
                return MoveCalculator.GetKnightMoves(this);
            case PieceType.Bishop:
                return MoveCalculator.GetTilesInLine(this, MoveCalculator.BishopDirections, _stopAtPiece);
            case PieceType.Rook:
                return MoveCalculator.GetTilesInLine(this, MoveCalculator.RookDirections, _stopAtPiece);
            case PieceType.Queen:
                return MoveCalculator.GetTilesInLine(this, MoveCalculator.QueenDirections, _stopAtPiece);
            case PieceType.King:
                return MoveCalculator.GetKingMoves(this);
        }

        Debug.LogError("GridObject.LegalMoves just tried to parse a piece type that doesn't exist.");
        return null;
    }

    public GridTile BestMove(bool _attackOnly)
    {
        GridTile bestTile = null;

        // Passes true for _stopAtPiece. An occupied tile becomes a target only if it holds an
        // opposing piece and is not marked WhitePremove; tiles holding the piece's own side are
        // dropped.
        List<GridTile> pos = LegalMoves(true);
        List<GridTile> valid = new List<GridTile>();
        List<GridTile> attackable = new List<GridTile>();

        if (pos.Count > 0)
        {
            foreach (GridTile tile in pos)
            {
                if (tile.ChildObj && tile.ChildObj.IsBlack != IsBlack && !tile.WhitePremove)
                    attackable.Add(tile);
                else if (!tile.ChildObj)
                    valid.Add(tile);
            }
        }

        // Highest Value wins. On equal Value, a candidate with more health replaces the current
        // best; otherwise row decides, with lower y winning among black targets and higher y among
        // white ones. The row test runs whenever the health test fails, so the result can depend
        // on list order.
        if (attackable.Count > 0)
        {
            foreach (GridTile tile in attackable)
            {
                if (!bestTile)
                    bestTile = tile;
                else if (bestTile.ChildObj.Value < tile.ChildObj.Value)
                    bestTile = tile;
                else if (bestTile.ChildObj.Value == tile.ChildObj.Value && bestTile.ChildObj.Health < tile.ChildObj.Health)
                    bestTile = tile;
                else if (bestTile.ChildObj.Value == tile.ChildObj.Value && bestTile.ChildObj.IsBlack && bestTile.GridPos.y > tile.GridPos.y)
                    bestTile = tile;
                else if (bestTile.ChildObj.Value == tile.ChildObj.Value && !bestTile.ChildObj.IsBlack && bestTile.GridPos.y < tile.GridPos.y)
                    bestTile = tile;
            }
        }
        else if (!_attackOnly && valid.Count > 0)
        {
            // With no target and _attackOnly false, an empty tile is chosen at random.
            bestTile = valid[Random.Range(0, valid.Count)];
        }

        return bestTile;
    }
}
