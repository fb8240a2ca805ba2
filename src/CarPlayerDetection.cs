using UnityEngine;

public class CarPlayerDetection : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Player")
        {
            // The parent's train2 movement is switched off while the player stays inside this
            // trigger and switched back on when the player leaves.
            GetComponentInParent<train2>().enabled = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GetComponentInParent<train2>().enabled = true;
        }
    }
}
