/*
 * Tracks the current game state as the front of a static queue. Each state script polls Peek, and
 * a transition enqueues the next state and then dequeues the current one. Awake seeds the queue
 * with Splash.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    public enum GameStates //States
    {
        Splash,
        Menu,
        Credits,
        LevelSelect,
        LevelEditor,
        StyleSelect,
        Gameplay,
        Gameover
    }

    private void Awake()
    {
        Enqueue(GameStates.Splash); //start game
    }

    public static Queue<GameStates> StateQueue = new Queue<GameStates>();

    public static void Dequeue() //Remove state from queue
    {
        StateQueue.Dequeue();
    }

    public static void Enqueue(GameStates _state) //Add state to queue
    {
        StateQueue.Enqueue(_state);
    }
}
