/*
 * Finishes after a set time. WaitTime counts down by frame time on each game update, and the
 * command completes once it reaches zero or less.
 */
using UnityEngine;

public class CmdWait : Command
{
    float WaitTime;
    
    public CmdWait(float _time)
    {
        WaitTime = _time;
    }

    public override void Execute()
    {
        EventManager.OnGameUpdate += Timer;
    }

    private void Timer()
    {
        WaitTime -= Time.deltaTime;

        // A zero or negative time still completes on the first update, not during Execute.
        if(WaitTime <= 0f)
            Complete();
    }

    public override void Complete()
    {
        EventManager.OnGameUpdate -= Timer;
        ActionComplete = true;
    }

    public override bool IsFinished
    {
        get {return ActionComplete;}
    }
}
