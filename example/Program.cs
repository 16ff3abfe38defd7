/*
 * Console entry point: starts at the cut scene, runs 30 frames and prints the screen, then
 * executes typed commands until quit, the end of input or an engine quit request.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Game.Start("CutScene");
        // Run returns "ok" for the frame command, so the output starts with "ok" before the scene
        // dump.
        Console.Write(Game.Run("run 30") + "\n" + Game.Run("show"));
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(Game.Run(line));
    }
}
