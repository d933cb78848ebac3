/*
 * Builds a chess-style board from a level string, keeps the lists of pieces on it and answers the
 * static EventManager events that spawn, move, swap, promote and remove pieces and check for game
 * over. Awake subscribes every handler, and OnDestroy unsubscribes them. GenerateGrid must run
 * first: it parses the first section of the string through LevelData, then creates tiles, hazard
 * overlays, neighbour links, lock counters, camera framing and tile effects. The piece handlers
 * all index GridTiles, which ClearGrid sets back to null. The static piece lists and lock
 * thresholds are shared by every instance and are only reset by ClearGrid and GenerateGrid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static GridObject;

public class GridManager : MonoBehaviour
{
    /// <summary>
    /// Set to the most recently awakened manager, so other code can reach it without a scene
    /// lookup.
    /// </summary>
    public static GridManager Ini;

    // cached
    public Vector2Int GridSize 
    { 
        get; 
        private set; 
    }
    public GridTile[,] GridTiles 
    { 
        get; 
        private set; 
    }
    public Transform TilePool 
    { 
        get; 
        private set; 
    }
    public Transform HazardTilePool 
    { 
        get; 
        private set; 
    }

    // assets
    public GridTile GridTile;
    /// <summary>
    /// Overlay prefab placed over each tile of the top and bottom rows.
    /// </summary>
    public HazardOverlayController HazardTile;
    public Transform SpawnPawnPrompt;
    /// <summary>
    /// The single live pawn prompt; ShowPawnPrompt replaces it and ClearPawnPrompt destroys it.
    /// </summary>
    private Transform PawnPrompt;

    [Header("Lock Tile Indicator")]
    public LockTileCounter LockTileTemplate;
    private LockTileCounter LockTileCounterWhite, LockTileCounterBlack;
    public GridObject GridPiece;
    public Transform GridBackground;
    /// <summary>
    /// Off-board tile that is not in GridTiles and has no neighbours, used by SwapPieces as a
    /// holding spot.
    /// </summary>
    private GridTile TempTile;

    [Header("Background")]
    public Camera MainCamera;
    public GameObject AbstractBackground;
    public DynamicAbstractBackground DynmicPieceBackground;

    // pieces
    public static List<GridObject> WhitePieces { get; private set; } = new List<GridObject>();
    /// <summary>
    /// Static and publicly readable, so the lists outlive a single grid and are emptied only in
    /// ClearGrid.
    /// </summary>
    public static List<GridObject> BlackPieces { get; private set; } = new List<GridObject>();

    /// <summary>
    /// Locked tiles needed on the top row to win and on the bottom row to lose; GenerateGrid sets
    /// both from the level string.
    /// </summary>
    private static int LockedToWin, LockedToLose;


    // LOGIC
    private void Awake()
    {
        Ini = this;

        // Both backgrounds stay hidden until GenerateGrid has sized and positioned them.
        GridBackground.gameObject.SetActive(false);
        AbstractBackground.SetActive(false);

        // spawn & move pieces
        EventManager.OnSpawnPiece += SpawnObject;
        EventManager.OnMovePiece += MovePiece;
        EventManager.OnSwapPieces += SwapPieces;

        // manage current pieces
        EventManager.OnDestroyPiece += DestroyPiece;
        EventManager.OnSpawnAttacker += SpawnAttacker;
        EventManager.OnPromotePiece += PromotePiece;

        // misc
        EventManager.OnCheckGameOver += CheckGameOver;
        EventManager.OnGenerateGrid += GenerateGrid;
        EventManager.OnClearGrid += ClearGrid;
        EventManager.OnSpawnPawnPrompt += ShowPawnPrompt;
        EventManager.OnClearPawnPrompt += ClearPawnPrompt;
    }

    private void Update()
    {
    }

    /// <summary>
    /// The events are static on EventManager, so without these removals a destroyed manager would
    /// stay subscribed and its handlers would still be called.
    /// </summary>
    void OnDestroy()
    {
        // spawn & move pieces
        EventManager.OnSpawnPiece -= SpawnObject;
        EventManager.OnMovePiece -= MovePiece;
        EventManager.OnSwapPieces -= SwapPieces;

        // manage current pieces
        EventManager.OnDestroyPiece -= DestroyPiece;
        EventManager.OnSpawnAttacker -= SpawnAttacker;
        EventManager.OnPromotePiece -= PromotePiece;

        // misc
        EventManager.OnCheckGameOver -= CheckGameOver;
        EventManager.OnGenerateGrid -= GenerateGrid;
        EventManager.OnClearGrid -= ClearGrid;
        EventManager.OnSpawnPawnPrompt -= ShowPawnPrompt;
        EventManager.OnClearPawnPrompt -= ClearPawnPrompt;
    }

    // MANAGE GRID TILES
    // generate grid from params
    void GenerateGrid(string _levelData)
    {
        // An invalid string still reaches the code below after LoadMapError is raised, using
        // whatever values ParseString managed to fill in.
        LevelData _data = LevelData.ParseString(_levelData);

        // invalid map
        if(_data.HasErrors)
        {
            EventManager.LoadMapError(_levelData);
        }

        GridSize = new Vector2Int(_data.GridSize.x, _data.GridSize.y);
        LockedToWin = _data.EndCondition[0];
        LockedToLose = _data.EndCondition[1];
        // On difficulty selection 3 the lose threshold drops by one, but never below 2; for
        // example 3 becomes 2, while 2 stays 2.
        if(GameManager.PlayerData.Data.DifficultySelection == 3 && LockedToLose > 2)
        {
            LockedToLose--;
        }

        GridTiles = new GridTile[GridSize.x, GridSize.y];

        TilePool = new GameObject("TilePool").transform;
        TilePool.parent = transform;

        HazardTilePool = new GameObject("HazardTiles").transform;
        HazardTilePool.parent = transform;

        // place new tiles
        for (int x = 0; x < GridSize.x; x++)
        {
            for (int y = 0; y < GridSize.y; y++)
            {
                //spawn tile
                GridTile tile = Instantiate(GridTile, transform);
                tile.name = string.Format("GridTile_{0}-{1}", x, y);
                tile.SetGridPos(new Vector2Int(x, y));
                tile.transform.parent = TilePool;
                tile.transform.localPosition = new Vector3(x, y, 0);
                // Checkerboard colouring: tiles where x + y is even, such as (0,0) and (1,1), get
                // SetTileGreen(true).
                tile.SetTileGreen( (x + y) % 2 == 0);
                GridTiles[x,y] = tile;

                // spawn hazard if needed
                if(y == 0 || y == GridSize.y -1)
                {
                    HazardOverlayController hot = Instantiate(HazardTile, transform);
                    hot.name = string.Format("HazardTile_{0}-{1}", x, y);
                    hot.transform.parent = HazardTilePool;
                    hot.transform.position = tile.transform.position + Vector3.back * 5;

                    if(y == 0)
                    {
                        hot.SetPosition(HazardOverlayController.HazardPosition.bottom);
                        hot.transform.rotation = Quaternion.Euler(0, 0, 180);
                    }
                    else if(y == GridSize.y - 1)
                    {
                        hot.SetPosition(HazardOverlayController.HazardPosition.top);
                    }
                }
            }
        }

        // temporary tile used for moving
        TempTile = Instantiate(GridTile, transform);
        // Parked far from the board so it never appears among the visible tiles.
        TempTile.transform.position = Vector3.one * 100;

        // set neighbors
        for (int x = 0; x < GridSize.x; x++)
        {
            for (int y = 0; y < GridSize.y; y++)
            {
                if(x != 0)
                {
                    // Each link is set only when the neighbour lies inside the grid, so edge tiles
                    // keep unassigned links; corner (0,0) gets only E, N and NE.
                    GridTiles[x, y].Neighbors.W = GridTiles[(x - 1), y];
                }

                if(y != 0)
                {
                    GridTiles[x, y].Neighbors.S = GridTiles[x, (y - 1)];
                }

                if(x < GridSize.x - 1)
                {
                    GridTiles[x, y].Neighbors.E = GridTiles[(x + 1), y];
                }

                if(y < (GridSize.y - 1))
                {
                    GridTiles[x, y].Neighbors.N = GridTiles[x, (y + 1)];
                }

                if(x != 0 && y < (GridSize.y - 1))
                {
                    GridTiles[x, y].Neighbors.NW = GridTiles[(x - 1), (y + 1)];
                }

                if(x < (GridSize.x - 1) && (y < (GridSize.y - 1)))
                {
                    GridTiles[x, y].Neighbors.NE = GridTiles[(x + 1), (y + 1)];
                }

                if(x != 0 && y != 0)
                {
                    GridTiles[x, y].Neighbors.SW = GridTiles[(x - 1), (y - 1)];
                }

                if(x < (GridSize.x - 1) && y != 0)
                {
                    GridTiles[x, y].Neighbors.SE = GridTiles[(x + 1), (y - 1)];
                }
            }
        }

        LockTileCounterWhite = Instantiate(LockTileTemplate);
        LockTileCounterWhite.transform.parent = transform;
        // The white counter sits below row 0 and shows the lose threshold, and the black counter
        // sits above the top row and shows the win threshold, matching the rows CheckGameOver
        // counts.
        LockTileCounterWhite.transform.localPosition = new Vector3((GridSize.x / 2f) - 0.5f, -0.75f, -1f);
        LockTileCounterWhite.SetIsBlack(false);
        LockTileCounterWhite.GeneratePips(LockedToLose);

        LockTileCounterBlack = Instantiate(LockTileTemplate);
        LockTileCounterBlack.transform.parent = transform;
        LockTileCounterBlack.transform.localPosition = new Vector3((GridSize.x / 2f) - 0.5f, GridSize.y - 0.25f, -1f);
        LockTileCounterBlack.SetIsBlack(true);
        LockTileCounterBlack.GeneratePips(LockedToWin);

        // move whole board to center
        transform.localPosition = new Vector3(-(GridSize.x - 1f) / 2f, (-(GridSize.y - 1f) / 2f) + 0.3f, 10f);
        TilePool.localPosition = Vector3.zero;
        HazardTilePool.localPosition = Vector3.zero;

        GridBackground.gameObject.SetActive(true);
        // Background is centered on the tiles in local space and scaled half a unit larger than
        // the grid, so a quarter-unit border shows on each side.
        GridBackground.localPosition = new Vector3((GridSize.x - 1f) / 2f, (GridSize.y - 1f )/ 2f, 3);
        GridBackground.localScale = new Vector3(GridSize.x + 0.5f, GridSize.y + 0.5f, 1);
        AbstractBackground.transform.localPosition = new Vector3(GridBackground.localPosition.x, GridBackground.localPosition.y, 10);
        if (GridSize.y > 8)
        {
            // The camera size uses integer division and the background scale uses float division:
            // for 10 rows the size is 5 + 1 * 1.25 = 6.25, while the scale is 1.25.
            MainCamera.orthographicSize = 5 + (GridSize.y / 8) * 1.25f;
            AbstractBackground.transform.localScale = Vector3.one * ((float)GridSize.y / 8);
        }
        else
        {
            MainCamera.orthographicSize = 5;
            AbstractBackground.transform.localScale = Vector3.one;
        }

        // Tile effects need the finished tile array, so they are added only after every tile
        // exists.
        if (!LevelData.CreateTileEffects(_levelData, GridTiles))
        {
            EventManager.LoadMapError(_levelData);
        }
        AbstractBackground.SetActive(GameManager.PlayerData.Data.AnimateBackground);

        DynmicPieceBackground.SetPawnTexture();
    }

    // remove grid
    void ClearGrid()
    {
        // remove tile pool
        Destroy(TilePool.gameObject);

        // remove hazards
        foreach (Transform go in HazardTilePool)
        {
            Destroy(go.gameObject);
        }
        Destroy(HazardTilePool.gameObject);

        // remove temporary tile
        Destroy(TempTile.gameObject);

        // remove lock counters
        Destroy(LockTileCounterWhite.gameObject);
        Destroy(LockTileCounterBlack.gameObject);

        // The static piece lists are emptied here so pieces from the old board are not counted on
        // the next one.
        WhitePieces.Clear();
        BlackPieces.Clear();

        GridBackground.gameObject.SetActive(false);
        AbstractBackground.SetActive(false);

        GridTiles = null;
    }


    /// GRID PIECES
    // add piece
    void SpawnAttacker(PieceType _piece)
    {
        // get a random top tile which is 1. free, 2. not blocked and 3. not be a pawn
        List<GridTile> validTiles = new List<GridTile>();
        // Candidates are top-row tiles that are neither locked nor blocked. An occupied tile is
        // excluded only when spawning a pawn; other pieces may replace the occupant.
        for (int xCount = 0; xCount < GridSize.x; xCount++)
        {
            if (!GridTiles[xCount, GridSize.y - 1].ChildObj || (_piece != PieceType.Pawn))
            {
                if (!GridTiles[xCount, GridSize.y - 1].Locked)
                {
                    if (!GridTiles[xCount, GridSize.y - 1].Blocked)
                    {
                        validTiles.Add(GridTiles[xCount, GridSize.y - 1]);
                    }
                }
            }
        }

        GridTile spawnTile;
        if(validTiles.Count > 0)
        {
            spawnTile = validTiles[UnityEngine.Random.Range(0, validTiles.Count)];
        }
        else
        {
            // With no candidate tile nothing is spawned and no event is raised.
            return;
        }

        if(spawnTile.ChildObj)
        {
            // The occupant is removed first because SpawnObject refuses to place a piece on an
            // occupied tile.
            DestroyPiece(spawnTile.ChildObj);
        }
        SpawnObject(spawnTile.GridPos, true, _piece);
    }

    // instantiate and set values for piece
    void SpawnObject(Vector2Int _pos, bool _isBlack, PieceType _piece, bool _hasMoved = false)
    {
        // Out-of-range coordinates are snapped to the nearest edge; for example (-1, 5) becomes
        // (0, 5).
        _pos = new Vector2Int(Mathf.Clamp(_pos.x, 0, GridSize.x - 1), Mathf.Clamp(_pos.y, 0, GridSize.y - 1));

        if (GridTiles[_pos.x, _pos.y].ChildObj != null)
        {
            Debug.LogWarning("Object already exists here");
            return;
        }

        GridObject spawnedObj = Instantiate(GridPiece, transform);
        spawnedObj.IsBlack = _isBlack;
        spawnedObj.Piece = _piece;
        spawnedObj.name = (_isBlack ? "Black" : "White") + _piece.ToString();

        // set stats
        spawnedObj.AssignValues();
        // Promoted pieces are spawned with _hasMoved true, and fresh spawns default to false.
        spawnedObj.SetHasMoved(_hasMoved);

        // move to proper location
        MovePiece(spawnedObj, _pos);

        if(_isBlack)
        {
            AddBlackPiece(spawnedObj);
        }
        else
        {
            AddWhitePiece(spawnedObj);
        }
    }

    // move piece to new location
    void MovePiece(GridObject _obj, Vector2Int _pos)
    {
        _pos = new Vector2Int(Mathf.Clamp(_pos.x, 0, GridSize.x - 1), Mathf.Clamp(_pos.y, 0, GridSize.y - 1));

        GridTile tile = GridTiles[_pos.x, _pos.y];
        // An occupied target is only logged; the condition below then skips the move, so the piece
        // stays where it was.
        if (tile.ChildObj != null && tile.ChildObj != _obj)
        {
            Debug.LogWarning(string.Format("Trying to move object to tile with object on it. {0}", _pos));
        }

        if (tile.ChildObj == null && _obj.ParentTile != tile)
        {
            _obj.MoveToTile(GridTiles[_pos.x, _pos.y]);

            // attacking pieces die when moving to edges
            if(_obj.Piece == PieceType.Pawn)
            {
                // A black pawn reaching row 0, or a white pawn reaching the top row, locks that
                // tile and is removed. CheckGameOver counts these locked tiles against the
                // thresholds.
                if((_obj.IsBlack && _pos.y == 0) || (!_obj.IsBlack && _pos.y == GridSize.y - 1))
                {
                    tile.LockTile(true);
                    EventManager.PlaySFX(GameAssets.Ini.LoseTileSFX);
                    DestroyPiece(_obj);
                }
            }
        }
    }

    // swap pieces on 2 tiles
    void SwapPieces(GridTile _tile1, GridTile _tile2)
    {
        GridObject _piece1 = _tile1.ChildObj;
        GridObject _piece2 = _tile2.ChildObj;

        // When both tiles are empty nothing happens.
        if(_piece1 != null && _piece2 == null)
        {
            _piece1.MoveToTile(_tile2);
        } else if (_piece1 == null && _piece2 != null)
        {
            _piece2.MoveToTile(_tile1);
        }
        else if (_piece1 != null && _piece2 != null)
        {
            // Piece 1 is parked on TempTile first, so neither piece is moved directly onto a tile
            // the other still holds.
            _piece1.MoveToTile(TempTile);
            _piece2.MoveToTile(_tile1);
            _piece1.MoveToTile(_tile2);
        }
    }

    // update pawn to new piece
    void PromotePiece(GridTile _tile, PieceType _piece)
    {
        // Position and colour are read before DestroyPiece clears the tile's child reference. A
        // piece must be on the tile, or reading IsBlack fails.
        Vector2Int _pos = _tile.GridPos;
        bool _isBlack = _tile.ChildObj.IsBlack;

        DestroyPiece(_tile.ChildObj);
        SpawnObject(_pos, _isBlack, _piece, true);

        GameManager.Stats.PawnsUpgraded++;
    }

    // remove object from game
    void DestroyPiece(GridObject _obj)
    {
        if (_obj.IsBlack)
        {
            RemoveBlackPiece(_obj);

            // Every black removal is recorded, including black pawns removed at the bottom edge by
            // MovePiece.
            GameManager.Stats.CapturePiece(_obj.Piece);

            // Material rewards: knight and bishop 1, rook 2, queen 3, king 5, pawn nothing. Any
            // unlisted type only logs a warning.
            switch(_obj.Piece)
            {
                case PieceType.Knight:
                    GameManager.ChangeMaterial(1);
                    break;
                case PieceType.Bishop:
                    GameManager.ChangeMaterial(1);
                    break;
                case PieceType.Rook:
                    GameManager.ChangeMaterial(2);
                    break;
                case PieceType.Queen:
                    GameManager.ChangeMaterial(3);
                    break;
                case PieceType.King:
                    GameManager.ChangeMaterial(5);
                    break;
                case PieceType.Pawn:
                    break;
                default:
                    Debug.LogWarning("Tried to reward piece capture for piece type not listed");
                    break;
            }
            // Counts every non-pawn black removal, including types that fell through to the
            // default case.
            if (_obj.Piece != PieceType.Pawn)
            {
                GameManager.MaterialCollected++;
            }
        }
        else
        {
            RemoveWhitePiece(_obj);
        }

        // The tile is freed immediately. The piece's own removal is queued at the front of the
        // command list as a flick action instead of being destroyed here.
        _obj.ParentTile.SetChildObj(null);
        CommandManager.AddActionFront(new CmdFlickPiece(_obj));
    }

    // add prompt ate tile to upgrade piece
    void ShowPawnPrompt(GridTile _tile)
    {
        // Only one prompt exists at a time; it is parented to the tile and placed one unit toward
        // the camera.
        ClearPawnPrompt();

        PawnPrompt = Instantiate(SpawnPawnPrompt);
        PawnPrompt.parent = _tile.transform;
        PawnPrompt.localPosition = Vector3.back;
    }

    // remove the select pawn prompt
    void ClearPawnPrompt()
    {
        // Unity's overloaded truth test treats an already destroyed prompt as false, so repeated
        // clears are harmless.
        if(PawnPrompt)
        {
            Destroy(PawnPrompt.gameObject);
        }
    }


    ///// CHECK WIN & LOSE CONDITIONS
    void CheckGameOver()
    {
        int _black = 0;
        int _white = 0;

        // Top-row locks are checked first. If both thresholds are reached at once, a win is
        // reported and the white counter is not updated.
        for(int i = 0; i < GridSize.x; i++)
        {
            if(GridTiles[i, GridSize.y - 1].Locked)
            {
                _black++;
            }
        }
        LockTileCounterBlack.UpdatePips(_black);
        if(_black >= LockedToWin)
        {
            EventManager.GameOver(true);
            return;
        }

        for(int i = 0; i < GridSize.x; i++)
        {
            if(GridTiles[i, 0].Locked)
            {
                _white++;
            }
        }
        LockTileCounterWhite.UpdatePips(_white);
        if(_white >= LockedToLose)
        {
            EventManager.GameOver(false);
            return;
        }
    }

    /// HELPERS
    // add a new white piece
    public static void AddWhitePiece(GridObject _piece)
    {
        WhitePieces.Add(_piece);
    }

    // remove piece from white list
    public static void RemoveWhitePiece(GridObject _piece)
    {
        WhitePieces.Remove(_piece);
    }

    // get a count of the number of white pieces that can still move
    public static int NumPiecesCanMove()
    {
        // Counts white pieces whose HasMovedThisTurn is false; an empty list gives 0.
        int canMove = 0;
        foreach(GridObject _obj in WhitePieces)
        {
            if(!_obj.HasMovedThisTurn)
            {
                canMove++;
            }
        }
        return canMove;
    }

    // add a new piece
    public static void AddBlackPiece(GridObject _piece)
    {
        BlackPieces.Add(_piece);
    }

    // remove piece from black list
    public static void RemoveBlackPiece(GridObject _piece)
    {
        BlackPieces.Remove(_piece);
    }

    // count number of pieces by faction & type
    public static int CountPieceType(bool _isBlack, PieceType _type)
    {
        int numType = 0;

        // Only the chosen colour's list is scanned, so the count reflects pieces registered
        // through the Add helpers.
        foreach (GridObject _obj in (_isBlack ? BlackPieces : WhitePieces))
        {
            if (_obj.Piece == _type)
            {
                numType++;
            }
        }
        return numType;
    }
}

public class LevelData
{
    public string LevelName;
    public Vector2Int GridSize;
    /// <summary>
    /// Index 0 is the top-row lock count needed to win and index 1 is the bottom-row count needed
    /// to lose.
    /// </summary>
    public int[] EndCondition = new int[2];
    public string[] GridParams;

    /// <summary>
    /// Set when any step of ParseString throws; the fields set before the failure keep their
    /// values.
    /// </summary>
    public bool HasErrors;

    // Creates new level data obj from string
    public static LevelData ParseString(string _data)
    {
        LevelData output = new LevelData();
        try
        {
            // Only the text before the first '^' is read here, split on '|' into size, end
            // condition and grid parameters. For example "8,8|3,2|..." gives an 8 by 8 grid, win
            // at 3 and lose at 2.
            string[] mainDelim = _data.Split('^')[0].Split('|');

            // set grid size
            string[] gridSize = mainDelim[0].Split(',');
            // Width is clamped to 4..14 and height to 4..10, so "20,3" yields a 14 by 4 grid.
            output.GridSize.x = Mathf.Clamp(int.Parse(gridSize[0]), 4, 14);
            output.GridSize.y = Mathf.Clamp(int.Parse(gridSize[1]), 4, 10);

            // set win conditions
            string[] endCondition = mainDelim[1].Split(',');
            // Both thresholds are clamped to 1..width, since a row cannot hold more locked tiles
            // than it has columns.
            output.EndCondition[0] = Mathf.Clamp(int.Parse(endCondition[0]), 1, output.GridSize.x);
            output.EndCondition[1] = Mathf.Clamp(int.Parse(endCondition[1]), 1, output.GridSize.x);

            // get grid params
            output.GridParams = mainDelim[2].Split(',');
        }
        catch
        {
            // error reading level
            output.HasErrors = true;
        }

        return output;
    }

    // creates tile effects from string and assigns them to game tiles
    // always assume level string is valid as this will run after the values are read
    public static bool CreateTileEffects(string _data, GridTile[,] _tiles)
    {
        try
        {
            // Effects come from the section after the first '^'. Each '|' entry is a comma list
            // whose first field selects the effect class.
            string[] mainDelim = _data.Split('^')[1].Split('|');
            if(mainDelim.Length == 0)
            {
                return true;
            }

            for (int i = 0; i < mainDelim.Length; i++)
            {
                string[] subDelim = mainDelim[i].Split(',');
                
                // Tile coordinates are used directly as array indices without clamping, so an
                // out-of-range coordinate throws and the method returns false.
                switch(subDelim[0])
                {
                    case "B":
                        TileEffectManager.AddEffect(new TileEffectBlocked(_tiles[int.Parse(subDelim[1]), int.Parse(subDelim[2])]));
                        break;
                    case "S":
                        TileEffectManager.AddEffect(new TileEffectSpikes(_tiles[int.Parse(subDelim[1]), int.Parse(subDelim[2])], subDelim[3] == "T"));
                        break;
                    case "C":
                        TileEffectManager.AddEffect(new TileEffectConveyer(_tiles[int.Parse(subDelim[1]), int.Parse(subDelim[2])], subDelim[3]));
                        break;
                    case "P":
                        // A portal entry carries two coordinate pairs, one for each linked tile.
                        TileEffectManager.AddEffect(new TileEffectPortal( _tiles[int.Parse(subDelim[1]), int.Parse(subDelim[2])],
                                                                _tiles[int.Parse(subDelim[3]), int.Parse(subDelim[4])]));
                        break;
                    case "L":
                        List<string> faces = new List<string>();
                        if(subDelim.Length > 3)
                        {
                            for(int j = 3; j < subDelim.Length; j++)
                            {
                                // Empty fields, such as one left by a trailing comma, are skipped,
                                // so they never become faces.
                                if(subDelim[j] != "")
                                {
                                    faces.Add(subDelim[j]);
                                }
                            }
                        }
                        TileEffectManager.AddEffect(new TileEffectLaser(int.Parse(subDelim[1]), subDelim[2], faces));
                        break;
                }
            }
        }
        catch
        {
            // error reading level
            return false;
        }
        return true;
    }
}
