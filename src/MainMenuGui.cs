/*
 * Runs the main menu: restores music and sound volumes from PlayerPrefs, opens level selection at
 * once when the player came back through the next button, and loads the gameplay scene after a
 * level is picked. LevelNo is static, so GameManager in the gameplay scene reads the chosen level
 * from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuGui : MonoBehaviour
{
    /// <summary>
    /// Static fields keep their values across scene loads.
    /// </summary>
    public static int LevelNo, StageNo,PlayerNo,GunNum;
    public GameObject Quit,LevelSelectionPanl,MusicOn,MusicOff,SoundOn,SoundOff;
    public string RateUS, MoreGames;
    AudioSource[] audioSources;
    AudioSource MusicAudioSource, SoundAudioSource;
    public AudioClip ButtonClickClip,OtherSoundClip ;
    public static int TotalEnemies;
    AsyncOperation asyncOperation;
    public Image LoadingImage;
    public GameObject[] Guns;
    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        audioSources = GetComponents<AudioSource>();
        // Needs at least two AudioSources on this object: the first plays music, the second
        // sounds.
        MusicAudioSource = audioSources[0];
        SoundAudioSource = audioSources[1];
        // Lets these sources keep their own volume whatever AudioListener.volume is.
        MusicAudioSource.ignoreListenerVolume = true;
        SoundAudioSource.ignoreListenerVolume = true;
        Debug.Log(PlayerPrefs.GetFloat("Music"));
        // Stored volumes are 0 or 1 from the on and off buttons; above zero shows the Off button,
        // at zero the On button.
        if (PlayerPrefs.GetFloat("Music")>0)
        {
            MusicAudioSource.volume = PlayerPrefs.GetFloat("Music");
            MusicOn.SetActive(false);
            MusicOff.SetActive(true);
        }
        else
        {
            MusicAudioSource.volume = PlayerPrefs.GetFloat("Music");
            MusicOn.SetActive(true);
            MusicOff.SetActive(false);
        }

        if (PlayerPrefs.GetFloat("Sound") > 0)
        {
            SoundAudioSource.volume = PlayerPrefs.GetFloat("Sound");
            SoundOn.SetActive(false);
            SoundOff.SetActive(true);
        }
        else
        {
            SoundAudioSource.volume = PlayerPrefs.GetFloat("Sound");
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
        }

        // GameManager sets this when its next button is pressed and resets it in its own Start.
        if (GameManager.NextBuutonClicked)
        {
            LevelSelectionPanl.SetActive(true);
            AdsManager.Instance.Level_Selection_Admob_Unity_CB();
        }

        AdsManager.Instance.HideBanner();

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit.SetActive(true);
        }
    }

    public void StartMissionButtonFnc()
    {
        StartCoroutine(Levelload());
    }
    /// <summary>
    /// Saves the choice under Level# as well as in the static LevelNo before loading.
    /// </summary>
    public void LevelNoButton(int LevelNum)
    {
        LevelNo = LevelNum;
        PlayerPrefs.SetInt("Level#", LevelNo);
        StartMissionButtonFnc();
    }

    /// <summary>
    /// Waits one second, then loads build index 2 while filling LoadingImage with the load progress
    /// each frame.
    /// </summary>
    IEnumerator Levelload()
    {
        yield return new WaitForSeconds(1);
        asyncOperation = Application.LoadLevelAsync(2);
        while (!asyncOperation.isDone)
        {
            LoadingImage.fillAmount = asyncOperation.progress;
            yield return null;
        }
    }

    public void QuitYesButtonFnc()
    {
        Application.Quit();
    }

    public void RateUsFnc()
    {
        Application.OpenURL(RateUS);
    }
    public void MoreGamesButtonFnc()
    {
        Application.OpenURL(MoreGames);
    }

    public void PriacyButtonFnc()
    {
        Application.OpenURL("https://privacy-policy.example");
    }

    public void ButtonClickSound()
    {
        SoundAudioSource.PlayOneShot(ButtonClickClip);
        // Every button click sound also triggers the ads manager's exit call.
        AdsManager.Instance.Level_Exit_CB_Unity_Admob();
    }
    public void OtherButtonClickSound()
    {
        SoundAudioSource.PlayOneShot(OtherSoundClip);

    }
    /// <summary>
    /// These methods store and apply the volume but do not switch the On and Off objects.
    /// </summary>
    public void SoundOnButtonFnc()
    {
        PlayerPrefs.SetFloat("Sound", 1);
        SoundAudioSource.volume = PlayerPrefs.GetFloat("Sound");
    }
    public void SoundOffButtonFnc()
    {
        PlayerPrefs.SetFloat("Sound", 0);
        SoundAudioSource.volume = PlayerPrefs.GetFloat("Sound");
    }
    public void MusicOnButtonFnc()
    {
        PlayerPrefs.SetFloat("Music", 1);
        MusicAudioSource.volume = PlayerPrefs.GetFloat("Music");
    }
    public void MusicOffButtonFnc()
    {
        PlayerPrefs.SetFloat("Music", 0);
        MusicAudioSource.volume = PlayerPrefs.GetFloat("Music");
    }

    public void AddShow()
    {
        AdsManager.Instance.Level_Selection_Admob_Unity_CB();
    }

    public void heyzapunity()
    {
        AdsManager.Instance.Level_Exit_CB_Unity_Admob();
    }
}
