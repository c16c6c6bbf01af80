// The start: stands where the engine would. Options: --data DIR (save file and prefs), --screen WxH.
// It builds the game's scene, then reads commands from standard input, one a line (see Game.Execute).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
            if (args[i] == "--screen")
            {
                var size = args[i + 1].Split('x');
                Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
            }
        }
        var game = new Game();
        string line;
        while (!game.Ended && (line = Console.ReadLine()) != null) game.Execute(line, Console.Out);
    }
}
