/*
 * Checks how a level holds and hands over control: the goal panel that keeps a level paused until
 * OK, the first-run tutorial of level one, the countdown, pause, resume and restart, button sounds
 * with their ad calls, and the gizmos drawn for a level. Time moves only through the typed waits,
 * so every check hinges on how long each wait lets the game run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameTest
{
    static string Hint => Find("TaturialText").GetComponent<Text>().text;

    [Fact]
    public void TheLevelWaitsPausedForTheGoalPanelsOk()
    {
        var shown = ToLevel(2);
        Assert.Contains("ads ShowSmartBannerAtBottom", shown);
        Assert.DoesNotContain("ads ShowInterstitial", shown);
        Assert.False(Shown("TutarialPanel"));
        // The banner is requested during loading, but the interstitial and the goal panel appear
        // only after one more 0.02 s wait.
        Assert.Contains("ads ShowInterstitial", Run("wait 0.02"));
        Assert.True(Shown("TutarialPanel"));
        var enemy = Enemies[0].transform.position;
        Run("wait 2");
        Assert.Equal(0, Time.timeScale);
        // With timeScale 0 the engine skips FixedUpdate and physics and gives a zero deltaTime, so
        // the enemy must not have moved.
        Assert.Equal(enemy, Enemies[0].transform.position);
        Run("click OkButonfnc", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find("Music").GetComponent<AudioSource>().enabled);
        Assert.NotEqual(enemy, Enemies[0].transform.position);
    }

    [Fact]
    public void TheFirstRunOfLevelOneTeachesTheButtonsOnceWhilePaused()
    {
        ToLevel(1);
        Assert.DoesNotContain(new[] { "Kick", "Jump", "Punch", "JoyStick", "Run" }, name => Shown(name));
        Run("wait 0.7");
        Assert.StartsWith("This is map", Hint);
        Assert.True(Shown("TaturialPanel") && Shown("HudMap") && Shown("LeftUpperArrow"));
        Run("wait 2.5");
        Assert.True(Shown("JoyStick") && Shown("LeftBottomArrow") && !Shown("LeftUpperArrow"));
        Run("wait 5");
        Assert.True(Shown("Run") && Shown("RightUpperArrow"));
        Run("wait 5");
        Assert.True(Shown("Punch") && Shown("RightBottomArrow"));
        Run("wait 5");
        Assert.True(Shown("Kick") && !Shown("Punch"));
        Run("wait 5");
        Assert.True(Shown("Jump") && !Shown("Kick"));
        // The tutorial flag is saved only at its last step, so the later revisit from the menu
        // shows Kick and Punch without the tutorial panel.
        Assert.Equal(0, PlayerPrefs.GetInt("MainButtonsTaturial"));
        Run("wait 4");
        Assert.Equal("Let's Demolish the Enemies !!", Hint);
        Assert.True(Shown("OkButton") && Shown("Kick") && Shown("Punch"));
        Assert.Equal(1, PlayerPrefs.GetInt("MainButtonsTaturial"));
        Assert.Equal(0, Time.timeScale);
        Run("click MainMenuButtonFnc", "wait 1.1", "click LevelNoButton 1", "wait 1.1");
        Assert.True(Shown("Kick") && Shown("Punch") && !Shown("TaturialPanel"));
    }

    [Fact]
    public void TheTimerCountsDownInMinutesAndSecondsAfterOk()
    {
        ToLevel(1);
        // The engine prints changed texts every 50th frame, so the countdown's new value reaches
        // the output during the two seconds.
        Assert.Contains("text TimeText: 4:58", Run("click OkButonfnc", "wait 2"));
        Assert.Equal("4:58", Find("TimeText").GetComponent<Text>().text);
        Run("wait 60");
        // Sixty more seconds must take exactly one off the minutes.
        Assert.Equal("3:58", Find("TimeText").GetComponent<Text>().text);
    }

    [Fact]
    public void WithFreeHandsLevelsOneAndTwoShowPunchKickAndJump()
    {
        ToMenu();
        PlayerPrefs.SetInt("MainButtonsTaturial", 1);
        Run("click LevelNoButton 2", "wait 1.04");
        Assert.True(Shown("Punch") && Shown("Kick") && Shown("Jump") && !Shown("BatStrike"));
    }

    [Fact]
    public void PauseStopsTimeResumeGoesOnAndRestartLoadsTheLevelAgain()
    {
        ToLevel(2);
        Run("click OkButonfnc", "wait 1", "click PauseButtonFnc");
        Assert.True(Shown("PausePanel"));
        var timer = Manager.Timer;
        Run("wait 1");
        Assert.Equal(timer, Manager.Timer);
        Run("click ResumeButtonFnc", "wait 1");
        Assert.False(Shown("PausePanel"));
        // The third argument compares to three decimal places.
        Assert.Equal(timer - 1, Manager.Timer, 3);
        Assert.DoesNotContain("scene", Run("click RestartLevelButtonFnc", "wait 0.98"));
        // Restart must load scene 2 after more than 0.98 s but within 1.02 s.
        Assert.Contains("scene 2", Run("wait 0.04"));
        Run("wait 0.02");
        Assert.True(Shown("L2"));
        Assert.InRange(Manager.Timer, 299.9f, 300);
    }

    [Fact]
    public void ButtonsPlayTheClickAndCallTheirAds()
    {
        ToLevel(1);
        // Carriage returns are removed so the expected newlines match Console.WriteLine on any
        // platform.
        Assert.Equal("sound ButtonClickClip\nads Level_Clear_CB_Unity_Admob\nads Level_Pause_Unity_CB_Admob\nads Level_Pause_Unity_CB_Admob\n",
            Run("click ButtonClickSound", "click AddShow", "click UnityheyzapAdmobFnc", "click UntiyHeyzapAdFnc").Replace("\r", ""));
        Run("click MainMenuButtonFnc", "wait 1.1", "click LevelNoButton 2", "wait 1.1");
        Assert.Equal("ads Level_Fail_CB_Unity_Admob", Run("click UnityheyzapAdmobFnc").Trim());
    }

    [Fact]
    public void GizmosMarkTheStartPointsAndTheHerosRanges()
    {
        ToLevel(1);
        var lines = Run("gizmos").Replace("\r", "").Split('\n');
        // Fifteen yellow radius-1 spheres are expected; the wire spheres come out white, the color
        // the engine sets before each behaviour's OnDrawGizmos.
        Assert.Equal(15, lines.Count(l => l.StartsWith("gizmo sphere") && l.EndsWith($"radius 1 {Color.yellow}")));
        Assert.Contains("gizmo sphere (700.00, 0.00, 0.00) radius 1 RGBA(1.000, 0.922, 0.016, 1.000)", lines);
        Assert.Contains("gizmo wire sphere (100.00, 0.00, 1.00) radius 2.5 RGBA(1.000, 1.000, 1.000, 1.000)", lines);
        Assert.Contains("gizmo wire sphere (100.00, 0.00, 0.00) radius 3 RGBA(1.000, 1.000, 1.000, 1.000)", lines);
    }
}
