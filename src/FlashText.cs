/*
 * Blinks a UI text on and off, and loads scene 1 on any key press. Start saves the text already
 * shown before the loop first blanks it, so the original wording returns on each cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FlashText : MonoBehaviour
{

    public string textToDisplay;
    public float flashTiming;
    Text flashingText;

    // Use this for initialization
    void Start()
    {
        flashingText = GetComponent<Text>();
        textToDisplay = flashingText.text;
        StartCoroutine(BlinkText());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            Application.LoadLevel(1);
        }
    }

    public IEnumerator BlinkText()
    {
        while (true)
        {
            flashingText.text = string.Empty;
            // Each half of the blink lasts flashTiming seconds of scaled time.
            yield return new WaitForSeconds(flashTiming);
            flashingText.text = textToDisplay;
            yield return new WaitForSeconds(flashTiming);
        }
    }
}
