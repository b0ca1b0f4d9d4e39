/*
 * Flight pickup: on Player-tagged contact it raises the jump count, makes the Wings sprite opaque
 * white, rerolls the map's gap sizes, adds score, then hides and is destroyed three seconds later.
 */
using UnityEngine;

public class YouCanFly : MonoBehaviour {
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
			// AttainedFlight rebuilds gap limits from player.maxJumps, so it follows the
			// jump-count call; e.g. maxJumps 3 with maxDifficultyOfGaps 4 allows gaps up to 8.
			mapGenerator.AttainedFlight();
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
