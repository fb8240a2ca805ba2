using UnityEngine;

/// <summary>
/// Placed on an enemy's attack trigger. It reports a hit to the player unless the parent EnemyAI is
/// dead.
/// </summary>
public class Playerdetection : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player" && !GetComponentInParent<EnemyAI>().Death) {
			// DontRequireReceiver keeps a player object without gotHit from raising an error.
			other.gameObject.SendMessageUpwards ("gotHit",SendMessageOptions.DontRequireReceiver);
		}
	}

}
