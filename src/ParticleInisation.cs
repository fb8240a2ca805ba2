using UnityEngine;

public class ParticleInisation : MonoBehaviour
{
    public GameObject Particle;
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
        // Enemies take hits only while the player's attack flag is set, and each hit spawns a
        // particle at this trigger.
        if(other.gameObject.tag == "Enemy"&& PlayerMovement.PlayerAttack)
        {
            Instantiate(Particle, gameObject.transform.position, gameObject.transform.rotation);
            other.gameObject.GetComponentInParent<EnemyAI>().gotHit();
        }
    }
}
