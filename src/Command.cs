using UnityEngine;

/// <summary> 
/// This is the parent class for all commands, is used by a command manager.
/// </summary>
public abstract class Command
{
    protected bool ActionComplete;

    abstract public void Execute();
    abstract public void Complete();
    abstract public bool IsFinished { get; }
}
