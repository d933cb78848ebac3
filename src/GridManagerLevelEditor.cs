/*
 * Builds the level editor's board from a level string, keeps a level code string in step with the
 * board, and shows edit and portal prompts on tiles. GenerateGrid clears any previous board and
 * reads the size and the two lock counts through LevelData. It then lays out a checkered tile
 * array, places the two pip counters, centres the board and fits the camera. Finally it hands the
 * effect section to CreateTileEffects and rebuilds the code with GenerateGridCode. UpdatePips and
 * GenerateGridCode need a grid already built by GenerateGrid, and the lock counts and GridLoaded
 * are static, so all instances share them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridManagerLevelEditor : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke last.
    /// </summary>
    public static GridManagerLevelEditor Ini;
    /// <summary>
    /// True from the end of GenerateGrid until the next ClearGrid, even when loading reported an
    /// error.
    /// </summary>
    public static bool GridLoaded = false;

    public GridTileLevelEditor GridTile;
    public Transform GridBackground;

    public LockTileCounter LockTileTemplate;
    private LockTileCounter LockTileCounterWhite;
    private LockTileCounter LockTileCounterBlack;

    public Vector2Int GridSize { get; private set; }
    public GridTileLevelEditor[,] GridTiles { get; private set; }

    public Transform TilePool { get; private set; }
    public Transform HazardTilePool { get; private set; }

    public Camera MainCamera;

    public Transform SpawnEditPrompt;
    private Transform EditPrompt;
    public Transform SpawnPortalPrompt;
    private Transform PortalPrompt;

    /// <summary>
    /// The win count is shown as pips on the black counter and the lose count on the white one;
    /// both go into the header of the level code.
    /// </summary>
    private static int LockedToWin;
    private static int LockedToLose;
    private void Awake()
    {
        Ini = this;
        // Each subscription is removed in OnDestroy, so a destroyed board stops answering prompt
        // events.
        EventManager.OnSpawnEditPrompt += ShowEditPrompt;
        EventManager.OnClearEditPrompt += ClearEditPrompt;
        EventManager.OnSpawnPortalPrompt += ShowPortalPrompt;
        EventManager.OnClearPortalPrompt += ClearPortalPrompt;
    }
    private void OnDestroy()
    {
        EventManager.OnSpawnEditPrompt -= ShowEditPrompt;
        EventManager.OnClearEditPrompt -= ClearEditPrompt;
        EventManager.OnSpawnPortalPrompt -= ShowPortalPrompt;
        EventManager.OnClearPortalPrompt -= ClearPortalPrompt;
    }
    public void GenerateGrid(string _levelData)
    {
        // Tears down the previous board first, so a second call replaces tiles rather than
        // stacking them.
        ClearGrid();

        LevelData levelData = LevelData.ParseString(_levelData);
        // A parse error is reported, but loading goes on with whatever LevelData holds; a later
        // failure in CreateTileEffects reports the same string again.
        if (levelData.HasErrors)
            EventManager.EditorLoadMapError(_levelData);

        GridSize = new Vector2Int(levelData.GridSize.x, levelData.GridSize.y);
        LockedToWin = levelData.EndCondition[0];
        LockedToLose = levelData.EndCondition[1];

        GridTiles = new GridTileLevelEditor[GridSize.x, GridSize.y];

        TilePool = new GameObject("TilePool").transform;
        TilePool.parent = transform;
        HazardTilePool = new GameObject("HazardTiles").transform;
        HazardTilePool.parent = transform;

        for (int x = 0; x < GridSize.x; x++)
            for (int y = 0; y < GridSize.y; y++)
            {
                // Each tile is created under this object and then moved under TilePool, so
                // ClearGrid removes every tile by destroying the pool.
                GridTileLevelEditor thisTile = Instantiate(GridTile, transform);
                thisTile.name = $"GridTile_{x}-{y}";
                thisTile.SetGridPos(new Vector2Int(x, y));

                thisTile.transform.parent = TilePool;
                thisTile.transform.localPosition = new Vector3(x, y, 0);
                // Checkerboard: tiles whose coordinates sum to an even number, such as (0,0) or
                // (1,1), get the green look.
                thisTile.SetTileGreen((x + y) % 2 == 0);
                GridTiles[x, y] = thisTile;
            }

        LockTileCounterWhite = Instantiate(LockTileTemplate);
        LockTileCounterWhite.transform.parent = transform;
        // Centred below row 0: for a width of 8, x = 8/2 - 0.5 = 3.5, the middle of columns 0 to
        // 7.
        LockTileCounterWhite.transform.localPosition = new Vector3(GridSize.x / 2f - 0.5f, -0.75f, -1f);
        LockTileCounterWhite.SetIsBlack(false);
        LockTileCounterWhite.GeneratePips(LockedToLose);

        LockTileCounterBlack = Instantiate(LockTileTemplate);
        LockTileCounterBlack.transform.parent = transform;
        LockTileCounterBlack.transform.localPosition = new Vector3(GridSize.x / 2f - 0.5f, GridSize.y - 0.25f, -1f);
        LockTileCounterBlack.SetIsBlack(true);
        LockTileCounterBlack.GeneratePips(LockedToWin);

        // Centres the board on the origin, shifted 2.75 units right; an 8 by 8 grid lands at
        // (-0.75, -3.5, 10). The pools are zeroed so each tile's local position equals its grid
        // coordinates.
        this.transform.localPosition = new Vector3(-((GridSize.x - 1) / 2f) + 2.75f, -(GridSize.y - 1) / 2f, 10);
        TilePool.localPosition = Vector3.zero;
        HazardTilePool.localPosition = Vector3.zero;

        GridBackground.gameObject.SetActive(true);
        GridBackground.localPosition = new Vector3((GridSize.x - 1) / 2f, (GridSize.y - 1) / 2f, 3);
        // Padded by a quarter tile on each side.
        GridBackground.localScale = new Vector3(GridSize.x + 0.5f, GridSize.y + 0.5f, 1f);

        if (GridSize.y > 8 || GridSize.x > 8)
        {
            // GridSize.x / 8 is integer division, so the zoom grows by 1.25 per full eight tiles.
            // Width 12 gives 5 + 1 * 1.25 = 6.25, width 16 gives 7.5, and the larger axis wins.
            float sizex = 5 + (GridSize.x / 8) * (5 / 4f);
            float sizey = 5 + (GridSize.y / 8) * (5 / 4f);

            MainCamera.orthographicSize = sizex > sizey ? sizex : sizey;
        }
        else
            MainCamera.orthographicSize = 5;

        bool success = CreateTileEffects(_levelData, GridTiles);

        if (!success)
            EventManager.EditorLoadMapError(_levelData);

        GenerateGridCode();

        GridLoaded = true;
    }
    public void ClearGrid()
    {
        if (TilePool)
            Destroy(TilePool.gameObject);

        if (HazardTilePool)
        {
            foreach (Transform child in HazardTilePool)
                Destroy(child.gameObject);
            Destroy(HazardTilePool.gameObject);
        }

        GridBackground.gameObject.SetActive(false);
        GridTiles = null;

        if (LockTileCounterWhite)
            Destroy(LockTileCounterWhite.gameObject);
        if (LockTileCounterBlack)
            Destroy(LockTileCounterBlack.gameObject);

        GridLoaded = false;
    }
    /// <summary>
    /// Needs both counters, so it only works after GenerateGrid; _win goes to the black counter and
    /// _lose to the white one, as in GenerateGrid.
    /// </summary>
    public void UpdatePips(int _win, int _lose)
    {
        LockTileCounterBlack.ClearPips();
        LockTileCounterBlack.GeneratePips(_win);
        LockedToWin = _win;

        LockTileCounterWhite.ClearPips();
        LockTileCounterWhite.GeneratePips(_lose);
        LockedToLose = _lose;
        GenerateGridCode();
    }

    /// <summary>
    /// Writes the format CreateTileEffects reads: a header "width,height|win,lose|^" followed by
    /// one "|"-separated entry per tile effect. Does nothing while this object is inactive.
    /// </summary>
    public void GenerateGridCode()
    {
        if (!gameObject.activeSelf)
            return;

        string gridCode = "";
        gridCode += string.Format("{0},{1}|{2},{3}|^", GridSize.x, GridSize.y, LockedToWin, LockedToLose);

        // The 2D array is walked with y varying fastest, so entries come out column by column.
        // Effects without a case here, such as PortalOut, add nothing; the PortalIn entry carries
        // the other end.
        foreach (GridTileLevelEditor thisTile in GridTiles)
        {
            switch (thisTile.Effect)
            {
                case GridTileLevelEditor.GridTileEditorEffect.Blocked:
                    gridCode += string.Format("B,{0},{1}|", thisTile.GridPos.x, thisTile.GridPos.y);
                    break;
                case GridTileLevelEditor.GridTileEditorEffect.Spikes:
                    gridCode += string.Format("S,{0},{1},", thisTile.GridPos.x, thisTile.GridPos.y);
                    gridCode += thisTile.Effects.SpikesUp ? "T" : "F";
                    gridCode += "|";
                    break;
                case GridTileLevelEditor.GridTileEditorEffect.Conveyer:
                    gridCode += string.Format("C,{0},{1},{2}|", thisTile.GridPos.x, thisTile.GridPos.y, thisTile.Effects.ConveyerDir);
                    break;
                case GridTileLevelEditor.GridTileEditorEffect.PortalIn:
                    gridCode += string.Format("P,{0},{1},{2},{3}|",
                        thisTile.GridPos.x, thisTile.GridPos.y, thisTile.Effects.PortalOther.x, thisTile.Effects.PortalOther.y);
                    break;
                case GridTileLevelEditor.GridTileEditorEffect.Beam:
                    // Stores the row, then E for a tile in column 0 and W for any other column,
                    // then the movement list; CreateTileEffects maps W to the last column. An
                    // empty movement list leaves a trailing comma that reads back as one empty
                    // entry.
                    gridCode += string.Format("L,{0},", thisTile.GridPos.y);
                    gridCode += thisTile.GridPos.x == 0 ? "E," : "W,";
                    gridCode += string.Join(",", thisTile.Effects.BeamMovement);
                    gridCode += "|";
                    break;
            }
        }

        // Drops the last separator. With no effects the code ends in "^", e.g. "8,8|3,2|^", which
        // CreateTileEffects treats as an empty effect list.
        if (gridCode[gridCode.Length - 1] == '|')
            gridCode = gridCode.Substring(0, gridCode.Length - 1);

        EventManager.UpdateEditorCode(gridCode);
    }

    private void ShowEditPrompt(GridTileLevelEditor _tile)
    {
        // Keeps a single edit prompt; the old one is destroyed before the new one is parented to
        // the tile one unit toward negative z.
        ClearEditPrompt();

        EditPrompt = Instantiate(SpawnEditPrompt);
        EditPrompt.SetParent(_tile.transform);
        EditPrompt.localPosition = Vector3.back;
    }
    private void ClearEditPrompt()
    {
        if (EditPrompt)
            Destroy(EditPrompt.gameObject);
    }
    private void ShowPortalPrompt(GridTileLevelEditor _tile)
    {
        ClearPortalPrompt();

        PortalPrompt = Instantiate(SpawnPortalPrompt);
        PortalPrompt.SetParent(_tile.transform);
        PortalPrompt.localPosition = Vector3.back;
    }
    private void ClearPortalPrompt()
    {
        if (PortalPrompt)
            Destroy(PortalPrompt.gameObject);
    }

    /// <summary>
    /// Applies the section after the first '^' to the given tiles, one comma-separated entry per
    /// effect: a letter code, then coordinates and arguments. Any exception returns false, such as
    /// from a missing '^', a non-numeric field or an out-of-range coordinate. Entries applied
    /// before the failing one stay applied.
    /// </summary>
    public static bool CreateTileEffects(string _data, GridTileLevelEditor[,] _tiles)
    {
        try
        {
            string[] split = _data.Split('^')[1].Split('|');

            if (split.Length == 0 || split[0] == "")
                return true;

            for (int i = 0; i < split.Length; i++)
            {
                string[] args = split[i].Split(',');
                GridTileLevelEditor thisTile = null;

                // Non-beam entries give x then y; beam entries give the row, then E for column 0
                // or any other letter for the last column. An unknown letter still needs two valid
                // coordinates but sets no effect.
                if (args[0] != "L")
                    thisTile = _tiles[int.Parse(args[1]), int.Parse(args[2])];
                else
                    thisTile = _tiles[args[2] == "E" ? 0 : _tiles.GetLength(0) - 1, int.Parse(args[1])];

                switch (args[0])
                {
                    case "B":
                        thisTile.SetTileEffect(GridTileLevelEditor.GridTileEditorEffect.Blocked);
                        break;
                    case "S":
                        thisTile.Effects.SpikesUp = args[3] == "T";
                        thisTile.SetTileEffect(GridTileLevelEditor.GridTileEditorEffect.Spikes);
                        break;
                    case "C":
                        thisTile.Effects.ConveyerDir = args[3];
                        thisTile.SetTileEffect(GridTileLevelEditor.GridTileEditorEffect.Conveyer);
                        break;
                    case "P":
                        // Links both ends: "P,1,2,5,6" makes (1,2) PortalIn pointing at (5,6) and
                        // (5,6) PortalOut pointing back at (1,2).
                        thisTile.SetTileEffect(GridTileLevelEditor.GridTileEditorEffect.PortalIn);
                        thisTile.Effects.PortalOther = new Vector2Int(int.Parse(args[3]), int.Parse(args[4]));
                        _tiles[int.Parse(args[3]), int.Parse(args[4])]
                            .SetTileEffect(GridTileLevelEditor.GridTileEditorEffect.PortalOut);
                        _tiles[int.Parse(args[3]), int.Parse(args[4])].Effects.PortalOther = thisTile.GridPos;
                        break;
                    case "L":
                        List<string> movement = new List<string>();
                        // Everything after the side letter is the movement list; "L,3,E" gives an
                        // empty list.
                        if (args.Length > 3)
                            for (int j = 3; j < args.Length; j++)
                                movement.Add(args[j]);

                        thisTile.Effects.BeamMovement = movement;
                        thisTile.SetTileEffect(GridTileLevelEditor.GridTileEditorEffect.Beam);
                        break;
                }
            }
        }
        catch
        {
            return false;
        }

        return true;
    }
}
