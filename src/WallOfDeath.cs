/*
 * Hazard that moves right each frame at a difficulty-scaled speed; characters it touches take a
 * very large health decrement, and touching the player while canKillPlayer is set also turns off
 * the player's damage immunity.
 */
using UnityEngine;

public class WallOfDeath : MonoBehaviour {
	protected GameObject mapCreator;
	protected Player playerScript;
	
	protected float speed;
	
 	protected bool canKillPlayer;
 
	// Use this for initialization
	void Start () {
		mapCreator = GameObject.Find("MapGenerator");
		playerScript = GameObject.Find("Player").GetComponent<Player>();
		// Runs after mapCreator and playerScript are set, since SetDifficulty reads both.
		SetDifficulty();
		gameObject.name = "WallOfDeath";
		
		canKillPlayer = true;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		pos.x += speed * Time.deltaTime;
		
		transform.position = pos;
	}
	
	protected void OnTriggerEnter2D(Collider2D other) {
		if ( other.gameObject.tag.Equals("Player") && canKillPlayer) {
			playerScript.DisableDamageImmunity();
		} 
		
		if ( other.GetComponent<BasicCharacter>() != null) {
			ScoreKillsController.DecreaseKillCount();
			
			BasicEnemyController enemy = other.GetComponent<BasicEnemyController>();
			if (enemy != null) {
				int enemyPointValue = enemy.getEnemyPointValue();
				if (enemyPointValue != 0) {
					enemy.setDeadFromWall(true);
				}
			}
			
			other.GetComponent<BasicCharacter>().DecrementHealth(10000000);
		}
	}
	
	public void SetDifficulty() {
		int difficultyLevel = mapCreator.GetComponent<MapGeneration>().GetDifficultyLevel();
		// Speed reaches its full value at level 10: with moveSpeed 10, level 4 gives 10 × 0.35 ×
		// 0.4 = 1.4 units per second, level 12 gives 3.5, and level 0 leaves the wall still.
		speed = playerScript.moveSpeed * 0.35f * Mathf.Min(1f, difficultyLevel/10f);
	}
	
	public void DisablePlayerKilling() {
		canKillPlayer = false;
	}
			  
	public void EnablePlayerKilling() {
		canKillPlayer = true;
	}
}
