using UnityEngine;

/// <summary>
/// The traffic vehicle's driving: while enabled it moves forward along its heading every frame.
/// CarPlayerDetection and CarStop switch it off and on.
/// </summary>
public class train2 : MonoBehaviour
{
    public float speed;

	// Update is called once per frame
	void Update ()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
	}
}
