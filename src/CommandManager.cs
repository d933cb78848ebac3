/*
 * Runs commands one at a time from a static queue every frame. Once the current command reports
 * IsFinished, the next one is taken off the front and executed. Commands add follow-up work at the
 * front to run next, or at the back to run after everything already queued.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandManager : MonoBehaviour
{
    public static List<Command> CommandQueue = new List<Command>();
    Command CurrentCommand;

    public bool CommandDebug;

    // Update is called once per frame
    void Update()
    {
        ProcessCommandQueue();
        EventManager.GameUpdate();
    }

    /// <summary>
    /// At most one command starts per frame, even if the one just started finishes inside its
    /// Execute.
    /// </summary>
    void ProcessCommandQueue()
    {
        if(CurrentCommand != null)
        {
            if (!CurrentCommand.IsFinished)
            {
                return;
            }
        }

        if(CommandQueue.Count == 0)
        {
            return;
        }
        else
        {
            // The running command is removed from the queue here, so ClearQueue never reaches it.
            CurrentCommand = CommandQueue[0];
            CommandQueue.RemoveAt(0);

            if (CommandDebug)
            {
                Debug.Log("Executing " + CurrentCommand.ToString());
            }

            // A command already finished (made without its piece) isn't run.
            if (!CurrentCommand.IsFinished)
            {
                CurrentCommand.Execute();
            }
        }
    }

    /// <summary>
    /// Marks every queued command complete and empties the queue, so none of them runs.
    /// </summary>
    public static void ClearQueue()
    {
        foreach(Command cmd in CommandQueue)
        {
            cmd.Complete();
        }
        CommandQueue.Clear();
    }

    public static void AddActionFront(Command _cmd)
    {
        CommandQueue.Insert(0, _cmd);
    }

    public static void AddActionFront(List<Command> _cmds)
    {
        // The list keeps its own order at the front: inserting A, B before a queued C gives A, B,
        // C.
        CommandQueue.InsertRange(0, _cmds);
    }

    public static void AddActionBack(Command _cmd)
    {
        CommandQueue.Add(_cmd);
    }

    public static void AddActionBack(List<Command> _cmds)
    {
        CommandQueue.AddRange(_cmds);
    }
}
