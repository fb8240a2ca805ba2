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

    /// <summary>Starts the start again on the same prefs file, as a restart of the program does.</summary>
    protected void Restart() => Game.Start(prefs);

    protected static GameObject Find(string name) => System.Linq.Enumerable.First(Engine.Objects, o => o.name == name);

    public void Dispose() => File.Delete(prefs);
}
