/*
 * Reusable fireball pickup: a Player-tagged object entering the trigger gains the fireball ability
 * and points, and the pickup hides itself instead of being destroyed.
 */
using UnityEngine;

public class FireballTut : MonoBehaviour {
	private GameObject player;
	private AudioSource sound;
	private SpriteRenderer ren;
	private BoxCollider2D col;
	public int getPowerUpScore;


	void Start () {
		player = GameObject.Find("Player");
		sound = this.GetComponent<AudioSource>();
		ren = this.GetComponent<SpriteRenderer>();
		col = this.GetComponent<BoxCollider2D>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if ( other.gameObject.tag.Equals("Player")) {
			player.GetComponent<Abilities>().AttainFireball();
			col.enabled = false;
			ren.enabled = false;
			sound.Play();
			
			ScoreNumberController.gainScorePoints(getPowerUpScore);
			
			Invoke("SelfDestruct",3.0f);
		}
	}
	
	void SelfDestruct() {
		// Nothing is destroyed here: Reenable runs 20 seconds later, so the pickup is visible and
		// collectable again 23 seconds after being taken.
		Invoke("Reenable",20.0f);
	}
	
	void Reenable() {
		col.enabled = true;
		ren.enabled = true;
	}
}
