/*
 * Stores an attacker, a defender and a bounce flag, and on Execute subscribes an empty handler to
 * game updates. IsFinished stays false until Complete runs, which also removes that subscription.
 */
using UnityEngine;

/// <summary> 
/// For two pieces fighting each other!
/// </summary>
public class CmdPieceAttack : Command
{
    GridObject Attacker;
    GridObject Defender;
    private bool Bounce;

    public CmdPieceAttack(GridObject _attacker, GridObject _defender, bool _bounce)
    {
        Attacker = _attacker;
        Defender = _defender;
        Bounce = _bounce;
    }

    public override void Execute()
    {
        EventManager.OnGameUpdate += GameUpdate;
    }

    private void GameUpdate()
    {
    }

    public override void Complete()
    {
        EventManager.OnGameUpdate -= GameUpdate;
        ActionComplete = true;
    }

    public override bool IsFinished
    {
        get {return ActionComplete;}
    }
}
