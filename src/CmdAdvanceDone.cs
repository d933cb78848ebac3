/// <summary>
/// Final step of a turn advance. It unlocks input, spawns the next wave and checks for game over,
/// and adds one collected material. It then clears the moved-this-turn flags, refreshes colliders
/// and lasers, and finishes at once.
/// </summary>
public class CmdAdvanceDone : Command
{
    private float TimeDone;
    
    public override void Execute()
    {
        GameManager.LockInteraction = false;

        EventManager.SpawnNextWave();
        EventManager.CheckGameOver();

        // The counter rises before CollectMaterial runs, so that call sees the new total.
        GameManager.MaterialCollected++;
        GameManager.CollectMaterial();

        //unlock mouse interaction, spawn a new piece if applicable, and move on :)
        EventManager.ResetHasMovedThisTurn(false);
        EventManager.RefreshColliders();
        
        EventManager.RecalculateLasers();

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
