// The example program: stands where the engine would. Options: --data DIR (save file and prefs), --screen WxH,
// --scene Basics or Sequences (a sample scene; else the game's). It builds the scene, then reads commands
// from standard input, one a line (see Game.Execute and Sample.Execute).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string scene = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
            if (args[i] == "--scene") scene = args[i + 1];
            if (args[i] == "--screen")
            {
                var size = args[i + 1].Split('x');
                Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
            }
        }
        IScene game = scene == null ? new Game() : new Sample(scene);
        string line;
        while (!game.Ended && (line = Console.ReadLine()) != null) game.Execute(line, Console.Out);
    }
}

/// <summary>A scene the example program runs: the game's, or a sample's.</summary>
public interface IScene
{
    bool Ended { get; }
    void Execute(string command, TextWriter output);
}
