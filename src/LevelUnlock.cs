/*
 * Writes first-run defaults and unlocks level buttons: a LevelNo of 0, as a missing key reads,
 * stores level 1, sound and music on, both tutorials pending and 100 starting cash.
 */
using UnityEngine;

public class LevelUnlock : MonoBehaviour
{
    int starsount;
    public GameObject[] LevelButtons;
    public int LevelCheck;
    public Sprite CurrentLevelSprite;
    // Use this for initialization
    void Start ()
    {
        if (PlayerPrefs.GetInt("LevelNo", 0) == 0)
        {
            PlayerPrefs.SetInt("LevelNo", 1);
            PlayerPrefs.SetFloat("Sound", 1);
            PlayerPrefs.SetFloat("Music", 1);
            PlayerPrefs.SetInt("MainButtonsTaturial", 0);
            PlayerPrefs.SetInt("PickButton", 0);
            PlayerPrefs.SetInt("TotalCash", 100);
            PlayerPrefs.SetString("GameLevelComplete", "false");
            PlayerPrefs.SetInt("RateUS", 0);
        }
        // Hides the lock on the first LevelNo buttons: LevelNo 3 unlocks buttons 0 to 2.
        for (int i = 0; i < PlayerPrefs.GetInt("LevelNo"); i++)
        {
            LevelButtons[i].transform.Find("LockImage").gameObject.SetActive(false);
        }
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
