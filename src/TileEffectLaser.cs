using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Horizontal laser fired along a row from an edge tile; an optional move pattern shifts it up or
/// down one row per turn.
/// </summary>
public class TileEffectLaser : TileEffect
{
    private string Direction;
    private GridTile TargetTile, MoveTarget;
    private LaserController LaserObject;
    private int i;

    // Keeps track of which direction the laser should move in
    private List<string> MovePattern = new List<string>();

    public TileEffectLaser(int _rank, string _dir, List<string> _move = null)
    {
        Direction = _dir;
        MovePattern = _move;

        // Example: with GridSize.y = 8 the rank is clamped to 1..6, keeping the first and last
        // rows clear.
        _rank = Mathf.Clamp(_rank, 1, GridManager.Ini.GridSize.y - 2); // Clamp laser range so it doesnt spawn on a unmovable tile (bypass for vertical movement though)

        // Only "E" and "W" set a tile; any other direction leaves ParentTile null.
        if (Direction == "E") { ParentTile = GridManager.Ini.GridTiles[0, _rank]; }                         // Cache the tiel
        if (Direction == "W") { ParentTile = GridManager.Ini.GridTiles[GridManager.Ini.GridSize.x - 1, _rank]; }

        // RemoveEffect returns early here since the effect was never added, so nothing is cleaned
        // up.
        if (ParentTile == null) { Debug.LogError("Tried to create laser with invalid direction"); TileEffectManager.RemoveEffect(this); return; }
    }

    public override void Init()
    {
        LaserObject = TileEffectManager.InstantiateLaser();                 // Create objec
        LaserObject.transform.parent = ParentTile.transform;                // Set position
        LaserObject.transform.localPosition = Vector3.back * 2f;
        // The sprite points along local -X, so an east firing laser is flipped 180 degrees.
        LaserObject.transform.rotation = Quaternion.Euler(0f, 0f, Direction == "E" ? 180 : 0);     // Set rotation
        EventManager.OnRecalculateLasers += RecalculateLaser;               // Subscribe to recalculation
        // MoveTarget starts at ParentTile so a turn without movement keeps the laser in place.
        MoveTarget = ParentTile;                                            // Set move target to return to start
        RecalculateLaser();                                                 // Recalculate beam
    }

    private void RecalculateLaser()
    {
        GridTile t = ParentTile;                                            // Start at parent tile

        // The scan includes ParentTile itself, so a piece on the edge tile is hit at distance
        // zero.
        while (t != null && (!t.ChildObj && !t.Blocked))                    // Stop until we readh the edge or a piece or a blocked tile
        {
            if (Direction == "E") { t = t.Neighbors.E; }                    // Traverse
            if (Direction == "W") { t = t.Neighbors.W; }
        }

        if (t == null)                                                      // Hit the edge, shrink beam
        {
            LaserObject.SetBeamLength(0f);
            // Clears the old warning before dropping the target so no stale warning stays on the
            // board.
            EventManager.RemoveTileWarning(TargetTile);
            TargetTile = null;
        }
        else if (t != TargetTile)                                           // Hit a piece, adjust starting position
        {
            EventManager.RemoveTileWarning(TargetTile);
            EventManager.AddTileWarning(t);                                 // In this option, we found a new piece target, update it
            // Adds half a tile so the beam reaches the target's far edge, e.g. 3 tiles away gives
            // length 3.5.
            LaserObject.SetBeamLength(Vector3.Distance(ParentTile.transform.position, t.transform.position) + 0.5f);
            TargetTile = t;                                                 // Cache target
        }
    }

    // Apply harm effects
    public override void Execute()
    {
        // Recalculated first because pieces may have moved since the last calculation.
        RecalculateLaser();

        if (TargetTile && TargetTile.ChildObj)
        {
            List<Command> cmds = new List<Command>();
            cmds.Add(new CmdDamagePiece(TargetTile.ChildObj, 3));           // Deal damage
            cmds.Add(new CmdBeamAttack(ParentTile, TargetTile, Color.red, 0.5f));
            // Damage and beam go to the front together and run in list order.
            CommandManager.AddActionFront(cmds);                            // Sequentially deal damage and draw beam
        }

        if (MovePattern != null)
        {
            // A moving laser is hidden during the move and drops its target, so MoveLaser's
            // recalculation on arrival sizes the beam again even for the same target.
            LaserObject.SetBeamLength(0f);                                              // Hide laser
            EventManager.RemoveTileWarning(TargetTile);
            TargetTile = null;
            if (MovePattern.Count > 0 && MovePattern[0] != "")                          // Move laser around if necessary
            {
                // Row limits mirror the constructor clamp, so the laser never enters the first or
                // last row.
                if (MovePattern[0] == "N") { if (ParentTile.GridPos.y < (GridManager.Ini.GridSize.y - 2)) { MoveTarget = ParentTile.Neighbors.N; } }
                if (MovePattern[0] == "S") { if (ParentTile.GridPos.y > 1) { MoveTarget = ParentTile.Neighbors.S; } }
                LaserObject.transform.parent = MoveTarget.transform;                    // Reparent laser
                // Rotating the list makes the pattern repeat forever, e.g. N,S becomes S,N.
                MovePattern.Add(MovePattern[0]);                                        // Add this direction to the end of the list
                MovePattern.RemoveAt(0);                                                // Remove it from the front
            }

            // Subscribes every turn even without a move; MoveLaser then arrives at once and
            // unsubscribes.
            EventManager.OnGameUpdate += MoveLaser;                                     // Move object gradually
            return;
        }

        RecalculateLaser();
    }

    private void MoveLaser()
    {        
        // Each frame moves 40% of the remaining gap and snaps once within 0.05 units.
        if (Vector3.Distance(LaserObject.transform.position, MoveTarget.transform.position + (Vector3.back * 2f)) > 0.05f) // Lerp the laser controller into position
        {
            LaserObject.transform.position = Vector3.Lerp(LaserObject.transform.position, MoveTarget.transform.position + (Vector3.back * 2f), 0.4f);
        }
        else                                                                                                // Arrived, reset parent
        {
            ParentTile = MoveTarget;
            LaserObject.transform.localPosition = Vector3.back * 2f;                                        // Lock position
            EventManager.OnGameUpdate -= MoveLaser;
            RecalculateLaser();
        }
    }

    // Remove effect
    public override void Cleanup()
    {
        if (LaserObject) { TileEffectManager.DestroyLaser(LaserObject); }       // Destroy laser tile
        EventManager.OnRecalculateLasers -= RecalculateLaser;
        EventManager.OnGameUpdate -= MoveLaser;                                 // Stop a move under way
    }
}
