/*
 * Pickup that EnemyAI spawns on death: when the player touches it, it spawns AfterMoney one unit
 * above, raises GameManager.CashText so the cash popup and total refresh, and destroys itself,
 * with once keeping repeated triggers from raising the flag twice.
 */
using UnityEngine;

public class MoneyPick : MonoBehaviour
{
    public GameObject AfterMoney;
    public static int MoneyValue;
    bool once;
    // Use this for initialization
    void Start ()
    {
        once = true;
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Instantiate(AfterMoney, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1f, gameObject.transform.position.z), other.transform.rotation);
            if (once)
            {
                GameManager.CashText = true;
                once = false;
            }
            Destroy(gameObject);
        }
    }
}
