/*
 * Sets up the chosen level when the scene starts and detects when it is finished. Start uses
 * MainMenuGui.LevelNo to activate one of the L1–L15 roots and move the player to the matching
 * spawn point. It also writes the goal text, sets TotalEnemies and the timer on the GameManager of
 * the same object, and applies the stored Music and Sound volumes. Update then compares the static
 * TotalCash with a fixed target for each level. On a match it sets GameManager's game-over and
 * completion statics and unlocks the next level in PlayerPrefs. Button callbacks save the audio
 * settings and drive the rating prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneManager : MonoBehaviour {


	/// <summary>
	/// Level roots pair by index with spawn points, so L3 goes with P3Point. Start activates only
	/// the pair that matches LevelNo.
	/// </summary>
	public GameObject L1, L2,L3,L4,L5,L6,L7,L8,L9,L10,L11,L12,L13,L14,L15,MusicOn,MusicOff,SoundOn,SoundOff;
	public Transform P1Point, P2Point, P3Point, P4Point, P5Point, P6Point, P7Point, P8Point, P9Point,P10Point,P11Point,P12Point,P13Point,P14Point,P15Point;
	public GameObject player;
	public Text LevelDescriptionText;
	/// <summary>
	/// Static, so it can be reached from anywhere without a reference. Start resets TotalCash to 0
	/// on each scene load, and Update compares it with each level's target.
	/// </summary>
	public static int TotalEnemies,  TotalCash ;
	GameManager gameManager;
	bool once;
	AudioSource BGAudioSource;
public int Stagenum,Levelnum;
	public GameObject RateUSPanl;
 public static bool GameEnd;
	/// <summary>
	/// Limits the rating panel to one scheduling per scene load, even though the completion branch
	/// in Update matches on every frame.
	/// </summary>
	bool oncerate;

    private void Start(){
		GameEnd = false;
		oncerate = once = true;
		// GameManager must be on this same GameObject, because Start writes its Timer below.
		gameManager=GetComponent<GameManager>();
		BGAudioSource =GameObject.FindGameObjectWithTag("AudioSource").GetComponent<AudioSource> ();
		// The music source starts disabled and ignores listener volume, so the Sound setting never
		// scales the music. OkButonfnc enables it later.
		BGAudioSource.enabled = false;
		BGAudioSource.ignoreListenerVolume = true;
		// PlayerPrefs.GetFloat returns 0 for a missing key, so on a first run both music and sound
		// start silent.
		BGAudioSource.volume =PlayerPrefs.GetFloat("Music");
		TotalCash = 0;
		AudioListener.volume=PlayerPrefs.GetFloat("Sound");
		// Each toggle shows the opposite action: with music above 0 the MusicOff control is
		// visible, and at 0 the MusicOn control is visible. Sound works the same way below.
		if (PlayerPrefs.GetFloat ("Music") > 0) {
			MusicOn.SetActive (false);
			MusicOff.SetActive (true);
		} else {
			MusicOn.SetActive (true);
			MusicOff.SetActive (false);
		}
		if (PlayerPrefs.GetFloat ("Sound") > 0) {
			SoundOn.SetActive (false);
			SoundOff.SetActive (true);
		} else {
			SoundOn.SetActive (true);
			SoundOff.SetActive (false);
		}

        // Each branch sets up one level. The timer is 300 for levels 1–5 and 500 for levels 6–15.
        // A LevelNo outside 1–15 matches no branch, so no level root is activated and the player
        // is not moved.
        if (MainMenuGui.LevelNo ==1){

			Debug.Log("L1");
            L1.SetActive(true);
            player.transform.position = P1Point.position;
            LevelDescriptionText.text = "Kill 3 Enemies To Complete Level.\nLook for Reward After Kill, You Should Take Reward for Level Completion. ";
            TotalEnemies = 3;

			gameManager.Timer = 300;
		}
        else if (MainMenuGui.LevelNo == 2)
        {


			
			L2.SetActive(true);
            player.transform.position = P2Point.position;
            LevelDescriptionText.text = "Kill 3 Enemies & Destroy 1 Bike,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            TotalEnemies = 6;
			gameManager.Timer = 300;
		}
        else if (MainMenuGui.LevelNo == 3) {

                L3.SetActive(true);
                LevelDescriptionText.text = "Kill 4 Enemies & Destroy 2 Bikes to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
                player.transform.position = P3Point.position;

                TotalEnemies = 6;
			gameManager.Timer = 300;
        }
        else if (MainMenuGui.LevelNo ==4) {
            L4.SetActive(true);
            LevelDescriptionText.text = "Kill 5 Enemies & Destroy 1 Vehicle to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P4Point.position;
            TotalEnemies = 9;
			gameManager.Timer = 300;
		}
        else if (MainMenuGui.LevelNo == 5) {
            L5.SetActive(true);
            LevelDescriptionText.text = "Kill 5 Enemies & Destroy 2 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P5Point.position;
            TotalEnemies = 6;
			gameManager.Timer = 300;
		}
        else if (MainMenuGui.LevelNo == 6) {
            L6.SetActive(true);
            LevelDescriptionText.text = "Kill 4 Enemies & Destroy 3 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P6Point.position;
            TotalEnemies = 5;
			gameManager.Timer = 500;
		}
        else if (MainMenuGui.LevelNo == 7) {
            L7.SetActive(true);
            LevelDescriptionText.text = "Kill 4 Enemies & Destroy 3 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P7Point.position;
            TotalEnemies = 6;
			gameManager.Timer = 500;
		}
        else if (MainMenuGui.LevelNo == 8) {
            L8.SetActive(true);
            LevelDescriptionText.text = "Kill 4 Enemies & Destroy 5 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P8Point.position;
            TotalEnemies = 6;
			gameManager.Timer = 500;
		}
        // Levels 9–15 form a second if/else chain. LevelNo holds one value, so at most one branch
        // across both chains runs.
        if (MainMenuGui.LevelNo == 9) {
            L9.SetActive(true);
            LevelDescriptionText.text = "Kill 6 Enemies & Destroy 5 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P9Point.position;
            TotalEnemies = 6;
			gameManager.Timer = 500;
		}
        else if (MainMenuGui.LevelNo == 10) {
            L10.SetActive(true);
            LevelDescriptionText.text = "Kill 7 Enemies & Destroy 6 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P10Point.position;
            TotalEnemies = 7;
			gameManager.Timer = 500;
		}
        else if (MainMenuGui.LevelNo == 11) {
            L11.SetActive(true);
            LevelDescriptionText.text = "Kill 6 Enemies & Destroy 6 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P11Point.position;
            TotalEnemies = 7;
			gameManager.Timer = 500;
		}
        else if (MainMenuGui.LevelNo == 12) {
            L12.SetActive(true);
            LevelDescriptionText.text = "Kill 6 Enemies & Destroy 8 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P12Point.position;
            TotalEnemies = 7;
			gameManager.Timer = 500;
		}
        else if (MainMenuGui.LevelNo == 13) {
            L13.SetActive(true);
            LevelDescriptionText.text = "Kill 8 Enemies & Destroy 8 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P13Point.position;
            TotalEnemies = 7;
			gameManager.Timer = 500;
		}
        else if (MainMenuGui.LevelNo == 14) {
            L14.SetActive(true);
            LevelDescriptionText.text = "Destroy 19 Vehicles to Complete this Level,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P14Point.position;
            TotalEnemies = 7;
			gameManager.Timer = 500;
		}
        else if (MainMenuGui.LevelNo == 15) {
            L15.SetActive(true);
            LevelDescriptionText.text = "Destroy 19 Vehicles and Kill 6 Enemies,\nLook for Money After Kill, You Should Take Money for Level Completion.";
            player.transform.position = P15Point.position;
            TotalEnemies = 7;
			gameManager.Timer = 500;
		}
    }
	/// <summary>
	/// Stores 1 or 0 and applies it at once to AudioListener.volume. This scales every source
	/// except the music source, which ignores listener volume.
	/// </summary>
	public void SoundOnButtonFnc(){
		PlayerPrefs.SetFloat("Sound",1);
		AudioListener.volume=PlayerPrefs.GetFloat("Sound");
	}
	public void SoundOffButtonFnc(){
		PlayerPrefs.SetFloat("Sound",0);
		AudioListener.volume=PlayerPrefs.GetFloat("Sound");
	}
	/// <summary>
	/// Changes only the background source's volume. While the source is still disabled, it stays
	/// silent until OkButonfnc runs.
	/// </summary>
	public void MusicOnButtonFnc(){
		PlayerPrefs.SetFloat("Music",1);
		BGAudioSource.volume=PlayerPrefs.GetFloat("Music");
	}
	public void MusicOffButtonFnc(){
		PlayerPrefs.SetFloat("Music",0);
		BGAudioSource.volume=PlayerPrefs.GetFloat("Music");
	}
	public void ActivePanel(){

	}
	/// <summary>
	/// A level completes when TotalCash equals its target exactly, for example 90 on level 1 or
	/// 3030 on level 15. While the amount stays at the target, the completion statics are set again
	/// every frame.
	/// </summary>
	void Update () {

        if (MainMenuGui.LevelNo ==1&&TotalCash ==90) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			// Writes the next level only if stored progress is not ahead of the current one. With
			// 1 stored while playing level 1, it becomes 2. With 5 stored while replaying level 1,
			// it stays 5.
			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 2);
			}
		} else if(MainMenuGui.LevelNo == 2&&TotalCash==240) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

				// The rating prompt is only possible on levels 2, 4, 6, 8, 10, 12 and 14. It also
				// needs RateUS to still be 0 and GameManager.LevelPassedPanlOn to be true.
				// oncerate then schedules RateUSFnc once, 0.3 s later.
				if (PlayerPrefs.GetInt ("RateUS") == 0) {
					
					if (GameManager.LevelPassedPanlOn) {
					
						if (oncerate) {
							Invoke ("RateUSFnc", 0.3f);
							oncerate = false;
						}
					}
			}
			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 3);
			}
		} else if(MainMenuGui.LevelNo == 3&&TotalCash == 420) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 4);
			}
		} else if(MainMenuGui.LevelNo == 4&&TotalCash == 300) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 5);
			}

			if (PlayerPrefs.GetInt ("RateUS") == 0) {
				if (GameManager.LevelPassedPanlOn) {
					

						if (oncerate) {
							Invoke ("RateUSFnc", 0.3f);
							oncerate = false;
					}
				}
			}
		} else if(MainMenuGui.LevelNo == 5&&TotalCash == 450) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 6);
			}
		} else if(MainMenuGui.LevelNo == 6&&TotalCash == 570) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;
				if (PlayerPrefs.GetInt ("RateUS") == 0) {
					if (GameManager.LevelPassedPanlOn) {
						
						if (oncerate) {
							Invoke ("RateUSFnc", 0.3f);
							oncerate = false;
					}
				}
			}

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 7);
			}
		} else if(MainMenuGui.LevelNo == 7&&TotalCash == 570) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 8);
			}
		} else if(MainMenuGui.LevelNo == 8&&TotalCash == 870) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

				if (PlayerPrefs.GetInt ("RateUS") == 0) {
					if (GameManager.LevelPassedPanlOn) {
					
						if (oncerate) {
							Invoke ("RateUSFnc", 0.3f);
							oncerate = false;
					}
				}
			}

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 9);
			}
		} else if(MainMenuGui.LevelNo == 9&&TotalCash == 930) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 10);
			}
		} else if(MainMenuGui.LevelNo == 10&&TotalCash == 1110) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

				if (PlayerPrefs.GetInt ("RateUS") == 0) {
					if (GameManager.LevelPassedPanlOn) {
					
					if (oncerate) {
						Invoke ("RateUSFnc", 0.3f);
						oncerate = false;
				}
			}
		}

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 11);
			}
		} else if(MainMenuGui.LevelNo == 11&&TotalCash == 1080) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 12);
			}
		} else if(MainMenuGui.LevelNo == 12&&TotalCash == 1380) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 13);
			}

				if (PlayerPrefs.GetInt ("RateUS") == 0) {
					if (GameManager.LevelPassedPanlOn) {
					
					if (oncerate) {
						Invoke ("RateUSFnc", 0.3f);
						oncerate = false;
				}
			}
		}
		} else if(MainMenuGui.LevelNo == 13&&TotalCash == 1440) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 14);
			}
		} else if(MainMenuGui.LevelNo == 14&&TotalCash == 2100) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;

				if (PlayerPrefs.GetInt ("RateUS") == 0) {
					if (GameManager.LevelPassedPanlOn) {
					
					if (oncerate) {
						Invoke ("RateUSFnc", 0.3f);
						oncerate = false;
				}
			}
		}
			if (PlayerPrefs.GetInt ("LevelNo") <= MainMenuGui.LevelNo) {
				PlayerPrefs.SetInt ("LevelNo", 15);
			}
		} else if(MainMenuGui.LevelNo == 15&&TotalCash == 3030) {

			GameManager.GameOver = true;
			GameManager.MissionCompleteCount = 100;
			// The final level stores a completion flag as a string instead of unlocking a further
			// level.
			PlayerPrefs.SetString ("GameLevelComplete", "true");

		}

	}
	
	/// <summary>
	/// Enables the background source that Start left disabled. Its volume was already set from the
	/// Music preference.
	/// </summary>
	public void OkButonfnc()
	{
		BGAudioSource.enabled = true;
	}
	void RateUSFnc()
	{
		RateUSPanl.SetActive (true);
	}

	/// <summary>
	/// Setting RateUS to 1 stops Update from scheduling the prompt on later completions. The
	/// listing is then opened in the browser.
	/// </summary>
	public void NowButtonFnc()
	{
		
		PlayerPrefs.SetInt ("RateUS", 1);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.brawler");
	}
	/// <summary>
	/// Opens the same listing without setting RateUS, so the prompt can still appear after later
	/// levels.
	/// </summary>
	public void RateUSLink()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.brawler");
	}
}
