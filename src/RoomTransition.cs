/*
 * Runs a room change when the player enters this trigger while input is allowed: FadeToBlack,
 * Transition and FadeBackIn form a chain of coroutines, each starting the next when it ends. The
 * black cover's alpha, set to zero in Start, rises to full, the map is rebuilt at higher
 * difficulty while this object and the camera glide toward a fixed target, then the cover fades
 * out and control returns. The velocity field holds the SmoothDamp state for this object's move,
 * and the object destroys itself at the end.
 */
using UnityEngine;
using System.Collections;

public class RoomTransition : MonoBehaviour {

    // Store references
    private GameObject player;
    private Player playerScript;
    protected Vector3 velocity;
    protected Vector3 targetPosition;
    protected SpriteRenderer spriteRen;
    protected GameObject cam;
    protected SmoothFollowCamera2D camScript;
    protected GameObject mapCreator;

    // Use this for initialization
    void Start () {
        player = GameObject.Find("Player");
        playerScript = player.GetComponent<Player>();
        cam = GameObject.Find("RealCam");
        camScript = cam.GetComponent<SmoothFollowCamera2D>();
        mapCreator = GameObject.Find("MapGenerator");
        velocity = Vector3.zero;
        GameObject blackCoverObject = this.transform.Find("BlackCover").gameObject;
        blackCoverObject.SetActive(true);
        spriteRen = blackCoverObject.GetComponent<SpriteRenderer>();
        Color curColor = spriteRen.material.color;
        curColor.a = 0.0f;
        spriteRen.material.color = curColor;
        this.gameObject.name = "Door";
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // FadeToBlack turns input off before its first yield, so this check keeps a second entry
        // from restarting the sequence.
        if (other.gameObject.tag.Equals("Player") && other.GetComponent<Player>().IsPlayerInputAllowed()) 
        {
            camScript.target = other.gameObject.transform;
            targetPosition = new Vector3(-2.0f, 2.0f, 0.0f);
            StartCoroutine("FadeToBlack");
        }
    }

    // Start things off
    IEnumerator FadeToBlack()
    {
		GameObject wallOfDeath = GameObject.Find ("WallOfDeath");
		if (wallOfDeath != null) {
			wallOfDeath.GetComponent<WallOfDeath> ().DisablePlayerKilling ();
		}
        playerScript.DisablePlayerControl();
        playerScript.EnableDamageImmunity();
        camScript.SetRoomTransitionStart();

        // Alpha rises by 0.05 every 0.05 seconds, so a fade from 0 takes about 20 steps, roughly
        // one second; FadeBackIn mirrors it downward.
        while (spriteRen.material.color.a < 1.0f)
        {
            Color c = spriteRen.material.color;
            c.a += 0.05f;
            spriteRen.material.color = c;
            yield return new WaitForSeconds(0.05f);
        }

        StartCoroutine("Transition");
    }

    IEnumerator FadeBackIn()
    {
        while (spriteRen.material.color.a > 0.0f)
        {
            Color c = spriteRen.material.color;
            c.a -= 0.05f;
            spriteRen.material.color = c;
            yield return new WaitForSeconds(0.05f);
        }
        
        // Control and camera following return only once the cover is clear, and damage immunity
        // lasts one more second.
        camScript.SetRoomTransitionFinish();
        playerScript.AllowPlayerControl();
        playerScript.ResetPlayerMovement();
        playerScript.Invoke("DisableDamageImmunity", 1.0f);
        mapCreator.GetComponent<MapGeneration>().SpawnWallOfDeath();
        RunningPoints.resetRunningPoints();
        RunningPoints.increaseCurrentLevel();
        RunningPoints.setInGame(true);
        Destroy(this.gameObject);
    }

    IEnumerator Transition()
    {
        ScoreLevelsController.IncreaseLevelCount();
        // The old world is deleted before the harder one is generated, and both happen before the
        // camera starts moving.
        mapCreator.GetComponent<MapGeneration>().DeleteCurrentWorld();
        mapCreator.GetComponent<MapGeneration>().IncreaseDifficulty();
        mapCreator.GetComponent<MapGeneration>().StartCreatingWorld();

        Vector3 camVel = Vector3.zero;

		Vector3 camTarget = targetPosition;
		// With the target at x -2, the camera settles at x 6.5 and y 3.5, and 6.5 also becomes its
		// minimum x.
		camTarget.x += 8.5f;                       // How far from the target position the camera should end up
		camTarget.z = -10.0f;                   // The depth is *always* -10
		camTarget.y = 3.5f;

		camScript.SetMinX(camTarget.x);
		camScript.SetMaxY(3.5f);
		camScript.SetMinY(3.5f);
		

        // Start to move the camera and player over to the target location
        while (Mathf.Abs(transform.position.x - targetPosition.x) > 0.1f)
        {
            // The loop ends once this object is within 0.1 on x of the target; the camera,
            // smoothed separately, may still be short of camTarget then.
            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, 1.0f);
            cam.transform.position = Vector3.SmoothDamp(cam.transform.position, camTarget, ref camVel, 1.0f);
            yield return null;
        }

        // Move the player back into view w/ one last shift. Otherwise it will jump a little bit flying to the other room
        Vector3 tmp = targetPosition;
        tmp.x += 3.0f;
        player.transform.position = tmp;
        StartCoroutine("FadeBackIn");
    }
}
