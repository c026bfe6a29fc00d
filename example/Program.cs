// The start: builds the game's scene on the engine stand-in and plays it from commands typed one a
// line (see README.md). At the end of the input the game quits, which saves. "skip" starts in a run.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main (string[] args)
    {
        var scene = Scene.Build (args.Contains ("skip"));
        Engine.Load (scene.root, "savedata.json");
        Console.Write (scene.Output (false));
        for (string line; (line = Console.ReadLine ()) != null;)
        {
            Console.Write (scene.Do (line));
        }
        Engine.Quit ();
        Console.Write (scene.Output (false));
    }
}
