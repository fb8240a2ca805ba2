using System;
using System.IO;
using System.Linq;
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

    /// <summary>Starts level N and presses the goal panel's OK; the enemies have reached the hero.</summary>
    protected string Fight(int level) => ToLevel(level) + Run("click OkButonfnc", "wait 2.5");

    /// <summary>Three kicks, each after the last one's clip: enemies of health 3 in reach die.</summary>
    protected string ThreeKicks() => Run("key L", "wait 0.7", "key L", "wait 0.7", "key L", "wait 0.1");

    protected static PlayerMovement Hero => Find("Player").GetComponent<PlayerMovement>();
    protected static GameManager Manager => Find("GameManager").GetComponent<GameManager>();
    protected static EnemyAI[] Enemies => Engine.Objects.Where(o => o.tag == "Enemy" && o.activeInHierarchy).Select(o => o.GetComponent<EnemyAI>()).ToArray();

    /// <summary>Starts the start again on the same prefs file, as a restart of the program does.</summary>
    protected void Restart() => Game.Start(prefs);

    protected static GameObject Find(string name) => Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).First();
    protected static bool Shown(string name) => Find(name).activeInHierarchy;

    public void Dispose() => File.Delete(prefs);
}
