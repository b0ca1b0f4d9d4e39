/*
 * Power-up pickup: a Player-tagged object entering the trigger gains the fireball ability and
 * getPowerUpScore points, then the pickup destroys itself three seconds later.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {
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
			// Hiding the sprite and collider instead of destroying at once lets the sound finish,
			// and the disabled collider blocks a second pickup.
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
