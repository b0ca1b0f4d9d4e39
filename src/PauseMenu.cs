/*
 * Toggles a pause on the Pause button by setting the time scale to 0 or 1. It shows or hides each
 * child through its CanvasRenderer alpha. The flag is static, so isPaused reports the state to
 * other code. Start clears the flag and hides the children.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{

    protected static bool paused;

    // Use this for initialization
    void Start()
    {
        paused = false;
        foreach (Transform child in gameObject.transform)
        {
            // Each direct child needs a CanvasRenderer, or this line throws.
            child.GetComponent<CanvasRenderer>().SetAlpha(0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Pause"))
        {
            if (paused)
            {
                Time.timeScale = 1;
                paused = false;
            }
            else
            {
                Time.timeScale = 0;
                paused = true;
            }
            foreach (Transform child in gameObject.transform)
            {
                child.GetComponent<CanvasRenderer>().SetAlpha(paused ? 1 : 0);
            }
        }
    }

    public static bool isPaused()
    {
        return paused;
    }
}
