/*
 * Runs the king's swap ability as a queued command. Execute locks interaction, shows the top
 * hazard overlay, and marks every tile holding a non-black piece as a swap target. A tile picked
 * through OnKingSwap costs 3 material and swaps the king with that tile's piece. Cancelling ends
 * the ability with no swap, and Complete undoes the marks and overlay and unlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmdKingSwap : Command
{
    GridObject Piece;
    List<GridTile> Targets = new List<GridTile>();

    public CmdKingSwap(GridObject _obj)
    {
        if (_obj != null)
        {
            Piece = _obj;
        }
        else
        {
            Complete();
        }
    }

    public override void Execute()
    {
        GameManager.LockInteraction = true;

        //Figure out targeting.
        EventManager.HazardReveal(HazardOverlayController.HazardPosition.top);

        GridTile[,] grid = GridManager.Ini.GridTiles;
        // GetUpperBound is inclusive, so the loops use <=; on a 5 by 5 grid, i and j each run from
        // 0 to 4.
        int rows = grid.GetUpperBound(0);
        int columns = grid.GetUpperBound(1);
        for (int i = grid.GetLowerBound(0); i <= rows; i++)
        {
            for (int j = grid.GetLowerBound(1); j <= columns; j++)
            {
                GridTile tile = grid[i, j];

                if (tile.ChildObj && !tile.ChildObj.IsBlack)
                {
                    Targets.Add(tile);
                    tile.SetKingSwap(true);
                }
            }
        }

        //Events.
        EventManager.PromptAbility(Piece, false);
        EventManager.OnKingSwap += Swap;
        EventManager.OnAbilityCancel += Complete;
    }

    void Swap(GridTile _tile)
    {
        // When the 3 material can't be paid, Swap returns without calling Complete, so the marks
        // stay and the king waits for another pick or a cancel.
        if (GameManager.ChangeMaterial(-3))
        {
            // AbilityApprove is raised before SwapPieces, so its listeners run before the pieces
            // change places.
            EventManager.AbilityApprove();
            EventManager.SwapPieces(Piece.ParentTile, _tile);

            Complete();
        }
    }

    public override void Complete()
    {
        EventManager.OnKingSwap -= Swap;
        EventManager.OnAbilityCancel -= Complete;

        // Swapped or cancelled, the targets are cleared.
        foreach (GridTile targ in Targets)
        {
            targ.SetKingSwap(false);
        }

        EventManager.HazardClear(HazardOverlayController.HazardPosition.top);

        GameManager.LockInteraction = false;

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
