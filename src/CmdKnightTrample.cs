/*
 * Runs the knight's trample ability. Execute asks MoveCalculator for valid attack tiles, draws an
 * arrow path and a mark for each, and waits for OnKnightTrampleAttack or a cancel. A picked tile
 * clears the marks and puts a move of the knight to that tile at the front of the queue. With no
 * targets the ability cancels at once. LastMove decides whether Complete also broadcasts a cancel
 * and unlocks interaction.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmdKnightTrample : Command
{
    GridObject Piece;
    bool LastMove;
    List<GridTile> Targets = new List<GridTile>();

    public CmdKnightTrample(GridObject _obj, bool _last)
    {
        if (_obj != null)
        {
            Piece = _obj;
        }
        else
        {
            AbilityCancel();
        }

        // LastMove is set after the null branch, so a Complete run from the constructor still sees
        // false and broadcasts nothing.
        LastMove = _last;
    }

    public override void Execute()
    {
        GameManager.LockInteraction = true;

        //Figure out targeting.
        Targets = MoveCalculator.GetValidAttacks(Piece);

        if(Targets.Count == 0)
        {
            // This broadcast goes out before this command subscribes, so its own AbilityCancel
            // runs only once, from the next line.
            EventManager.AbilityCancel();
            AbilityCancel();
            return;
        }

        foreach(GridTile targ in Targets)
        {
            EventManager.CreateArrow(MoveCalculator.GetKnightArrowNodes(Piece.ParentTile, targ));
            targ.SetKnightTrample(true);
        }

        //Events.
        EventManager.PromptAbility(Piece, false);
        EventManager.OnKnightTrampleAttack += TrampleAttack;
        EventManager.OnAbilityCancel += AbilityCancel;

    }

    void TrampleAttack(GridTile _tile)
    {
        foreach (GridTile targ in Targets)
        {
            targ.SetKnightTrample(false);
        }

        EventManager.ClearArrows();
        EventManager.HazardClear(HazardOverlayController.HazardPosition.top);

        // The lock is not released on this path unless LastMove is set. The move goes to the
        // front, so it runs right after this command finishes.
        CommandManager.AddActionFront(new CmdMovePiece(Piece, _tile));

        Complete();
    }

    void AbilityCancel()
    {
        foreach (GridTile targ in Targets)
        {
            targ.SetKnightTrample(false);
        }

        EventManager.ClearArrows();
        GameManager.LockInteraction = false;
        Complete();
    }

    public override void Complete()
    {
        EventManager.OnKnightTrampleAttack -= TrampleAttack;
        EventManager.OnAbilityCancel -= AbilityCancel;

        // Unsubscribing first keeps this broadcast from re-entering this command's own
        // AbilityCancel.
        if (LastMove)
        {
            EventManager.AbilityCancel();
            GameManager.LockInteraction = false;
        }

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
