/*
 * Restarts the run whenever the player's health is zero or below. Start finds the player, map
 * generator, doors, camera and wings by object name, and records where the doors and camera began.
 * ResetLevel then puts the score, player, world, door, camera bounds and HUD back to their
 * starting state. Because it refills health, the reset happens once per death rather than every
 * frame.
 */
using UnityEngine;

public class RespawnManager : MonoBehaviour
{
    private GameObject player;
    private Player playerScript;
    private MapGeneration mapCreator;
    public GameObject door;
    protected GameObject tutorialDoor;
    public GameObject tutorialDoorPrefab;
    private Vector3 startingDoorLocation;
    private Vector3 startingTutorialDoorLocation;

    private GameObject cam;
    private Vector3 startingCameraLocation;

    private GameObject wings;

    private Abilities abilities;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player");
        playerScript = player.GetComponent<Player>();
        mapCreator = GameObject.Find("MapGenerator").GetComponent<MapGeneration>();
        startingDoorLocation = GameObject.Find("Door").transform.position;
        tutorialDoor = GameObject.Find("Tutortal");
        // If no object has the name above, Start throws here.
        startingTutorialDoorLocation = tutorialDoor.transform.position;
        cam = GameObject.Find("RealCam");
        startingCameraLocation = cam.transform.position;
        wings = GameObject.Find("Wings");
        abilities = player.GetComponent<Abilities>();
    }

    // Update is called once per frame
    void Update()
    {
        if (playerScript.playerHealth <= 0)
        {
            ResetLevel();
        }
    }

    private void ResetLevel()
    {
        // The best score is saved before the counters are cleared, because ResetScore discards the
        // current value.
        if (ScoreNumberController.getScoreNumber() > HighScoreController.getHighScore())
        {
            HighScoreController.setHighScore(ScoreNumberController.getScoreNumber());
        }
        ScoreKillsController.ResetKillCount();
        ScoreLevelsController.ResetLevelCount();
        ScoreNumberController.ResetScore();

        RunningPoints.resetRunningPoints();
        RunningPoints.resetCurrentLevel();
        mapCreator.turnOffSound();
        playerScript.playerHealth = playerScript.playerMaxHealth;
        playerScript.maxJumps = 2;
        playerScript.DisableDamageImmunity();
        playerScript.ResetPlayerMovement();
        player.transform.position = playerScript.spawnLocation;
        abilities.ResetAbilities();
        mapCreator.DeleteCurrentWorld();
        mapCreator.ResetDifficulty();
        // Any door present now is removed before a fresh one is created at the recorded start.
        GameObject currentDoor = GameObject.Find("Door");
        if (currentDoor != null)
        {
            Destroy(currentDoor);
        }
        Instantiate(door, startingDoorLocation, Quaternion.identity);

        // Min and max get the same starting coordinate on each axis, which collapses the camera
        // bounds to its starting point.
        cam.GetComponent<SmoothFollowCamera2D>().SetMaxX(startingCameraLocation.x);
        cam.GetComponent<SmoothFollowCamera2D>().SetMinX(startingCameraLocation.x);
        cam.GetComponent<SmoothFollowCamera2D>().SetMaxY(startingCameraLocation.y);
        cam.GetComponent<SmoothFollowCamera2D>().SetMinY(startingCameraLocation.y);

        // Alpha 0 hides the wings sprite but keeps its white tint.
        wings.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);

        playerScript.maxJumps = 2;
        // The HUD events get the restored values, so the jump and health displays match the reset
        // player.
        playerScript.modifyJumpHUD.Invoke(2);
        playerScript.modifyHealthHUD.Invoke();
        playerScript.AllowPlayerControl();

        // Unity treats a destroyed object as null, so a tutorial door removed during play is
        // rebuilt from the prefab. Keeping the new instance lets a later death find it alive.
        if (tutorialDoor == null)
        {
            tutorialDoor = Instantiate(tutorialDoorPrefab, startingTutorialDoorLocation, Quaternion.identity);
        }
    }
}
