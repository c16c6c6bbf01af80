// Test helpers: a data folder holding a save and prefs written as the game writes them, and the example
// program (example/) run in a process of its own on that folder with typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;

// The game and the engine stand-in keep static state for the whole process: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>
    /// A new data folder. With a stage, it holds a save of that stage (closed now less the seconds
    /// away) and the given prefs, the tutorial finished unless the prefs say otherwise.
    /// </summary>
    public static string Data(Action<StageSave> stage = null, int awaySeconds = 0, int doubleMoney = 0, string prefs = "\"IsFinishTutorial\":1")
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (stage == null) return dir;
        var save = new StageSave();
        stage(save);
        var data = new PlayerSaveData { CloseTime = DateTime.Now.AddSeconds(-awaySeconds).ToString(), DoubleMoneyTime = doubleMoney };
        data.StageSave.Add(save);
        File.WriteAllText(Path.Combine(dir, "PlayerSave.dat"), JsonUtility.ToJson(data));
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{" + prefs + "}");
        return dir;
    }

    /// <summary>Grounds in order: "" empty, "b3" a building of level 3, "c1" / "g1" / "G1" a common / gift / big gift box of level 1.</summary>
    public static List<PlaneState> Grounds(params string[] grounds) => grounds.Select(g => g == "" ? new PlaneState() : new PlaneState
    {
        ObjectType = g[0] == 'b' ? 2 : 1,
        BoxType = g[0] == 'g' ? 1 : g[0] == 'G' ? 2 : 0,
        Level = int.Parse(g.Substring(1)) - 1,
    }).ToList();

    /// <summary>Runs the example program on the folder with the commands (";" between them) and returns what it printed.</summary>
    public static string Run(string data, string commands, string options = "--screen 1080x1920")
    {
        var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Example.dll")}\" --data \"{data}\" {options}")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
        };
        using var process = Process.Start(start);
        process.StandardInput.Write(commands.Replace(";", "\n") + "\n");
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Xunit.Assert.DoesNotContain("Exception", output);
        return output;
    }

    /// <summary>The last line the output starts with the prefix, as the last show printed it.</summary>
    public static string Last(string output, string prefix) => output.Split('\n').Last(l => l.StartsWith(prefix)).TrimEnd();
}
