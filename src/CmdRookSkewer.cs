/*
 * Runs the rook's skewer ability. Execute gathers the tiles in each of the four straight
 * directions, marks them and draws one arrow per non-empty line. Hovering a tile lights its whole
 * line through OnRookSkewerRollover. Picking a tile through OnRookSkewer spends 3 material and
 * queues a step-by-step move of the rook along that line, followed by an unlock command.
 * Interaction stays locked until that unlock command runs, while cancelling and the failed-payment
 * path unlock at once. Complete resets highlights, marks, overlay and arrows and drops all three
 * handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmdRookSkewer : Command
{
    GridObject Piece;
    /// <summary>
    /// The four lists start empty, so Complete can loop over them when it runs from the constructor
    /// with no piece.
    /// </summary>
    List<GridTile> TilesN = new List<GridTile>();
    List<GridTile> TilesE = new List<GridTile>();
    List<GridTile> TilesS = new List<GridTile>();
    List<GridTile> TilesW = new List<GridTile>();

    public CmdRookSkewer(GridObject _obj)
    {
        if (_obj != null)
        {
            Piece = _obj;
        }
        else
        {
            AbilityCancel();
        }
    }

    public override void Execute()
    {
        GameManager.LockInteraction = true;

        //Figure out targeting.
        TilesN = MoveCalculator.GetTilesInLine(Piece, new List<string>() { "N" }, false);
        // The Count check guards the arrow's end index. A line of 3 tiles points the arrow at
        // TilesN[2], while an empty line would index -1 and throw.
        if (TilesN.Count > 0)
        {
            foreach (GridTile tile in TilesN)
            {
                tile.SetRookSkewer(true);
            }

            EventManager.CreateArrow(new List<GridTile>() { Piece.ParentTile, TilesN[TilesN.Count - 1] });
        }
        TilesE = MoveCalculator.GetTilesInLine(Piece, new List<string>() { "E" }, false);
        if (TilesE.Count > 0)
        {
            foreach (GridTile tile in TilesE)
            {
                tile.SetRookSkewer(true);
            }

            EventManager.CreateArrow(new List<GridTile>() { Piece.ParentTile, TilesE[TilesE.Count - 1] });
        }
        TilesS = MoveCalculator.GetTilesInLine(Piece, new List<string>() { "S" }, false);
        if (TilesS.Count > 0)
        {
            foreach (GridTile tile in TilesS)
            {
                tile.SetRookSkewer(true);
            }

            EventManager.CreateArrow(new List<GridTile>() { Piece.ParentTile, TilesS[TilesS.Count - 1] });
        }
        TilesW = MoveCalculator.GetTilesInLine(Piece, new List<string>() { "W" }, false);
        if (TilesW.Count > 0)
        {
            foreach (GridTile tile in TilesW)
            {
                tile.SetRookSkewer(true);
            }

            EventManager.CreateArrow(new List<GridTile>() { Piece.ParentTile, TilesW[TilesW.Count - 1] });
        }

        //Events.
        EventManager.PromptAbility(Piece, false);
        EventManager.OnRookSkewerRollover += SkewerRollover;
        EventManager.OnRookSkewer += Skewer;
        EventManager.OnAbilityCancel += AbilityCancel;
    }

    void SkewerRollover(GridTile _tile)
    {
        // Complete calls this with null to clear highlights; the null check keeps that call from
        // revealing the hazard overlay again.
        if (_tile != null)
            EventManager.HazardReveal(HazardOverlayController.HazardPosition.top);

        // A tile that lies in no line, or null, turns that line's highlight off, so only the
        // hovered tile's line stays lit.
        if (TilesN.Count > 0 && TilesN.Contains(_tile))
        {
            foreach (GridTile tile in TilesN)
            {
                tile.SetRookSkewerRollover(true);
            }
        }
        else
        {
            foreach (GridTile tile in TilesN)
            {
                tile.SetRookSkewerRollover(false);
            }
        }

        if (TilesE.Count > 0 && TilesE.Contains(_tile))
        {
            foreach (GridTile tile in TilesE)
            {
                tile.SetRookSkewerRollover(true);
            }
        }
        else
        {
            foreach (GridTile tile in TilesE)
            {
                tile.SetRookSkewerRollover(false);
            }
        }

        if (TilesS.Count > 0 && TilesS.Contains(_tile))
        {
            foreach (GridTile tile in TilesS)
            {
                tile.SetRookSkewerRollover(true);
            }
        }
        else
        {
            foreach (GridTile tile in TilesS)
            {
                tile.SetRookSkewerRollover(false);
            }
        }

        if (TilesW.Count > 0 && TilesW.Contains(_tile))
        {
            foreach (GridTile tile in TilesW)
            {
                tile.SetRookSkewerRollover(true);
            }
        }
        else
        {
            foreach (GridTile tile in TilesW)
            {
                tile.SetRookSkewerRollover(false);
            }
        }
    }

    void Skewer(GridTile _tile)
    {
        if (GameManager.ChangeMaterial(-3))
        {
            List<GridTile> targTiles = new List<GridTile>();
            // Later checks overwrite earlier ones, so a tile found in several lines picks the last
            // of N, E, S, W. A tile in none leaves the list empty, and only the unlock command is
            // queued.
            if (TilesN.Contains(_tile))
                targTiles = TilesN;
            if (TilesE.Contains(_tile))
                targTiles = TilesE;
            if (TilesS.Contains(_tile))
                targTiles = TilesS;
            if (TilesW.Contains(_tile))
                targTiles = TilesW;

            List<Command> cmds = new List<Command>();
            foreach (GridTile targ in targTiles)
            {
                // One move is queued per tile in line order, so the rook steps through each tile
                // of the line rather than jumping to its end.
                cmds.Add(new CmdMovePiece(Piece, targ));
            }
            cmds.Add(new CmdUnlockInterface());

            // The block goes to the front, so the moves and the unlock run right after this
            // command, before anything queued earlier.
            CommandManager.AddActionFront(cmds);

            // Approval is raised after the commands are queued, so its listeners find the queue
            // already filled.
            EventManager.AbilityApprove();
        }
        else
        {
            Debug.LogWarning("Didn't have enough material to execute action for some reason...");
            // No unlock command was queued, so the lock is released here.
            GameManager.LockInteraction = false;
        }

        Complete();
    }

    void AbilityCancel()
    {
        // Cancelling queues no unlock command, so the lock is released here.
        GameManager.LockInteraction = false;
        Complete();
    }

    public override void Complete()
    {
        // Clears rollover highlights and the line marks before unsubscribing so no line stays lit
        // or pickable.
        SkewerRollover(null);
        // The array only groups the four lists so one loop can clear all their marks.
        foreach (List<GridTile> line in new List<GridTile>[] { TilesN, TilesE, TilesS, TilesW })
        {
            foreach (GridTile tile in line)
            {
                tile.SetRookSkewer(false);
            }
        }

        EventManager.HazardClear(HazardOverlayController.HazardPosition.top);
        EventManager.ClearArrows();

        EventManager.OnRookSkewerRollover -= SkewerRollover;
        EventManager.OnRookSkewer -= Skewer;
        EventManager.OnAbilityCancel -= AbilityCancel;

        ActionComplete = true;
    }

    public override bool IsFinished
    {
        get
        {
            return ActionComplete;
        }
    }
}
