using System;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start (examples/Play) as a fresh process would: empty prefs, statics as at launch,
/// scene 0 loaded; commands are typed as a user types them and their output is returned.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new();
    readonly string prefs = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid()}.txt");

    protected GameTest()
    {
        Console.SetOut(output);
        GameManager.NextBuutonClicked = false;
        Game.Start(prefs);
    }

    protected string Run(params string[] commands)
    {
        var start = output.GetStringBuilder().Length;
        foreach (var command in commands) Game.Command(command);
        return output.ToString()[start..];
    }

    /// <summary>Waits out the loading screen: the menu (scene 1) is up.</summary>
    protected string ToMenu() => Run("wait 15.1");

    /// <summary>Starts level N from the menu; scene 2 has run its first frame.</summary>
    protected string ToLevel(int level) => ToMenu() + Run($"click LevelNoButton {level}", "wait 1.04");

    /// <summary>Starts the start again on the same prefs file, as a restart of the program does.</summary>
    protected void Restart() => Game.Start(prefs);

    protected static GameObject Find(string name) => System.Linq.Enumerable.First(Engine.Objects, o => o.name == name);
    protected static bool Shown(string name) => Find(name).activeInHierarchy;

    public void Dispose() => File.Delete(prefs);
}
