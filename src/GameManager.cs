/*
 * Runs one level: it owns static counters and flags that other scripts write, plays the level-one
 * tutorial by time since load, counts down the timer and shows the failed or passed panel,
 * crediting the payout to TotalCash in PlayerPrefs. Start freezes time until OkButonfnc restores
 * it. Timeout or zero health schedule LevelFailedFnc, which raises levelfailed for Update to
 * handle on a later frame; when GameOver is true, Update fills the passed panel and schedules
 * GameOverFnc. Start resets the statics, since they keep their values across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static so EnemyAI and MoneyPick can change them without a reference.
    /// </summary>
    public static int EnemyKillCount,SimpleEnemyCount, BomberEnemyCount,TankenemyCount,RocketEnemyCount,HealthCount, TimeCount,MissionCompleteCount,HeadShotCount,PrpertyDemage;
    public static bool  GameOver,LevelPassedPanlOn, PlayerHit,PlayerRun,NextBuutonClicked,levelfailed, AdmobCheck,PickUpButtonCheck,CashText,ActionButton;
    public Slider playerHealthBarSlider;
    private GameObject Player;
    public Text TimeText,LCEnemyKillTxt, LCSwagTxt,LCPDamageText, LCCashText, LCTotalCash, LFEnemyKillTxt, LFSwagTxt, LFPDamageText, LFCashText, LFTotalCash,TaturialText,GamePlayScore;
    public float Timer,  minutes;
    public GameObject LevelPassedPanel,LevelFailedPanel,InGamePAnel,CashShow,PausePanel,TutarialPanel,PickUpBtton,TaturialPanel, OkButton,HudMap,JoyStick,Kick,Jump,Punch,Run,BatStrike,LeftUpperArrow,LeftBottomArrow,RightBottomArrow,RightUpperArrow;
    /// <summary>
    /// ScoreCountCheck credits TotalCash once per level, AddShowOnce limits the level-end ad call
    /// to one, and OneTime limits the pick-button tutorial to one showing.
    /// </summary>
    bool once, ScoreCountCheck,OneTime,AddShowOnce;
    int num;
    public Image LoadingImage;
    public int Score,killreward,headshotreward,MfKillReward,MFHeadShotReward;
    public AudioClip Hurrah,ButtonClickClip;
    AudioSource audioSource;
    public GameObject mainpanl, Map;
    public PlayerMovement PlayerScript;
    AsyncOperation asyncOperation;
    // Use this for initialization
    void Start ()
    {
        Time.timeScale = 0;
        audioSource = GetComponent<AudioSource>();
        AddShowOnce = ActionButton = OneTime= ScoreCountCheck = once = true;
        levelfailed = GameOver = PlayerHit = AdmobCheck = PickUpButtonCheck = CashText = false;
        NextBuutonClicked = LevelPassedPanlOn = false;
        EnemyKillCount = MissionCompleteCount = TimeCount = HealthCount = RocketEnemyCount = TankenemyCount = BomberEnemyCount = SimpleEnemyCount = HeadShotCount = PrpertyDemage = 0;
        headshotreward = killreward = num = 0;
        Invoke("TuturialFnc",0);
        // On level one before the tutorial flag is stored, the controls start hidden so Update can
        // reveal them one at a time.
        if (PlayerPrefs.GetInt("MainButtonsTaturial") == 0&& MainMenuGui.LevelNo==1)
        {
            Kick.SetActive(false);
            Jump.SetActive(false);
            Punch.SetActive(false);
            JoyStick.SetActive(false);
            Run.SetActive(false);
        }
        // After the tutorial, levels 1 and 2 use Punch and level 3 and up use BatStrike.
        if(MainMenuGui.LevelNo < 3 && PlayerPrefs.GetInt("MainButtonsTaturial") != 0)
        {
            Punch.SetActive(true);
        }
        else if (MainMenuGui.LevelNo >= 3 && PlayerPrefs.GetInt("MainButtonsTaturial") != 0)
        {
            BatStrike.SetActive(true);
        }
        AdsManager.Instance.ShowSmartBannerAtBottom();
    }

    public void OkButonfnc()
    {
        // Undoes the time freeze set in Start.
        Time.timeScale = 1;
    }

    void TuturialFnc()
    {
        AdsManager.Instance.ShowInterstitial();
            TutarialPanel.SetActive(true);
    }
    void HideTaturiaPanel()
    {
        TaturialPanel.SetActive(false);
    }

    void CashTFalse()
    {
        CashShow.SetActive(false);
    }


    // Update is called once per frame
    void Update ()
    {
        // MoneyPick raises CashText on a pickup; it is cleared below so each pickup shows the
        // popup for one second.
        if (CashText)
        {
            CashShow.SetActive(true);
            Invoke("CashTFalse", 1);
            // Total cash is 30 per kill plus 150 per property damage: 3 kills and 1 damage give
            // 240.
            SceneManager.TotalCash = EnemyKillCount * 30 + PrpertyDemage * 150;
            GamePlayScore.text ="$ "+ SceneManager.TotalCash.ToString();
            CashText = false;
        }


        // Steps are keyed on seconds since load and run in order in the same frame, so the latest
        // passed threshold sets the text and arrows: at 10 seconds the blocks for 0.7, 3 and 8 all
        // run and the run-button step is shown.
        if (PlayerPrefs.GetInt("MainButtonsTaturial") == 0 && MainMenuGui.LevelNo == 1)
        {
           
            if (Time.timeSinceLevelLoad > 0.7f  )
            {
                // After 23 seconds the panel is no longer forced on each frame.
                if(Time.timeSinceLevelLoad <23)
                {
                    TaturialPanel.SetActive(true);
                }
                
                TaturialText.text = "This is map where you can see the enemy loaction.";
                HudMap.SetActive(true);
                LeftUpperArrow.SetActive(true);
            }
            if (Time.timeSinceLevelLoad > 3)
            {
                TaturialText.text = "You Can Turn Left Right and Move form here.";
                JoyStick.SetActive(true);
                LeftUpperArrow.SetActive(false);
                LeftBottomArrow.SetActive(true);

            }
            if (Time.timeSinceLevelLoad > 8)
            {
                TaturialText.text = "You Can Run Fast from this Button.";
                Run.SetActive(true);
                LeftUpperArrow.SetActive(false);
                LeftBottomArrow.SetActive(false);
                RightUpperArrow.SetActive(true);

            }
            if (Time.timeSinceLevelLoad > 13)
            {
                TaturialText.text = "You Can Punch to Enemy from this button.";
                Punch.SetActive(true);
                LeftUpperArrow.SetActive(false);
                LeftBottomArrow.SetActive(false);
                RightUpperArrow.SetActive(false);
                RightBottomArrow.SetActive(true);
            }
            if (Time.timeSinceLevelLoad > 18)
            {
                TaturialText.text = "You Can Kick to Enemy from this button.";
                Kick.SetActive(true);
                Punch.SetActive(false);
                LeftUpperArrow.SetActive(false);
                LeftBottomArrow.SetActive(false);
                RightUpperArrow.SetActive(false);
                RightBottomArrow.SetActive(true);
            }
            if (Time.timeSinceLevelLoad > 23)
            {
                TaturialText.text = "You Can Jump from this button.";
                Jump.SetActive(true);
                Kick.SetActive(false);
                Punch.SetActive(false);
                LeftUpperArrow.SetActive(false);
                LeftBottomArrow.SetActive(false);
                RightUpperArrow.SetActive(false);
                RightBottomArrow.SetActive(true);
            }
            if (Time.timeSinceLevelLoad > 27)
            {
                TaturialText.text = "Let's Demolish the Enemies !!";
                Kick.SetActive(true);
                Punch.SetActive(true);
                OkButton.SetActive(true);
                LeftUpperArrow.SetActive(false);
                LeftBottomArrow.SetActive(false);
                RightUpperArrow.SetActive(false);
                RightBottomArrow.SetActive(false);
                // Storing 1 ends this tutorial, and in the same frame the ActionButton block below
                // takes over the buttons.
                PlayerPrefs.SetInt("MainButtonsTaturial", 1);
            }
        }
        // Shown once, on level two the first time the pick button is offered, hidden after two
        // seconds and stored so it does not repeat.
        if (PlayerPrefs.GetInt("PickButton") == 0 && MainMenuGui.LevelNo == 2 && PickUpButtonCheck && OneTime)
        {
            TaturialPanel.SetActive(true);
            TaturialText.text = "You Use this Pick Button to Pick object";
            RightBottomArrow.SetActive(true);
            Invoke("HideTaturiaPanel", 2f);
            PlayerPrefs.SetInt("PickButton", 1);
            OneTime = false;
        }

            // The zero-health check below reads this slider, not PlayerHealth directly.
            playerHealthBarSlider.value = PlayerScript.PlayerHealth;

        if (PickUpButtonCheck)
        {
            PickUpBtton.SetActive(true);
        }
        else
        {
            PickUpBtton.SetActive(false);
        }
        if(PlayerPrefs.GetInt("MainButtonsTaturial") != 0)
        {
            // Kick and Jump come with Punch below level 3 or with BatStrike from level 3 on.
            if (ActionButton)
            {
                if(MainMenuGui.LevelNo < 3)
                {
                    Punch.SetActive(true);
                }
                else
                { 
                    BatStrike.SetActive(true);
                }
                Kick.SetActive(true);
                Jump.SetActive(true);
            }
            else
            {
                BatStrike.SetActive(false);
                Punch.SetActive(false);
                Kick.SetActive(false);
                Jump.SetActive(false);
            }
        }
        // The once flag is shared by timeout, zero health and a cleared level, so level-failed is
        // scheduled no more than one time and never once the level is cleared.
        if (Timer > 0)
        { 
               TimerF();
        }
        else
        {
            if (once)
            {
                // If Timer starts at zero or below, the failure is scheduled on the first frame.
                Invoke("LevelFailedFnc", 1.5f);
                once = false;
            }
        }
        if(playerHealthBarSlider.value <= 0)
        {       
            if (once)
            {
                Invoke("LevelFailedFnc", 1.5f);
                once = false;
            }
        }
        

        // levelfailed is cleared at the end, so this runs for one frame and leaves time frozen.
        if (levelfailed)
        {
            
            LevelFailedPanel.SetActive(true);
            LFEnemyKillTxt.text = EnemyKillCount.ToString();
            MfKillReward = EnemyKillCount *0;
            LFSwagTxt.text ="$ "+ killreward.ToString();
            // Kills pay nothing on failure, so with MFHeadShotReward at 0 the payout is 20;
            // property damage is shown at 50 each but not added.
            Score = MfKillReward + MFHeadShotReward +20;
            LFPDamageText.text = "$ " + (PrpertyDemage * 50).ToString();
            LFCashText.text = "$ "+ Score.ToString();
            Time.timeScale = 0;

            if (ScoreCountCheck)
            {
                // Shared with the success branch, so a level adds to TotalCash only one time.
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + Score);
                LFTotalCash.text = "$ "+ PlayerPrefs.GetInt("TotalCash").ToString();
                ScoreCountCheck = false;
            }
            levelfailed = false;
        }

        // Handled in one frame: GameOver is cleared at the end, and clearing once stops a later
        // timeout or zero health from scheduling a failure.
        if (GameOver)
        {
            Invoke("GameOverFnc", 2.5f);
            LCEnemyKillTxt.text = EnemyKillCount.ToString();
            killreward = EnemyKillCount * 30;
            LCSwagTxt.text = "$ "+killreward.ToString();
            LCPDamageText.text = "$ "+(PrpertyDemage*150).ToString();
            Score = killreward + MissionCompleteCount;
            LCCashText.text ="$ "+ Score.ToString();
            if (ScoreCountCheck)
            {
                // Example: 4 kills and 2 property damage with MissionCompleteCount 0 give
                // killreward 120, Score 120 and 120 + 300 = 420 added to TotalCash.
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + Score+(PrpertyDemage*150));
                LCTotalCash.text = "$ "+ PlayerPrefs.GetInt("TotalCash").ToString();
                ScoreCountCheck = false;
            }
            if (AddShowOnce)
            {
                AdsManager.Instance.Level_Clear_CB_Unity_Admob();
                AddShowOnce = false;
            }
                once = false;
                GameOver = false;
        }
    }

    /// <summary>
    /// Runs 1.5 seconds after Update schedules it; Update then shows the failed panel on its next
    /// frame.
    /// </summary>
    void LevelFailedFnc()
    {
        if (AddShowOnce)
        {
            AdsManager.Instance.Level_Fail_CB_Unity_Admob();
            AddShowOnce = false;
        }
        levelfailed = true;
    }

    void GameOverFnc()
    {
        InGamePAnel.SetActive(false);
        LevelPassedPanel.SetActive(true);
        LevelPassedPanlOn = true;
        if (AddShowOnce)
        {
            AdsManager.Instance.Level_Clear_CB_Unity_Admob();
            AddShowOnce = false;
        }
    }

    void TimerF()
    {
       
        // Timer counts down by scaled delta time, so pausing at time scale 0 stops it. The display
        // is minutes and rounded seconds without padding: 125.6 shows as 2:6.
        Timer -= Time.deltaTime;
        minutes = Mathf.Floor(Timer / 60);
        float seconds = Mathf.RoundToInt(Timer % 60);
        if (!GameOver && !levelfailed)
        {
            TimeText.text = minutes + ":" + seconds;
        }
    }

    public void PauseButtonFnc()
    {
        PausePanel.SetActive(true);
        Time.timeScale = 0;
    }
    public void ButtonClickSound()
    {
        audioSource.PlayOneShot(ButtonClickClip);
    }
    public void MainMenuButtonFnc()
    {
        // Time scale must be 1 before the coroutine, because WaitForSeconds uses scaled time and
        // would never end while frozen.
        Time.timeScale = 1;
        StartCoroutine(Levelload());
    }
    public void NextButtonFnc()
    {
        Time.timeScale = 1;
        // NextBuutonClicked tells MainMenuGui to open level selection after the menu loads.
        NextBuutonClicked = true;
        StartCoroutine(Levelload());
    }

    /// <summary>
    /// Waits one second, then loads the scene at build index 1.
    /// </summary>
    IEnumerator Levelload()
    { 
        yield return new WaitForSeconds(1);
        asyncOperation = Application.LoadLevelAsync(1);
    }

    public void ResumeButtonFnc()
    {
        PausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void RestartLevelButtonFnc()
    {
        Time.timeScale = 1;
        StartCoroutine(LevelRestartLoad());
    }

    IEnumerator LevelRestartLoad()
    {
        yield return new WaitForSeconds(1);
        // Reloads the scene currently loaded, by its build index.
        asyncOperation = Application.LoadLevelAsync(Application.loadedLevel);
        while(!asyncOperation.isDone)
        {
            yield return null;
        }
    }

    public void AddShow()
    {
        AdsManager.Instance.Level_Clear_CB_Unity_Admob();
    }

    public void UnityheyzapAdmobFnc()
    {
        // Even level numbers get the failure ad call, odd ones the pause ad call.
        if (MainMenuGui.LevelNo % 2 == 0)
        {
            AdsManager.Instance.Level_Fail_CB_Unity_Admob();
        }
        else
        {
            AdsManager.Instance.Level_Pause_Unity_CB_Admob();
        }
    }

    public void UntiyHeyzapAdFnc()
    {
        AdsManager.Instance.Level_Pause_Unity_CB_Admob();
    }

}
