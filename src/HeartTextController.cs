using UnityEngine;
using UnityEngine.UI;
using System;

/*
 * Shows the player's health as a number on the HUD
 */
public class HeartTextController : MonoBehaviour
{
    //Reference to the HUD controller for messages from the player
    private HUDController hudController;

    //Reference to the player
    private Player player;

    //Reference to text component
    internal Text textComponent;

    // Use this for initialization
    void Start()
    {
        //Set the HUDController to the Parent Game Object's HUD Controller
        hudController = GetComponentInParent<HUDController>();

        //Set the player to the HUD's player
        player = hudController.playerObject.GetComponent<Player>();

        //Set the reference to the Text Component
        textComponent = GetComponent<Text>();

        UpdateHealth();
    }

    /// <summary>
    /// Health below zero is shown as "0".
    /// </summary>
    public void UpdateHealth()
    {
        if (player.playerHealth <= 0)
        {
            textComponent.text = "0";
        }
        else
        {
            textComponent.text = player.playerHealth.ToString();
        }
    }
}
