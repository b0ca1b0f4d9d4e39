/*
 * Moves the player into the tutorial room when they touch this portal while input is allowed.
 * Three coroutines run in order. FadeToBlack takes control and raises a child cover's alpha to 1.
 * Transition glides the portal and camera to the room, then places the player. FadeBackIn lowers
 * the alpha, restores control and starts a new level count. Last, the portal destroys itself.
 */
using UnityEngine;
using System.Collections;

public class TutorialTransition : MonoBehaviour
{

    public Transform destination;
    public Transform maxes;
    public Transform mins;
    private GameObject player;
    private Player playerScript;

    protected Vector2 velocity;
    protected Vector2 targetPosition;

    protected SpriteRenderer spriteRen;
    protected SpriteRenderer tutortalRen;
    protected GameObject cam;
    protected SmoothFollowCamera2D camScript;


    public AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player");
        playerScript = player.GetComponent<Player>();
        cam = GameObject.Find("RealCam");
        camScript = cam.GetComponent<SmoothFollowCamera2D>();
        velocity = Vector2.zero;
        GameObject black = transform.Find("BlackCover").gameObject;
        black.SetActive(true);
        spriteRen = black.GetComponent<SpriteRenderer>();
        Color curColor = spriteRen.material.color;
        // Alpha 0 keeps the active cover invisible until a transition starts.
        curColor.a = 0;
        spriteRen.material.color = curColor;
        tutortalRen = GetComponent<SpriteRenderer>();
        // These lookups by name replace any values set on the public fields.
        destination = GameObject.Find("TutortalDestination").transform;
        audioSource = GameObject.Find("TutorialMusicHolder").GetComponent<AudioSource>();
        maxes = GameObject.Find("TutorialRoomMaxes").transform;
        mins = GameObject.Find("TutorialRoomMins").transform;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            if (other.GetComponent<Player>().IsPlayerInputAllowed())
            {
                // The camera target becomes the object that entered.
                camScript.target = other.gameObject.transform;
                targetPosition = destination.position;
                StartCoroutine("FadeToBlack");
                audioSource.Play();
            }
        }
    }

    IEnumerator FadeToBlack()
    {
        playerScript.DisablePlayerControl();
        playerScript.EnableDamageImmunity();
        camScript.SetRoomTransitionStart();
        // Adding 0.05 every 0.05 seconds takes about 20 steps, roughly one second of scaled time,
        // to go from 0 to 1.
        while (spriteRen.material.color.a < 1)
        {
            Color c = spriteRen.material.color;
            c.a += 0.05f;
            spriteRen.material.color = c;
            yield return new WaitForSeconds(0.05f);
        }
        // Transition starts only once the cover is fully opaque.
        StartCoroutine("Transition");
    }

    IEnumerator FadeBackIn()
    {
        // Mirrors the fade in: steps of 0.05 until the alpha is no longer above 0.
        while(spriteRen.material.color.a > 0)
        {
            Color c = spriteRen.material.color;
            c.a -= 0.05f;
            spriteRen.material.color = c;
            yield return new WaitForSeconds(0.05f);
        }
        camScript.SetRoomTransitionFinish();
        playerScript.AllowPlayerControl();
        playerScript.ResetPlayerMovement();
        // Damage immunity lasts one more second after control returns.
        playerScript.Invoke("DisableDamageImmunity", 1);
        RunningPoints.resetRunningPoints();
        RunningPoints.increaseCurrentLevel();
        RunningPoints.setInGame(true);
        // RespawnManager rebuilds the portal from its prefab if it is gone when the player dies.
        Destroy(gameObject);
    }

    IEnumerator Transition()
    {
        Vector2 camVel = Vector2.zero;
        // The camera heads for the room's minimum corner.
        Vector2 camTarget = new Vector2(mins.position.x, mins.position.y);
        camScript.SetMinX(mins.position.x);
        camScript.SetMaxX(maxes.position.x);
        camScript.SetMaxY(maxes.position.y);
        camScript.SetMinY(mins.position.y);
        Vector3 correction = new Vector3();
        // Only x is tested, and the loop ends within 0.1 units of the destination.
        while (Mathf.Abs(transform.position.x - targetPosition.x) > 0.1f)
        {
            // The smooth time is one second. The velocities persist across frames so the motion
            // eases.
            transform.position = Vector2.SmoothDamp(transform.position, targetPosition, ref velocity, 1f);
            cam.transform.position = Vector2.SmoothDamp(cam.transform.position, camTarget, ref camVel, 1);
            // Assigning a Vector2 zeroes z, so z is set back to -11 each frame.
            correction.Set(cam.transform.position.x, cam.transform.position.y, -11.0f);
            cam.transform.position = correction;
            yield return null;
        }
        // Snaps all three objects exactly into place, since the loop stops short of the target.
        player.transform.position = targetPosition;
        transform.position = targetPosition;
        correction.Set(camTarget.x, camTarget.y, -11.0f);
        cam.transform.position = correction;
        playerScript.Flip();
        tutortalRen.sortingLayerName = "Default";
        StartCoroutine("FadeBackIn");
    }
}
