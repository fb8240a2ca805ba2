using UnityEngine;

public class CarStop : MonoBehaviour
{
    public bool CarPick; 
    // Use this for initialization
    void Start ()
    {
        CarPick = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		// Once CarPick is set, train2 is switched off again every frame, so turning it back on
		// elsewhere will not stick.
		if(CarPick)
        {
            gameObject.GetComponent<train2>().enabled = false;
        }
	}
}
