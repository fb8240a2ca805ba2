/*
 * Drives one enemy that chases the player on a NavMesh, animates by distance and becomes a ragdoll
 * on death. Hit triggers call gotHit, which only raises flags; Update applies one point of damage
 * and, once Health is zero or below, frees the child bodies, disables the animator, agent and
 * capsule, counts the kill and spawns money.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour
{
    public Transform Player;
    public Animator EnemyAnimator;
    public NavMeshAgent agent;
    public Rigidbody EnemyRigdbody;
    public bool IsHit,once ,Death;
    public bool follow;
    public int Health;
    public AudioClip HitSound;
    public AudioSource HitAudioSource;
    public bool audiocheck;
    public bool Hulk;
    public GameObject Money;
    public Rigidbody[] ChildernRb;
	// Use this for initialization
	void Start ()
    {

        // GetComponentsInChildren includes this object's own Rigidbody; all of them stay kinematic
        // until death.
        ChildernRb = GetComponentsInChildren<Rigidbody>();
        foreach (var item in ChildernRb)
        {
            item.isKinematic = true;
        }
        // Needs an object tagged Player in the scene when this starts.
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        EnemyAnimator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        EnemyRigdbody = GetComponent<Rigidbody>();
        follow = false;
        IsHit = Death =false;
        audiocheck = true;
        HitAudioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update ()
    {
        if (Death)
        {
            if (Hulk)
            {
                // A dead Hulk enemy spins at 300, 1800 and 900 degrees per second around x, y and
                // z.
                transform.Rotate(new Vector3(30, 180, 90)* 10 * Time.deltaTime);
            }
        }
        if (IsHit && !Death)
        {
            EnemyAnimator.SetTrigger("Hit");
            // Several gotHit calls in one frame cost only one point of health.
            if (once)
            {
                Health--;
                once = false;
            }
            IsHit = false;
        }

        if (Health > 0 && !Death)
        {
            transform.LookAt(Player.position);
            agent.SetDestination(Player.position);
            Vector3 direction = Player.position - transform.position;
            float DistanceSqrMagnitude = direction.sqrMagnitude;
            // These are squared distances: 500 is about 22.4 units and 2 about 1.4, so a player 10
            // units away (100) makes the enemy run at speed 5.
            if (DistanceSqrMagnitude >= 500)
            {
                EnemyAnimator.SetBool("Run", false);
                EnemyAnimator.SetBool("KickPunch", false);
                agent.speed = 0;
            }
            else if (DistanceSqrMagnitude > 2 && DistanceSqrMagnitude < 500)
            {
                agent.speed = 5;
                if (IsHit == false)
                {
                    EnemyAnimator.SetBool("Run", true);
                    EnemyAnimator.SetBool("KickPunch", false);
                }
                else
                {
                    EnemyAnimator.SetBool("Run", false);
                    EnemyAnimator.SetBool("KickPunch", false);
                }
            }
            else if (DistanceSqrMagnitude <= 2)
            {
                agent.speed = 0;
                if (IsHit == false)
                {
                    EnemyAnimator.SetBool("Run", false);
                    EnemyAnimator.SetBool("KickPunch", true);
                }
                else
                {
                    EnemyAnimator.SetBool("Run", false);
                    EnemyAnimator.SetBool("KickPunch", false);
                }
            }

        }
        else if (Health <= 0 && !IsHit && !Death)
        {
            EnemyAnimator.enabled = false;
            foreach (var item in ChildernRb)
            {
                item.isKinematic = false;
            }
            // Setting Death stops this branch and the chase from running again.
            Death = true;
            agent.enabled = false;
            GameManager.EnemyKillCount++;
            GetComponent<CapsuleCollider>().enabled = false;
            gameObject.tag = "Dead";
            Destroy(gameObject, 3.5f);
            // With only the root body it gets one large backward push; otherwise each ragdoll part
            // gets an impulse along the player's facing.
            if (ChildernRb.Length==1)
            {
                EnemyRigdbody.AddForce(-transform.forward * 100000);
            }
			else
            {
                foreach (var item in ChildernRb)
                {
                    item.AddForce(Player.transform.forward * 50, ForceMode.Impulse);
                }
            }
            // The player needs a child named MoneyLocation; MoneyValue is static and shared by
            // every pickup.
            Instantiate(Money, Player.Find("MoneyLocation").position, Quaternion.identity);
            MoneyPick.MoneyValue = 50;
        }
    }

    public void gotHit()
    {
        if(Health > 0)
        {
            IsHit = true;
            once = true;
            // Each hit schedules HitSoundPlay two seconds later to allow the sound again.
            if (audiocheck)
            {
                HitAudioSource.PlayOneShot(HitSound);
                audiocheck = false;
            }
            Invoke("HitSoundPlay", 2);
        }
    }

    public void HitSoundPlay()
    {
        audiocheck = true;
    }
}
