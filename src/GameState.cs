/*
 * Caches the player at Start; SceneChange copies the player's health, max health and lives into
 * public fields, loads the scene whose build index is the current one plus levelAdjust, then
 * writes those fields back onto the player.
 */
using UnityEngine;

public class GameState : MonoBehaviour {

    private GameObject player;
    public int playerHealth;
    public int playerMaxHealth;
    public int playerLives;
    
    // Use this for initialization
	void Start () {
        player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
	}

	void SceneChange(int levelAdjust){
        playerHealth = player.GetComponent<Player>().playerHealth;
        playerMaxHealth = player.GetComponent<Player>().playerMaxHealth;
        playerLives = player.GetComponent<Player>().playerLives;
        Application.LoadLevel(Application.loadedLevel + levelAdjust);
        player.GetComponent<Player>().playerHealth = playerHealth;
        player.GetComponent<Player>().playerMaxHealth = playerMaxHealth;
        player.GetComponent<Player>().playerLives = playerLives;
	}
}
