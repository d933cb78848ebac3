/*
 * Runs the bishop's mass-heal ability as a queued command. Execute locks interaction, gathers the
 * tiles around each of the bishop's four orthogonal neighbours, marks them, and picks the
 * same-colour pieces standing on them. It then prompts with an activate option. Approval spends 3
 * material and heals each picked piece by 5 before finishing, while cancellation finishes at once.
 * Complete clears the marks, drops both handlers and unlocks interaction, and the queue moves on
 * once IsFinished turns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmdBishopMassHeal : Command
{
    GridObject Piece;
    /// <summary>
    /// Four neighbour lists are appended here with no removal of repeats; Targets is the list kept
    /// free of them.
    /// </summary>
    List<GridTile> Tiles = new List<GridTile>();
    List<GridObject> Targets = new List<GridObject>();

    public CmdBishopMassHeal(GridObject _obj)
    {
        if (_obj != null)
        {
            Piece = _obj;
        }
        else
        {
            // With no piece, the command finishes at once, so the queue never runs Execute.
            Complete();
        }
    }

    public override void Execute()
    {
        GameManager.LockInteraction = true;

        // An absent neighbour is skipped. Entries inside a neighbour's own list can still be null,
        // so the loop below checks each one.
        if (Piece.ParentTile.Neighbors.N)
            Tiles.AddRange(Piece.ParentTile.Neighbors.N.Neighbors.ReturnNeighbors());
        if (Piece.ParentTile.Neighbors.E)
            Tiles.AddRange(Piece.ParentTile.Neighbors.E.Neighbors.ReturnNeighbors());
        if (Piece.ParentTile.Neighbors.S)
            Tiles.AddRange(Piece.ParentTile.Neighbors.S.Neighbors.ReturnNeighbors());
        if (Piece.ParentTile.Neighbors.W)
            Tiles.AddRange(Piece.ParentTile.Neighbors.W.Neighbors.ReturnNeighbors());

        foreach(GridTile tile in Tiles)
        {
            if (tile == null)
                continue;

            tile.SetBishopHeal(true);

            // Only pieces whose IsBlack matches the bishop's are kept, and Contains stops a piece
            // reached twice from being healed twice.
            if (tile.ChildObj && tile.ChildObj.IsBlack == Piece.IsBlack && !Targets.Contains(tile.ChildObj))
                Targets.Add(tile.ChildObj);
        }

        //Events.
        EventManager.PromptAbility(Piece, true);
        EventManager.OnAbilityApprove += MassHeal;
        EventManager.OnAbilityCancel += Complete;
    }

    void MassHeal()
    {
        // ChangeMaterial(-3) both pays and reports whether the payment went through; on false
        // nothing is healed.
        if (GameManager.ChangeMaterial(-3))
        {
            foreach (GridObject targ in Targets)
            {
                // A negative amount makes TakeDamage heal, here by 5 points per target.
                targ.TakeDamage(-5);
            }
        }
        else
        {
            Debug.LogWarning("Somehow didn't have sufficient currency to activate ability.");
        }

        Complete();
    }

    public override void Complete()
    {
        foreach (GridTile tile in Tiles)
        {
            if (tile == null)
                continue;

            tile.SetBishopHeal(false);
        }

        EventManager.OnAbilityApprove -= MassHeal;
        EventManager.OnAbilityCancel -= Complete;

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
