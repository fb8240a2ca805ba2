using UnityEngine;

public class BatScript : MonoBehaviour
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
        // A hit only counts while the player's bat-strike flag is set, so touching an enemy with
        // the bat at rest does nothing.
        if (other.gameObject.tag == "Enemy"&& PlayerMovement.IsBatStrike)
        {
            other.gameObject.GetComponentInParent<EnemyAI>().gotHit();
        }
    }
}
