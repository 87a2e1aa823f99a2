// Console entry: builds the scene, runs the first frame, then plays commands from standard input.
using System;
using UnityEngine;

namespace Example;

public static class Program
{
    public static void Main(string[] args)
    {
        Scene scene = Scene.Build();
        Host host = new Host(scene, Console.Out);
        // The first frame runs every Start.
        Engine.Step(Host.FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Execute(line))
            {
                break;
            }
        }
        // Ends the launch and saves PlayerPrefs.
        Engine.Reset();
    }
}
