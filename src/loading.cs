using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// A time-based loading screen that does not track the actual load progress.
/// </summary>
public class loading : MonoBehaviour {
	public Slider LoadingBar;
	// Use this for initialization
	bool CallOnce;
	public Text load;
	void Start () {
		LoadingBar.value = 0;
		CallOnce = true;

	}

	// Update is called once per frame
	void Update () {
		LoadingBar.value += Time.deltaTime;
		// The shown percent is the bar value times 6. At the switch value of 15, the text reads
		// "90 %".
		load.text = (LoadingBar.value*6).ToString("00") + " %";

		// CallOnce keeps the scene load from being requested again on later frames.
		if (LoadingBar.value >= 15 && CallOnce) {
			Application.LoadLevel (1);
			CallOnce = false;
		}

	}
} 
