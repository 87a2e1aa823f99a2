using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game through the example's scene and host, with its saved data in a folder of
/// its own. The console output is kept, so a test can look for logged exceptions.
/// </summary>
public sealed class Launch : IDisposable
{
    public readonly string dataPath;
    public readonly Scene scene;
    public readonly Host host;
    public readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Launch(string dataPath = null, int seed = 1)
    {
        Engine.Reset();
        // A new install comes with an account that has bought nothing.
        if (dataPath == null)
        {
            Billing.BillingStore.Clear();
        }
        this.dataPath = dataPath ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", this.dataPath);
        Console.SetOut(output);
        UnityEngine.Random.InitState(seed);
        scene = Scene.Build();
        host = new Host(scene, output);
        Engine.Step(Host.FrameTime);
    }

    public GameScript game
    {
        get { return scene.game; }
    }

    public void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Execute(command);
        }
    }

    public bool Active(string name)
    {
        return scene.Find(name).activeInHierarchy;
    }

    public string Text(string name)
    {
        return scene.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// Taps to play with the score set, runs unsteered until the miss, then through the 0.2 s to GameOver.
    /// </summary>
    public void PlayToMiss(int score = 0)
    {
        Run("tap");
        game.score = score;
        for (int i = 0; i < 300 && !game.gameOver; i++)
        {
            Run("wait 0.02");
        }
        Run("wait 0.3");
    }

    /// <summary>
    /// Ends this launch (saving its data) and starts the next one on the same data.
    /// </summary>
    public Launch Relaunch(int seed = 1)
    {
        Dispose();
        return new Launch(dataPath, seed);
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
