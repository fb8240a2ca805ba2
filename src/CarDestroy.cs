/*
 * Spawns the Explosion prefab at the car on every collision with an object on layer 10, but plays
 * the hit sound only on the first such collision, because oncesound is cleared after playing and
 * nothing here sets it back.
 */
using UnityEngine;

public class CarDestroy : MonoBehaviour
{
    public GameObject Explosion;
    public AudioClip HitSound;
    public AudioSource HitAudioSource;
    public bool oncesound;
    // Use this for initialization
    void Start ()
    {
        HitAudioSource = GetComponent<AudioSource>();
        oncesound = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == 10)
        {
            Instantiate(Explosion, transform.position, Quaternion.identity);
            if (oncesound)
            {
                HitAudioSource.PlayOneShot(HitSound);
                oncesound = false;
            }
        }
    }
}
