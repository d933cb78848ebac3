using UnityEngine;

/// <summary>
/// Menu over a clicked tile: move, ability and promotion for the player's pieces, and unlocking
/// for a locked tile. Promoting, unlocking and abilities count as the player's action.
/// </summary>
public class RadialMenu : MonoBehaviour
{
    public Camera MainCam;

    public GameObject ButtonCenter;
    public GameObject MoveButton;
    public GameObject AbilityButton;
    public GameObject PromoteButtons;
    public GameObject UnlockButton;

    private GridTile TargetTile;

    private void Awake()
    {
        gameObject.SetActive(false);

        EventManager.OnOpenRadialMenu += OpenMenu;
        EventManager.OnCloseRadialMenu += CloseMenu;
    }

    private void OnDestroy()
    {
        EventManager.OnOpenRadialMenu -= OpenMenu;
        EventManager.OnCloseRadialMenu -= CloseMenu;
    }

    private void OpenMenu(GridTile _tile)
    {
        TargetTile = _tile;
        GridObject piece = _tile.ChildObj;
        bool ownPiece = !_tile.Locked && piece && !piece.IsBlack;

        gameObject.SetActive(true);
        MoveButton.SetActive(ownPiece);
        // An ability is offered only while the material covers the charge its command takes.
        AbilityButton.SetActive(ownPiece && AbilityCost(piece.Piece) >= 0 && GameManager.Material >= AbilityCost(piece.Piece));
        PromoteButtons.SetActive(ownPiece && piece.Piece == GridObject.PieceType.Pawn);
        UnlockButton.SetActive(_tile.Locked);

        ButtonCenter.transform.localPosition = MainCam.WorldToScreenPoint(_tile.transform.position)    // Keep menu anchored on the tile
            * (1920f / Screen.width);            // Needs to be offset by the inverse screen scale
    }

    private void CloseMenu()
    {
        gameObject.SetActive(false);
    }

    //Button - move the piece by hand
    public void BtnMove()
    {
        CloseMenu();
        EventManager.ManualMove(TargetTile.ChildObj);
    }

    //Button - queue the piece's ability; its command charges the material when confirmed
    public void BtnAbility()
    {
        GridObject piece = TargetTile.ChildObj;
        CloseMenu();

        switch (piece.Piece)
        {
            case GridObject.PieceType.Knight:
                CommandManager.AddActionBack(new CmdKnightTrample(piece, false));
                CommandManager.AddActionBack(new CmdKnightTrample(piece, true));
                break;
            case GridObject.PieceType.Bishop:
                CommandManager.AddActionBack(new CmdBishopMassHeal(piece));
                break;
            case GridObject.PieceType.Rook:
                CommandManager.AddActionBack(new CmdRookSkewer(piece));
                break;
            case GridObject.PieceType.Queen:
                CommandManager.AddActionBack(new CmdQueenBurst(piece));
                break;
            case GridObject.PieceType.King:
                CommandManager.AddActionBack(new CmdKingSwap(piece));
                break;
        }

        EventManager.AdvanceGame();
    }

    //Button - promote the pawn, _type is a GridObject.PieceType
    public void BtnPromote(int _type)
    {
        GridObject.PieceType type = (GridObject.PieceType)_type;
        CloseMenu();

        if (GameManager.ChangeMaterial(-PromoteCost(type)))
        {
            EventManager.PlaySFX(GameAssets.Ini.PromotePieceSFX);
            EventManager.PromotePiece(TargetTile, type);
            EventManager.AdvanceGame();
        }
    }

    //Button - unlock the tile
    public void BtnUnlock()
    {
        CloseMenu();

        if (GameManager.ChangeMaterial(-3))
        {
            EventManager.PlaySFX(GameAssets.Ini.UnlockTileSFX);
            TargetTile.LockTile(false);
            EventManager.AdvanceGame();
        }
    }

    //Button - close
    public void BtnClose()
    {
        CloseMenu();
    }

    /// <summary>
    /// The material each ability command charges, or -1 for a piece with no ability.
    /// </summary>
    private int AbilityCost(GridObject.PieceType _piece)
    {
        switch (_piece)
        {
            case GridObject.PieceType.Knight: return 0;
            case GridObject.PieceType.Bishop: return 3;
            case GridObject.PieceType.Rook: return 3;
            case GridObject.PieceType.Queen: return 5;
            case GridObject.PieceType.King: return 3;
        }
        return -1;
    }

    /// <summary>
    /// A promotion costs the new piece's value, as GridObject.AssignValues gives it.
    /// </summary>
    private int PromoteCost(GridObject.PieceType _piece)
    {
        switch (_piece)
        {
            case GridObject.PieceType.Knight: return 3;
            case GridObject.PieceType.Bishop: return 3;
            case GridObject.PieceType.Rook: return 5;
            case GridObject.PieceType.Queen: return 9;
            case GridObject.PieceType.King: return 12;
        }
        return 1;
    }
}
