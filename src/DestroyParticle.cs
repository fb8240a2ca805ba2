using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Calling this every frame keeps rescheduling the destroy, which still leaves the object
        // gone about 1.5 seconds after it spawns.
        Destroy(gameObject,1.5f);
    }
}
