/*
 * GridTile is one clickable board square that turns hover, click and drag into game actions for
 * white pieces. Drag state lives in static fields shared by every tile. OnMouseDown records the
 * start tile, and entering another tile records the end and sets DragLock. Unity sends OnMouseUp
 * to the start tile, which treats the gesture as a click (radial menu or pawn placement) or queues
 * a move, then clears the shared state. Other systems set per-tile action flags; ResetTileColor
 * derives the tint from them, and the matching action fires on release. Neighbor links each tile
 * to its eight surrounding tiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the eight surrounding tiles by compass direction; the move code treats a null slot as the
/// end of the board that way and stops stepping.
/// </summary>
public class Neighbor
{
    public GridTile NW;
    public GridTile N;
    public GridTile NE;
    public GridTile W;
    public GridTile E;
    public GridTile SW;
    public GridTile S;
    public GridTile SE;
    /// <summary>
    /// Returns a new list of exactly eight entries in the fixed order NW, N, NE, W, E, SW, S, SE,
    /// null slots included, so callers must skip nulls themselves.
    /// </summary>
    public List<GridTile> ReturnNeighbors()
    {
        List<GridTile> temp = new List<GridTile>();
        temp.Add(NW);
        temp.Add(N);
        temp.Add(NE);
        temp.Add(W);
        temp.Add(E);
        temp.Add(SW);
        temp.Add(S);
        temp.Add(SE);
        return temp;
    }
}

public class GridTile : MonoBehaviour
{
    /// <summary>
    /// Tile where the mouse button went down; shared by every tile and set back to null on release.
    /// </summary>
    static GridTile DragStart = null;
    /// <summary>
    /// Tile under the cursor during a drag: set on entering another tile, reset to DragStart on
    /// leaving one, and null until the cursor first leaves the start tile or enters another.
    /// </summary>
    static GridTile DragEnd = null;

    /// <summary>
    /// Tiles flagged with SetManualDragMove for the hovered piece; shared so whichever tile later
    /// handles exit or release can unflag them all.
    /// </summary>
    static List<GridTile> DragTargets = new List<GridTile>();
    /// <summary>
    /// True once any tile has been entered while a drag is in progress; it tells OnMouseUp the
    /// gesture was a drag, not a click, and holds back hover prompts until release.
    /// </summary>
    static bool DragLock = false;

    public LockedTileSprite LockedTileSpritePrefab;

    public Neighbor Neighbors = new Neighbor();
    public Vector2Int GridPos { get; private set; }
    public SpriteRenderer TileSprite;
    public SpriteRenderer OverlaySprite;
    public SpriteRenderer PickupSprite;
    public GridObject ChildObj { get; private set; }
    public bool Locked { get; private set; }
    public bool WhitePremove { get; private set; }
    public bool Blocked { get; private set; }

    LockedTileSprite LockedTileSpriteHolder;
    BoxCollider2D MouseCollider;

    /// <summary>
    /// ManualMove, KnightTrample, RookSkewer and KingSwap raise their event when released over this
    /// tile; BishopHeal and RookSkewerRollover only affect the tint.
    /// </summary>
    bool ManualMove;
    bool ManualDragMove;
    bool KnightTrample;
    bool BishopHeal;
    bool RookSkewer;
    bool RookSkewerRollover;
    bool KingSwap;

    /// <summary>
    /// Record what this tile's hover started, so OnMouseExit clears only those prompts and
    /// highlights.
    /// </summary>
    bool ClearArrows;
    bool ClearTiles;
    bool ClearSpawnPawn;

    private void Awake()
    {
        // Subscribed here and removed in OnDestroy, so a destroyed tile stops receiving the
        // refresh event.
        EventManager.OnRefreshColliders += RefreshCollider;
        MouseCollider = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        if (ChildObj && !ChildObj.IsBlack)
        {
            // The held piece follows the cursor only from the tile where the drag started, and
            // only once DragEnd has been set.
            if (DragStart == this && DragEnd != null)
            {
                Vector3 mPos = Input.mousePosition;
                // ScreenToWorldPoint reads z as distance from the camera; with the camera at z =
                // -10 this gives 13, placing the piece at world z 3.
                mPos.z = 3 - Camera.main.transform.position.z;
                ChildObj.transform.position = Camera.main.ScreenToWorldPoint(mPos);
            }
        }
    }

    private void FixedUpdate()
    {
        // Bobs the pickup icon by at most 0.05 units on a sine of game time, held at z -0.2 in
        // front of the tile.
        if (PickupSprite.sprite != null)
        {
            PickupSprite.transform.localPosition = new Vector3(0, Mathf.Sin(Time.time) * 0.05f, -0.2f);
        }
    }

    private void OnDestroy()
    {
        EventManager.OnRefreshColliders -= RefreshCollider;
    }

    void RefreshCollider()
    {
        // A coroutine is used because the collider must stay off across physics steps, which a
        // plain call cannot wait for.
        StartCoroutine(RefreshColliders());
    }

    public void SetGridPos(Vector2Int _pos)
    {
        GridPos = _pos;
    }

    public void SetChildObj(GridObject _obj)
    {
        ChildObj = _obj;
    }

    public void SetTileGreen(bool _b)
    {
        // True picks the dark sprite from the active colour set, false the light one.
        TileSprite.sprite = (_b) ? GameAssets.ActiveTileColors.DarkTile : GameAssets.ActiveTileColors.LightTile;
        // With both rotation flags set, 90 degrees is set first and 180 composed onto it, giving
        // 270.
        if (GameAssets.ActiveTileColors.ChanceRotate90)
        {
            TileSprite.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        if (GameAssets.ActiveTileColors.ChanceRotate180)
        {
            // Turns a further 180 degrees from the current rotation.
            TileSprite.transform.rotation = TileSprite.transform.rotation * Quaternion.Euler(0, 0, 180);
        }
    }

    public void OnMouseEnter()
    {
        // Entering any tile while a press is held marks the gesture as a drag.
        if (DragStart != null)
        {
            DragEnd = this;
            DragLock = true;
        }

        if (ManualMove || ManualDragMove || KnightTrample || BishopHeal || KingSwap)
        {
            SetTileColor(Color.green);
        }

        // Lets the rook skewer preview follow the hovered tile; OnMouseExit sends null to end it.
        if (RookSkewer)
        {
            EventManager.RookSkewerRollover(this);
        }

        // Hover prompts are skipped while the game locks input or a drag is under way.
        if (GameManager.LockInteraction == false && DragLock == false)
        {
            // Locked tiles get a dark red hover tint and return before any pawn or move prompt.
            if (Locked)
            {
                SetTileColor(new Color(0.6f, 0.3f, 0.3f));
                return;
            }

            // Row 0 is where pawns are placed, so an empty, open tile there offers one.
            if (GridPos.y == 0 && !ChildObj && !Blocked)
            {
                EventManager.SpawnPawnPrompt(this);
                ClearSpawnPawn = true;
            }

            if (ChildObj)
            {
                // Replaces the shared target list with the hovered piece's legal moves and flags
                // each, which ResetTileColor turns yellow or red.
                DragTargets = ChildObj.LegalMoves(true);
                foreach (GridTile t in DragTargets)
                {
                    t.SetManualDragMove(true);
                }

                if (ChildObj.Piece != GridObject.PieceType.Pawn)
                {
                    // Every piece but a pawn is warned off the far row: a black piece reveals
                    // bottom hazards, a white one top hazards.
                    if (ChildObj.IsBlack)
                    {
                        EventManager.HazardReveal(HazardOverlayController.HazardPosition.bottom);
                    }
                    else
                    {
                        EventManager.HazardReveal(HazardOverlayController.HazardPosition.top);
                    }
                }

                ClearTiles = true;
            }
        }
    }

    public void OnMouseExit()
    {
        // Targets are kept while the left button is held, so they stay lit while a piece is
        // dragged off its tile.
        if (DragTargets.Count > 0 && !Input.GetMouseButton(0) && !GameManager.LockInteraction)
        {
            if (DragTargets.Count > 0)
            {
                foreach (GridTile t in DragTargets)
                {
                    t.SetManualDragMove(false);
                }
            }
            DragTargets.Clear();
        }

        // Leaving any tile mid-drag points DragEnd back at the start tile until another tile is
        // entered.
        if (DragStart != null)
        {
            DragEnd = DragStart;
        }

        if (RookSkewer)
        {
            EventManager.RookSkewerRollover(null);
        }

        if (ClearArrows)
        {
            EventManager.ClearArrows();
            ClearArrows = false;
        }
        if (ClearTiles)
        {
            EventManager.ClearHighlights();
            ClearTiles = false;
        }
        if (ClearSpawnPawn)
        {
            EventManager.ClearPawnPrompt();
            ClearSpawnPawn = false;
        }

        if (!GameManager.LockInteraction)
        {
            EventManager.HazardClear(HazardOverlayController.HazardPosition.both);
        }
        ResetTileColor();
    }

    public void OnMouseDown()
    {
        DragStart = this;
    }

    public void OnMouseUp()
    {
        // A press and release on the same tile with no tile entered in between counts as a click.
        if (DragStart == this && DragLock == false && GameManager.LockInteraction == false)
        {
            // Clicking a locked tile opens its radial menu, except in the top row.
            if (Locked == true && GridPos.y != GridManager.Ini.GridSize.y - 1)
            {
                EventManager.OpenRadialMenu(this);
            }
            else if (GridPos.y == 0 && Blocked == false && ChildObj == null && GameManager.ChangeMaterial(-1))
            {
                // Reached only for an empty, unblocked row 0 tile; ChangeMaterial(-1) is tested
                // last, so it is called only once the tile qualifies. The pawn itself is placed by
                // the SpawnPiece event.
                GameManager.Stats.PawnsMade++;

                EventManager.ClearPawnPrompt();
                ClearSpawnPawn = false;

                EventManager.PlaySFX(GameAssets.Ini.PlacePawn);
                EventManager.SpawnPiece(GridPos, false, GridObject.PieceType.Pawn);

                // If the pawn is already attached, white move recalculation and collider refresh
                // go to the front of the command queue.
                if (ChildObj)
                {
                    List<Command> temp = new List<Command>();
                    temp.Add(new CmdCalcWhiteMoves());
                    temp.Add(new CmdRefreshColliders());
                    CommandManager.AddActionFront(temp);
                }

                EventManager.RefreshColliders();
                EventManager.AdvanceGame();

                // Returns early so the drag-move and action handling below do not run for a pawn
                // placement.
                DragStart = null;
                DragLock = false;
                return;
            }
            else if (ChildObj != null && ChildObj.IsBlack == false)
            {
                // Clicking a white piece opens its radial menu.
                EventManager.OpenRadialMenu(this);
            }
        }

        bool pieceMoved = false;
        // A drag counts as a move only when it ended on another tile flagged as a drag target.
        if (DragStart != DragEnd && DragLock && DragEnd.ManualDragMove == true && GameManager.LockInteraction == false && ChildObj.IsBlack == false)
        {
            // Parsed as: not yet moved this turn, or already moved and ChangeMaterial(-2)
            // succeeds; a first move never calls ChangeMaterial.
            if (DragStart.ChildObj.HasMovedThisTurn == false || DragStart.ChildObj.HasMovedThisTurn == true && GameManager.ChangeMaterial(-2))
            {
                // Move, white move recalculation and collider refresh are queued in this order, so
                // moves are recomputed from the new position.
                List<Command> temp = new List<Command>();
                temp.Add(new CmdMovePiece(DragStart.ChildObj, DragEnd));
                temp.Add(new CmdCalcWhiteMoves());
                temp.Add(new CmdRefreshColliders());
                CommandManager.AddActionFront(temp);
                DragStart.ChildObj.SetHasMovedThisTurn(true);
                EventManager.AdvanceGame();
                pieceMoved = true;
            }
        }
        if (!pieceMoved && ChildObj)
        {
            // A drag that did not move snaps the piece back onto its tile, one unit toward the
            // camera.
            ChildObj.transform.localPosition = Vector3.back;
        }

        // Special actions fire on release over a flagged tile, whether or not a drag happened.
        if (ManualMove)
        {
            EventManager.ManualMoveAction(this);
        }
        if (KnightTrample)
        {
            EventManager.KnightTrampleAttack(this);
        }
        if (RookSkewer)
        {
            EventManager.RookSkewer(this);
        }
        if (KingSwap)
        {
            EventManager.KingSwap(this);
        }

        // Every release clears the shared drag state, so the next press starts fresh.
        foreach (GridTile t in DragTargets)
        {
            t.SetManualDragMove(false);
        }
        DragTargets.Clear();
        DragStart = null;
        DragEnd = null;
        DragLock = false;

        EventManager.RefreshColliders();
    }

    public void SetOverlaySprite(Sprite _sprite)
    {
        if (_sprite == null)
        {
            OverlaySprite.gameObject.SetActive(false);
            return;
        }
        OverlaySprite.gameObject.SetActive(true);
        OverlaySprite.sprite = _sprite;
    }

    public void SetOverlayRotation(int _deg)
    {
        OverlaySprite.transform.rotation = Quaternion.Euler(0, 0, _deg);
    }

    public void SetPickupSprite(Sprite _sprite)
    {
        if (_sprite == null)
        {
            PickupSprite.gameObject.SetActive(false);
            return;
        }
        PickupSprite.gameObject.SetActive(true);
        // Sets the bob position at once so a new icon is not drawn at a stale spot until the next
        // FixedUpdate.
        PickupSprite.transform.localPosition = new Vector3(0, Mathf.Sin(Time.time) * 0.05f, -0.2f);
        PickupSprite.sprite = _sprite;
    }

    public void LockTile(bool _b)
    {
        Locked = _b;
        SetTileColor((_b) ? Color.black : Color.white);
        if (_b)
        {
            LockedTileSpriteHolder = Instantiate(LockedTileSpritePrefab);
            LockedTileSpriteHolder.transform.parent = this.transform;
            LockedTileSpriteHolder.transform.localPosition = Vector3.back * 0.2f;
            // The lock marker uses its black variant only on row 0.
            LockedTileSpriteHolder.SetBlackSprite(GridPos.y == 0);

            // Locking a tile outside row 0 grants material through ChangeMaterial(2); row 0 locks
            // grant none.
            if (GridPos.y != 0)
            {
                GameManager.ChangeMaterial(2);
            }
        }
        else
        {
            // Destroys the marker made by an earlier LockTile(true), so that call must have come
            // first.
            Destroy(LockedTileSpriteHolder.gameObject);
        }
        // Every lock change triggers a game-over check.
        EventManager.CheckGameOver();
    }

    public void SetManualMove(bool _b)
    {
        ManualMove = _b;
        ResetTileColor();
    }

    public void SetManualDragMove(bool _b)
    {
        ManualDragMove = _b;
        ResetTileColor();
    }

    public void SetKnightTrample(bool _b)
    {
        KnightTrample = _b;
        ResetTileColor();
    }


    public void SetBishopHeal(bool _b)
    {
        BishopHeal = _b;
        ResetTileColor();
    }

    /// <summary>
    /// Unlike the other setters this does not retint; the hover tint comes from RookSkewerRollover.
    /// </summary>
    public void SetRookSkewer(bool _b)
    {
        RookSkewer = _b;
    }

    public void SetRookSkewerRollover(bool _b)
    {
        RookSkewerRollover = _b;
        ResetTileColor();
    }

    public void SetKingSwap(bool _b)
    {
        KingSwap = _b;
        ResetTileColor();
    }

    public void SetBlocked(bool _b)
    {
        Blocked = _b;
    }

    public void SetTileColor(Color _c)
    {
        TileSprite.color = _c;
    }

    public void SetWhitePremove(bool _b)
    {
        WhitePremove = _b;
    }

    /// <summary>
    /// Tint priority: any move or attack flag first (red over a black piece, yellow otherwise),
    /// then bishop heal (green over a white piece, yellow otherwise), then the base white, or black
    /// when locked.
    /// </summary>
    public void ResetTileColor()
    {
        if (ManualMove || ManualDragMove || KnightTrample || RookSkewerRollover || KingSwap)
        {
            if (ChildObj && ChildObj.IsBlack)
            {
                SetTileColor(Color.red);
            }
            else
            {
                SetTileColor(Color.yellow);
            }
        }
        else if (BishopHeal)
        {
            if (ChildObj && !ChildObj.IsBlack)
            {
                SetTileColor(Color.green);
            }
            else
            {
                SetTileColor(Color.yellow);
            }
        }
        else
        {
            if (Locked == false)
            {
                SetTileColor(Color.white);
            }
            else
            {
                SetTileColor(Color.black);
            }
        }
    }

    IEnumerator RefreshColliders()
    {
        // Turns the collider off for two physics steps and back on; every subscribed tile does
        // this when RefreshColliders is raised.
        MouseCollider.enabled = false;
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        MouseCollider.enabled = true;
    }
}
