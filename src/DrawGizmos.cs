using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Draws a yellow sphere of radius 1 in the editor to mark this transform's position.
        Gizmos.DrawSphere(transform.position, 1f);
    }
}
