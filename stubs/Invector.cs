// Stand-in for Invector's third-person camera and controller: the camera follows the object tagged
// Player from defaultDistance behind and height above; the controller keeps the Animator's bool
// IsGrounded (Space jumps, and the hero is in the air for a short time).
using UnityEngine;

public class v3rdPersonCamera : MonoBehaviour
{
    public float defaultDistance = 2.5f, height = 1.4f;

    void LateUpdate()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player) transform.position = player.transform.position - player.transform.forward * defaultDistance + Vector3.up * height;
    }
}

namespace Invector.CharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        public float jumpTime = 0.6f;
        float airTime;
        Animator animator;

        void Start()
        {
            animator = GetComponent<Animator>();
            animator.SetBool("IsGrounded", true);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space) && airTime <= 0) airTime = jumpTime;
            else if (airTime > 0) airTime -= Time.deltaTime;
            animator.SetBool("IsGrounded", airTime <= 0);
        }
    }
}
