/*
 * Health pickup: a Player-tagged object entering the trigger heals the Player found by name at
 * Start by healthIncrease and adds score, then the pickup hides and is destroyed three seconds
 * later.
 */
using UnityEngine;

public class Health : MonoBehaviour {
	private GameObject playerObj;
	private Player player;
	private AudioSource sound;
	private SpriteRenderer ren;
	private BoxCollider2D col;
	public int getPowerUpScore;

	/// <summary>
	/// Fixed heal of 20 per pickup; being private, Unity does not expose it in the Inspector.
	/// </summary>
	private int healthIncrease = 20;

	void Start () {
		sound = this.GetComponent<AudioSource>();
		ren = this.GetComponent<SpriteRenderer>();
		col = this.GetComponent<BoxCollider2D>();
		playerObj = GameObject.Find("Player");
		player = playerObj.GetComponent<Player>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if ( other.gameObject.tag.Equals("Player")) {
			player.IncrementHealth(healthIncrease);
			col.enabled = false;
			ren.enabled = false;
			sound.Play();
			
			ScoreNumberController.gainScorePoints(getPowerUpScore);
			
			Invoke("SelfDestruct",3.0f);
		}
	}
	
	void SelfDestruct() {
		Destroy(this.gameObject);
	}
}
