/*
 * Reusable flight pickup: on Player-tagged contact it raises the jump count, shows the wings,
 * rerolls the map's gap sizes and adds score, then hides and reappears 23 seconds later.
 */
using UnityEngine;

public class YouCanFlyTut : MonoBehaviour {
	protected GameObject player;
	protected GameObject playerWings;
	protected MapGeneration mapGenerator;
	private AudioSource sound;
	private SpriteRenderer ren;
	private BoxCollider2D col;
	public int getPowerUpScore;
	
	void Start () {
		player = GameObject.Find("Player");
		playerWings = GameObject.Find("Wings");
		mapGenerator = GameObject.Find("MapGenerator").GetComponent<MapGeneration>();
		sound = this.GetComponent<AudioSource>();
		ren = this.GetComponent<SpriteRenderer>();
		col = this.GetComponent<BoxCollider2D>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if ( other.gameObject.tag.Equals("Player")) {
			player.GetComponent<Player>().IncreaseMaxJumpCount();
			playerWings.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
			// Each repeat pickup calls this again, so gaps are rerolled every time from whatever
			// player.maxJumps then holds.
			mapGenerator.AttainedFlight();
			col.enabled = false;
			ren.enabled = false;
			sound.Play();
			
			ScoreNumberController.gainScorePoints(getPowerUpScore);
			
			Invoke("SelfDestruct",3.0f);
		}
	}
	
	void SelfDestruct() {
		// Reenable follows 20 seconds after this, which itself runs 3 seconds after pickup.
		Invoke("Reenable", 20.0f);
	}
	
	void Reenable() {
		col.enabled = true;
		ren.enabled = true;
	}
}
