/*
 * When the player enters this trigger, it stops the audio, resets kills, levels, score, running
 * points, current level and abilities, sets the camera bounds, hides the wings sprite, restores
 * two jumps and moves the player to reentryTransform. Start finds the player, camera and wings by
 * name, so they must exist in the scene.
 */
using UnityEngine;

public class ExitPitScript : MonoBehaviour 
{
	private GameObject cam;
	private GameObject player;
	private Player playerScript;

	public Transform reentryTransform;
	private Abilities abilities;
	private GameObject wings;
	public AudioSource audioSource;

	void Start () 
	{
		player = GameObject.Find ("Player");
		playerScript = player.GetComponent<Player> ();

		cam = GameObject.Find ("RealCam");
		abilities = player.GetComponent<Abilities> ();
		wings = GameObject.Find ("Wings");
		abilities = player.GetComponent<Abilities> ();
	} // end Start ()

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			audioSource.Stop();
			ScoreKillsController.ResetKillCount();
            ScoreLevelsController.ResetLevelCount();
			ScoreNumberController.ResetScore();
			RunningPoints.resetRunningPoints();
			RunningPoints.resetCurrentLevel();
			abilities.ResetAbilities ();

			// Min and max are set to the same value on each axis, so the camera is held at one
			// point.
			cam.GetComponent<SmoothFollowCamera2D>().SetMaxX(-71f);
			cam.GetComponent<SmoothFollowCamera2D>().SetMinX(-71f);
			cam.GetComponent<SmoothFollowCamera2D>().SetMaxY(-9f);
			cam.GetComponent<SmoothFollowCamera2D>().SetMinY(-9f);
			wings.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);

			playerScript.maxJumps = 2;
			playerScript.modifyJumpHUD.Invoke(2);
			other.transform.position = reentryTransform.transform.position;
		}
	} // end OnTriggerEnter2D()
}
