/*
 * Heals the player every frame while they stand within 2 units of this object.
 */
using UnityEngine;

public class HealingFountain : MonoBehaviour {

    private GameObject player;

	// Use this for initialization
	void Start () {
        player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
        if (Vector2.Distance(player.transform.position, transform.position) < 2.0f)
        {
            HealPlayer();
        }
	}

    private void HealPlayer()
    {
        // Adds 5 per frame only while below max, then clamps, e.g. 98 becomes 103 and is cut back
        // to 100; the HUD event fires only when health changed.
        if (player.GetComponent<Player>().playerHealth < player.GetComponent<Player>().playerMaxHealth)
        {
            player.GetComponent<Player>().playerHealth += 5;
            if (player.GetComponent<Player>().playerHealth > player.GetComponent<Player>().playerMaxHealth)
            {
                player.GetComponent<Player>().playerHealth = player.GetComponent<Player>().playerMaxHealth;
            }
            player.GetComponent<Player>().modifyHealthHUD.Invoke();
        }
    }
}
