/*
 * Checks the main menu as a first launch meets it and as later visits change it: defaults saved to
 * prefs, level locks, the sound and music switches, button sounds and ads, quitting, links, and
 * the level buttons that load the game. A Restart reuses the same prefs file, which is how saved
 * unlocks are shown to survive.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the lock image's own active flag, so a lock counts even while its level panel is
    /// hidden.
    /// </summary>
    static bool Locked(int level) => Find("Level" + level).transform.Find("LockImage").gameObject.activeSelf;
    static AudioSource[] Sources => Find("MainMenu").GetComponents<AudioSource>();

    [Fact]
    public void FirstLaunchSavesDefaultsBeforeTheMenuReadsThem()
    {
        var shown = ToMenu();
        Assert.Contains("scene 1\n1\n", shown.Replace("\r", ""));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));
        // The flag is stored as the string false and read through All, because GetInt and GetFloat
        // give their defaults for a string value.
        Assert.Equal("false", PlayerPrefs.All["GameLevelComplete"]);
        Assert.Equal(0, PlayerPrefs.GetInt("MainButtonsTaturial"));
        Assert.Equal(new[] { 1f, 1f }, Sources.Select(s => s.volume));
        Assert.Equal(new[] { 1 }, Enumerable.Range(1, 15).Where(l => !Locked(l)));
    }

    [Fact]
    public void UnlockedLevelsShowOnTheNextVisitAndAfterARestart()
    {
        ToMenu();
        PlayerPrefs.SetInt("LevelNo", 3);
        // Changing LevelNo while the menu is up does not unlock level 2 until the prefs are read
        // again after Restart.
        Assert.True(Locked(2));
        Restart();
        ToMenu();
        Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(1, 15).Where(l => !Locked(l)));
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));
    }

    [Fact]
    public void MusicAndSoundButtonsSaveAndApplyAtOnce()
    {
        var shown = ToMenu();
        Assert.Contains("ads HideBanner", shown);
        Assert.True(Shown("MusicOff") && !Shown("MusicOn") && Shown("SoundOff") && !Shown("SoundOn"));
        Assert.Contains("sound OtherSoundClip", Run("click SoundOffButtonFnc", "click MusicOffButtonFnc", "click SoundOnButtonFnc", "click OtherButtonClickSound"));
        Assert.Equal(new[] { 0f, 1f }, Sources.Select(s => s.volume));
        // With sound off, the click must print nothing at all.
        Assert.Equal("", Run("click SoundOffButtonFnc", "click OtherButtonClickSound"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Sound"));
        Run("click LevelNoButton 1", "wait 1.1", "click MainMenuButtonFnc", "wait 1.1");
        Assert.True(Shown("MusicOn") && !Shown("MusicOff") && Shown("SoundOn") && !Shown("SoundOff"));
    }

    [Fact]
    public void ButtonsPlayTheirSoundsAndCallTheirAds()
    {
        ToMenu();
        Assert.Equal("sound ButtonClickClip\nads Level_Exit_CB_Unity_Admob\nsound OtherSoundClip\nads Level_Selection_Admob_Unity_CB\nads Level_Exit_CB_Unity_Admob\n",
            Run("click ButtonClickSound", "click OtherButtonClickSound", "click AddShow", "click heyzapunity").Replace("\r", ""));
    }

    [Fact]
    public void EscapeAsksToQuitAndYesQuits()
    {
        ToMenu();
        Assert.False(Shown("Quit"));
        Run("key Escape");
        Assert.True(Shown("Quit"));
        Assert.Contains("quit", Run("click QuitYesButtonFnc"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        ToMenu();
        var shown = Run("click RateUsFnc", "click MoreGamesButtonFnc", "click PriacyButtonFnc");
        // RemoveEmptyEntries drops the empty piece after the final newline, leaving exactly the
        // three url lines in order.
        Assert.Equal(new[] { MenuGui.RateUS, MenuGui.MoreGames, "https://privacy-policy.example" }.Select(u => "url " + u), shown.Replace("\r", "").Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
    }

    static MainMenuGui MenuGui => Find("MainMenu").GetComponent<MainMenuGui>();

    [Fact]
    public void ALevelButtonLoadsTheGameAfterASecondWithThatLevel()
    {
        ToMenu();
        Run("click LevelNoButton 4", "wait 0.98");
        Assert.Equal(0f, Find("LoadingImage").GetComponent<Image>().fillAmount);
        Run("wait 0.02");
        // Nothing is filled for 0.98 s; one more 0.02 s gives 0.9, the progress the engine's
        // LoadLevelAsync reports at once, and scene 2 follows one frame later, as RequestLoad
        // schedules a load that has an operation.
        Assert.Equal(0.9f, Find("LoadingImage").GetComponent<Image>().fillAmount);
        Assert.Equal(4, PlayerPrefs.GetInt("Level#"));
        Assert.Contains("scene 2", Run("wait 0.02"));
        Assert.Equal(4, MainMenuGui.LevelNo);
        Run("wait 0.02");
        Assert.True(Shown("L4") && !Shown("L3"));
        Assert.Equal(Find("P4Point").transform.position.x, Find("Player").transform.position.x);
    }

    [Fact]
    public void BackFromTheGameNextOpensLevelSelectionAndMainMenuDoesNot()
    {
        ToLevel(1);
        var shown = Run("click MainMenuButtonFnc", "wait 1.1");
        Assert.Contains("scene 1", shown);
        // Leaving by the main menu button must open neither level selection nor its ad, while Next
        // after a level does both.
        Assert.DoesNotContain("Level_Selection", shown);
        Assert.False(Shown("LevelSelectionPanl"));
        Run("click LevelNoButton 1", "wait 1.1");
        shown = Run("click NextButtonFnc", "wait 1.1");
        Assert.Contains("ads Level_Selection_Admob_Unity_CB", shown);
        Assert.True(Shown("LevelSelectionPanl"));
    }
}
