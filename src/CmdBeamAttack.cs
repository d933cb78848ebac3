/*
 * Starts a beam visual between two tiles and adds a wait of the same length at the front. The wait
 * carries the shot's duration, so this command itself completes at once.
 */
using UnityEngine;

public class CmdBeamAttack : Command
{
    GridTile StartTile;
    GridTile EndTile;
    Color BeamColor;
    float ShotTime;

    public CmdBeamAttack(GridTile _start, GridTile _end, Color _color, float _time)
    {
        StartTile = _start;
        EndTile = _end;
        BeamColor = _color;
        ShotTime = _time;
    }

    public override void Execute()
    {
        BeamManager.CreateBeamAttack(StartTile, EndTile, BeamColor, ShotTime);
        CommandManager.AddActionFront(new CmdWait(ShotTime));

        Complete();
    }

    public override void Complete()
    {
        ActionComplete = true;
    }

    public override bool IsFinished
    {
        get {return ActionComplete;}
    }
}
