/*
 * Runs the queen's burst ability. Execute collects the tiles MoveCalculator finds along the
 * queen's directions, targets each black piece on them with an arrow, and prompts with an activate
 * option. Approval spends 5 material and queues a damage command and a beam command for each
 * target to run next. Either way, Complete removes the arrows, unsubscribes and unlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmdQueenBurst : Command
{
    GridObject Piece;
    /// <summary>
    /// Left null until Execute; Complete never reads it, so the constructor's Complete call works.
    /// </summary>
    List<GridTile> Tiles;
    List<GridObject> Targets = new List<GridObject>();

    public CmdQueenBurst(GridObject _obj)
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

        Tiles = MoveCalculator.GetTilesInLine(Piece, MoveCalculator.QueenDirections, true);

        foreach(GridTile tile in Tiles)
        {
            if(tile.ChildObj && tile.ChildObj.IsBlack)
            {
                List<GridTile> arrowpath = new List<GridTile>() { Piece.ParentTile, tile };
                EventManager.CreateArrow(arrowpath);
                Targets.Add(tile.ChildObj);
            }
        }

        //Events.
        EventManager.PromptAbility(Piece, true);
        EventManager.OnAbilityApprove += BurstAttack;
        EventManager.OnAbilityCancel += Complete;
    }

    void BurstAttack()
    {
        if (GameManager.ChangeMaterial(-5))
        {
            List<Command> cmds = new List<Command>();
            foreach (GridObject targ in Targets)
            {
                cmds.Add(new CmdDamagePiece(targ, 3));
                // ParentTile is read now, while the list is built, not when the beam runs.
                cmds.Add(new CmdBeamAttack(Piece.ParentTile, targ.ParentTile, Color.black, .25f));
            }

            // Inserted as one block at the front, so the order is kept. With two targets A and B
            // the queue runs damage A, beam A, damage B, beam B, then whatever was queued before.
            CommandManager.AddActionFront(cmds);
        }
        else
        {
            Debug.LogWarning("Somehow didn't have sufficient currency to activate ability.");
        }

        Complete();
    }

    public override void Complete()
    {
        EventManager.OnAbilityApprove -= BurstAttack;
        EventManager.OnAbilityCancel -= Complete;

        EventManager.ClearArrows();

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
