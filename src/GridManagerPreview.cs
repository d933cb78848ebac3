/*
 * Builds a preview copy of a level board from a level string, following the same layout steps as
 * the editor grid but with its own camera. GenerateGrid clears the previous board and reads the
 * size and lock counts through LevelData. It then lays out checkered tiles and the two pip
 * counters, fits the camera, and applies effects with CreateTileEffects. It produces no level
 * code, keeps no loaded flag and listens to no prompt events.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridManagerPreview : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke last.
    /// </summary>
    public static GridManagerPreview Ini;

    public Camera PreviewCamera;
    public Transform GridBackground;

    public GridTileLevelEditor GridTile;

    public LockTileCounter LockTileTemplate;
    private LockTileCounter LockTileCounterWhite;
    private LockTileCounter LockTileCounterBlack;

    /// <summary>
    /// Static, so shared by all previews and kept apart from the editor board's counts.
    /// </summary>
    private static int LockedToWin;
    private static int LockedToLose;

    public Vector2Int GridSize { get; private set; }
    public GridTileLevelEditor[,] GridTiles { get; private set; }

    public Transform TilePool { get; private set; }
    public Transform HazardTilePool { get; private set; }

    private void Awake()
    {
        Ini = this;
    }

    public void GenerateGrid(string _levelData)
    {
        // Removes the previous board first, so repeated calls replace it.
        ClearGrid();

        LevelData levelData = LevelData.ParseString(_levelData);
        // Loading continues after a parse error; the error event can fire a second time if
        // applying effects fails.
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
                GridTileLevelEditor thisTile = Instantiate(GridTile, transform);
                thisTile.name = $"GridTile_{x}-{y}";
                thisTile.SetGridPos(new Vector2Int(x, y));

                thisTile.transform.parent = TilePool;
                thisTile.transform.localPosition = new Vector3(x, y, 0);
                thisTile.SetTileGreen((x + y) % 2 == 0);
                GridTiles[x, y] = thisTile;
            }

        LockTileCounterWhite = Instantiate(LockTileTemplate);
        LockTileCounterWhite.transform.parent = transform;
        LockTileCounterWhite.transform.localPosition = new Vector3(GridSize.x / 2f - 0.5f, -0.75f, -1f);
        LockTileCounterWhite.SetIsBlack(false);
        LockTileCounterWhite.GeneratePips(LockedToLose);

        LockTileCounterBlack = Instantiate(LockTileTemplate);
        LockTileCounterBlack.transform.parent = transform;
        LockTileCounterBlack.transform.localPosition = new Vector3(GridSize.x / 2f - 0.5f, GridSize.y - 0.25f, -1f);
        LockTileCounterBlack.SetIsBlack(true);
        LockTileCounterBlack.GeneratePips(LockedToWin);

        // Centres the board on the origin without the editor's sideways shift; an 8 by 8 grid
        // lands at (-3.5, -3.5, 10).
        this.transform.localPosition = new Vector3(-((GridSize.x - 1) / 2f), -(GridSize.y - 1) / 2f, 10);
        TilePool.localPosition = Vector3.zero;
        HazardTilePool.localPosition = Vector3.zero;

        GridBackground.gameObject.SetActive(true);
        GridBackground.localPosition = new Vector3((GridSize.x - 1) / 2f, (GridSize.y - 1) / 2f, 3);
        GridBackground.localScale = new Vector3(GridSize.x + 0.5f, GridSize.y + 0.5f, 1f);

        if (GridSize.y > 8 || GridSize.x > 8)
        {
            // Float division, with 1.5 per eight columns and 1.25 per eight rows. A 12 by 8 grid
            // gives sizex = 5 + 1.5 * 1.5 = 7.25 and sizey = 5 + 1 * 1.25 = 6.25, so 7.25 is used.
            float sizex = 5 + (GridSize.x / 8f) * (6 / 4f);
            float sizey = 5 + (GridSize.y / 8f) * (5 / 4f);

            PreviewCamera.orthographicSize = sizex > sizey ? sizex : sizey;
        }
        else
            PreviewCamera.orthographicSize = 5;

        bool success = CreateTileEffects(_levelData, GridTiles);

        if (!success)
            EventManager.EditorLoadMapError(_levelData);
    }

    public void ClearGrid()
    {
        if (TilePool)
            Destroy(TilePool.gameObject);

        if (HazardTilePool)
        {
            // Hazard children are destroyed one by one before the pool itself.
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
    }

    /// <summary>
    /// Reads the same entry format as the editor's parser and returns false on any exception;
    /// effects applied before the failure stay.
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

                // For beam entries args[1] is the row; E selects column 0 and any other letter the
                // last column.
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
                        // Only the PortalIn tile records its partner's position; the partner is
                        // just marked PortalOut.
                        thisTile.Effects.PortalOther = new Vector2Int(int.Parse(args[3]), int.Parse(args[4]));
                        thisTile.SetTileEffect(GridTileLevelEditor.GridTileEditorEffect.PortalIn);
                        _tiles[int.Parse(args[3]), int.Parse(args[4])]
                            .SetTileEffect(GridTileLevelEditor.GridTileEditorEffect.PortalOut);
                        break;
                    case "L":
                        List<string> movement = new List<string>();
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
