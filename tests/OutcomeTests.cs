/*
 * Drives fights through the GameTest helpers and checks how a level ends: by clearing it, by
 * failing at zero health or when the timer runs out, by replaying an earlier level, or by
 * finishing the last one. Each test starts a fight with Fight and advances simulated time with Run
 * commands such as wait, key and click. It then checks the text Run returns, the panels that are
 * shown, SceneManager and GameManager statics, and PlayerPrefs. Output lines for ads, sounds and
 * links appear only in the text from the Run call that produced them, so each check must read the
 * right call's result.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OutcomeTests : GameTest
{
    /// <summary>
    /// Both rating buttons are expected to output this url line, which is compared after trimming.
    /// </summary>
    const string Store = "url https://play.google.com/store/apps/details?id=com.example.brawler";
    /// <summary>
    /// Reads the Text component of the object found by name, so panel labels can be compared with
    /// formatted amounts.
    /// </summary>
    static string Shows(string text) => Find(text).GetComponent<Text>().text;
    /// <summary>
    /// Runs ThreeKicks, then waits 0.4 seconds, and returns the combined output of both.
    /// </summary>
    string KillAll() => ThreeKicks() + Run("wait 0.4");

    [Fact]
    public void ClearingALevelShowsThePanelSavesCashOnceAndAsksForARating()
    {
        Fight(2);
        KillAll();
        // The level-clear ad line is output within 1.5 seconds of pressing U, while the panel only
        // appears about 2.5 seconds later.
        Assert.Contains("ads Level_Clear_CB_Unity_Admob", Run("key U", "wait 1.5"));
        // Cash is credited before the panel shows.
        Assert.Equal(240, SceneManager.TotalCash);
        Assert.False(Shown("LevelPassedPanel"));
        Run("wait 2.5");
        Assert.True(Shown("LevelPassedPanel") && !Shown("InGamePAnel") && Shown("RateUSPanl"));
        // The LCTotalCash label reads 440, the same total that is saved to PlayerPrefs below.
        Assert.Equal(new[] { "3", "$ 90", "$ 150", "$ 190", "$ 440" }, new[] { "LCEnemyKillTxt", "LCSwagTxt", "LCPDamageText", "LCCashText", "LCTotalCash" }.Select(Shows));
        // Letting the timer expire after the clear must not fail the level.
        Manager.Timer = 1;
        Run("wait 3");
        Assert.False(Shown("LevelFailedPanel"));
        Assert.Equal(440, PlayerPrefs.GetInt("TotalCash"));
        // Clearing level 2 raises the saved LevelNo to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(Store, Run("click RateUSLink").Trim());
        // RateUSLink opens the store without setting RateUS, and only NowButtonFnc sets it to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("RateUS"));
        Assert.Equal(Store, Run("click NowButtonFnc").Trim());
        Assert.Equal(1, PlayerPrefs.GetInt("RateUS"));
    }

    [Fact]
    public void ReplayingAnEarlierLevelNeverLowersProgress()
    {
        Fight(1);
        PlayerPrefs.SetInt("LevelNo", 5);
        KillAll();
        // Either the game has ended or the mission count has reached 100.
        Assert.True(GameManager.GameOver || GameManager.MissionCompleteCount == 100);
        // The saved progress stays at 5 and is not lowered to 1.
        Assert.Equal(5, PlayerPrefs.GetInt("LevelNo"));
    }

    [Fact]
    public void CashPastTheTargetDoesNotClearTheLevel()
    {
        Fight(1);
        // Property damage set to 1 on level 1 keeps the level uncleared, even though cash still
        // reaches 240.
        GameManager.PrpertyDemage = 1;
        KillAll();
        Run("wait 3");
        Assert.Equal(240, SceneManager.TotalCash);
        Assert.False(Shown("LevelPassedPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
    }

    [Fact]
    public void ClearingTheLastLevelCompletesTheGame()
    {
        Fight(15);
        KillAll();
        // Runs nineteen rounds of key U followed by a 3.34-second wait, which brings total cash to
        // 3030 and stores GameLevelComplete as the string true.
        for (int i = 0; i < 19; i++) Run("key U", "wait 3.34");
        Assert.Equal(3030, SceneManager.TotalCash);
        Assert.Equal("true", PlayerPrefs.All["GameLevelComplete"]);
    }

    [Fact]
    public void HitsCostTwoUpToLevelThreeOnceInOneAndAHalfSecondsAndNotWhileKicking()
    {
        Fight(1);
        // At 100 health the enemies keep hitting for the full three seconds, so two hits of 2 take
        // 4 health.
        foreach (var e in Enemies) e.Health = 100;
        var health = Hero.PlayerHealth;
        Run("wait 3");
        Assert.Equal(health - 4, Hero.PlayerHealth);
        // The health bar slider mirrors PlayerHealth.
        Assert.Equal(Hero.PlayerHealth, Find("playerHealthBarSlider").GetComponent<Slider>().value);
        health = Hero.PlayerHealth;
        // Ten kicks spaced 0.3 seconds apart cover three seconds, and the hero takes no damage
        // during them.
        for (int i = 0; i < 10; i++) Run("key L", "wait 0.3");
        Assert.Equal(health, Hero.PlayerHealth);
    }

    [Fact]
    public void AtZeroHealthTheHeroDiesOnceAndTheLevelFailsOnce()
    {
        Fight(4);
        Run("wait 30");
        // On level 4 the damage taken is a multiple of 5.
        Assert.Equal(0, (100 - Hero.PlayerHealth) % 5);
        while (Hero.PlayerHealth > 0) Run("wait 0.02");
        // 0.6 seconds after health reaches zero, the death animation is playing and the rigidbody
        // is kinematic.
        Run("wait 0.6");
        Assert.True(Hero.PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("death"));
        Assert.True(Hero.PlayeRigidbody.isKinematic);
        Run("wait 0.8");
        Assert.False(Shown("LevelFailedPanel"));
        // The fail panel is hidden 1.4 seconds after death but shown 0.2 seconds later.
        var shown = Run("wait 0.2", "wait 3");
        // Splitting on the ad line and dropping the first piece leaves one element for each
        // occurrence, so Assert.Single checks that it was output once.
        Assert.Single(shown.Split("ads Level_Fail_CB_Unity_Admob")[1..]);
        Assert.True(Shown("LevelFailedPanel"));
        // Failing sets timeScale to 0, saves 120 total cash and labels 20 as earned.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(120, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal("$ 20", Shows("LFCashText"));
    }

    [Fact]
    public void WhenTheTimerRunsOutTheLevelFails()
    {
        Fight(1);
        // With one second left, the fail panel appears between 2.4 and 2.6 seconds later.
        Manager.Timer = 1;
        Run("wait 2.4");
        Assert.False(Shown("LevelFailedPanel"));
        Run("wait 0.2");
        Assert.True(Shown("LevelFailedPanel"));
        Assert.Equal(120, PlayerPrefs.GetInt("TotalCash"));
    }
}
