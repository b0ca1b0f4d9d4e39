using UnityEngine;
using UnityEngine.UI;


/*
 * Shows the player's health as a heart sprite on the HUD
 */
public class HealthHeartController : MonoBehaviour
{
    //Reference to the HUD controller for messages from the player
    private HUDController hudController;

    //Reference to the player
    private Player player;

    //Heart sprites, one per health frame
    private Sprite[] heart;
    /// <summary>
    /// Index of the last heart sprite; health of zero or below shows this frame.
    /// </summary>
    private int maxFrameNumber;
    private float factor;

    private Image image;

    void Awake()
    {
        // Loaded in Awake so the sprites are ready before Start reads their count.
        heart = Resources.LoadAll<Sprite>("Sprites/HUD/HealthHeart");
    }
    // Use this for initialization
    void Start()
    {
        //Set the HUDController to the Parent Game Object's HUD Controller
        hudController = GetComponentInParent<HUDController>();

        //Set the player to the HUD's player
        player = hudController.playerObject.GetComponent<Player>();

        image = GetComponent<Image>();

        maxFrameNumber = heart.Length - 1;

        // Example: 11 sprites and 5 max health gives a factor of 2.
        factor = maxFrameNumber / (float)player.playerMaxHealth;

        UpdateHeart();
    }

    /*
     * Updates the player's HUD heart
     */
    public void UpdateHeart()
    {  
        image.sprite = heart[GetFrame()];
    }

    /*
     * Gets the frame corresponding to the current health of the player
     */
    private int GetFrame()
    {
        // Health at or below zero goes straight to the last frame.
        if(player.playerHealth <= 0){
            return maxFrameNumber;
        }

        // Full health gives frame 0; example: factor 2 and 3 health gives frame 10 - 6 = 4.
        return maxFrameNumber - (int)Mathf.Floor(player.playerHealth * factor);
    }
}
