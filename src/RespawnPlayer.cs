/*
 * Survives scene loads and checks the player's health each frame. At zero or below it moves the
 * player to this object's starting position, refills health and takes a life; when lives reach
 * zero they reset to 3 and scene 2 loads. In scene 2 this object destroys itself.
 */
using UnityEngine;
public class RespawnPlayer : MonoBehaviour {
    public GameObject player;
    public Vector2 respawnPoint;
    public Player playerScript;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        player = GameObject.Find("Player");
        playerScript = player.GetComponent<Player>();
        respawnPoint = transform.position;
    }

    void Update()
    {
        if (Application.loadedLevel == 2)
        {
            Destroy(gameObject);
        }
        if (player != null)
        {
            if (playerScript.playerHealth <= 0)
            {
                player.transform.position = respawnPoint;
                playerScript.playerHealth = playerScript.playerMaxHealth;
                playerScript.playerLives--;
                if (playerScript.playerLives <= 0)
                {
                    playerScript.playerLives = 3;
                    Application.LoadLevel(2);
                }
                
            }
        }
    }
}
