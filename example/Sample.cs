// The example program's sample scenes (--scene Basics, --scene Sequences): the script on an object and a new object
// for each of its Transform fields, run by the same player loop. Commands: wait S, show, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class Sample : IScene
{
    readonly List<GameObject> objects = new List<GameObject>();
    public bool Ended { get; private set; }

    public Sample(string scene)
    {
        EngineLoop.LoadScene();
        var script = new GameObject(scene, typeof(GameSystem).Assembly.GetType(scene)).GetComponent<MonoBehaviour>();
        objects.Add(script.gameObject);
        foreach (var field in script.GetType().GetFields().Where(f => f.FieldType == typeof(Transform)))
        {
            objects.Add(new GameObject(field.Name));
            field.SetValue(script, objects.Last().transform);
        }
        EngineLoop.StartScene();
        EngineLoop.Frame();
    }

    /// <summary>show prints each object's position, rotation (euler angles) and scale.</summary>
    public void Execute(string command, TextWriter output)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "show")
            foreach (var t in objects.Select(o => o.transform))
                output.WriteLine($"{t.name}: position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}");
        else if (words[0] == "wait") EngineLoop.Run(float.Parse(words[1]));
        else if (words[0] == "quit") { Application.Quit(); EngineLoop.Quit(); Ended = true; }
        else output.WriteLine("unknown command: " + command);
    }
}
