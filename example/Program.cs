using System;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in and plays it from commands on standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(host.Run(line));
        }
    }
}
