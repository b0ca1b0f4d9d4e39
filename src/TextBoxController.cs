/*
 * Shows a dialogue box that types a list of messages one character at a time while it cycles
 * portrait frames. HandleTextBoxEvent clears the running dialogue, stores the messages and starts
 * two coroutines. AnimatePortrait stops once AnimateText clears textIsTyping. When player control
 * is taken, any key either finishes the current line or moves on. Otherwise each line advances by
 * itself three seconds after it finishes. After the last message, Deactivate hides the box.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextBoxController : MonoBehaviour
{
    private GameObject[] children;
    public Player player;
    private Text textComponent;
    private Image portraitImage;
    private Sprite[] curPortrait;
    public Sprite[] crowPortrait;
    public Sprite[] crowAngryPortrait;
    private bool textIsTyping = false;
    private bool active;
    private bool disablePlayerControl = false;
    /// <summary>
    /// Not reset between messages, so each new line's portrait loop resumes from the frame after
    /// the last one shown.
    /// </summary>
    private int portraitIndex;

    private float autoDelay = 3f;

    private string[] messages;
    /// <summary>
    /// Index into messages of the line being shown. Deactivate resets it to 0.
    /// </summary>
    private int currentlyDisplayingText;


    public void HandleTextBoxEvent(string[] message, int portrait, bool disableControl, bool type)
    {
        // A new event replaces what is showing: its typing, its timer and its place in the list.
        Deactivate();
        // A pending automatic advance from the last dialogue would otherwise skip a line of this
        // one.
        CancelInvoke("SkipToNextText");
        // Set after Deactivate, so control is given back only if the previous dialogue took it.
        disablePlayerControl = disableControl;
        messages = message;
        Activate();
        if (portrait == 0)
        {
            curPortrait = crowPortrait;
        }
        else if (portrait == 1)
        {
            curPortrait = crowAngryPortrait;
        }
        else
        {
            // Any other value leaves curPortrait as before (the normal crow at first).
            SetTextTransformForNoPortrait();
        }

        StartCoroutine(AnimateText());
        StartCoroutine(AnimatePortrait());
    }

    private void Activate()
    {
        if (disablePlayerControl)
        {
            player.DisablePlayerControl();
        }
        active = true;

        foreach (GameObject child in children)
        {
            child.SetActive(true);
        }
    }

    private void Deactivate()
    {
        currentlyDisplayingText = 0;
        if (disablePlayerControl)
        {
            player.EnablePlayerControl();
        }
        StopAllCoroutines();
        active = false;
        foreach (GameObject child in children)
        {
            child.SetActive(false);
        }
    }

    /// <summary>
    /// Runs Deactivate at load so the box starts hidden. A child named Portrait with an Image must
    /// exist.
    /// </summary>
    void Awake()
    {
        textComponent = GetComponentInChildren<Text>();
        portraitImage = transform.FindChild("Portrait").GetComponent<Image>();
        int childCount = transform.childCount;
        children = new GameObject[childCount];

        for (int i = 0; i < childCount; ++i)
        {
            children[i] = transform.GetChild(i).gameObject;
        }

        curPortrait = crowPortrait;
        Deactivate();
    }

    // Update is called once per frame
    void Update()
    {
        if (active && disablePlayerControl && (Input.anyKeyDown))
        {
            if (textIsTyping)
            {
                PrintAllRemainingText();
            }
            else
            {
                SkipToNextText();
            }
        }
    }

    public void SkipToNextText()
    {
        StopAllCoroutines();
        currentlyDisplayingText++;
        textIsTyping = true;
        // Reaching the count means the last line is done. For example, three messages end after
        // index 2.
        if (currentlyDisplayingText == messages.Length)
        {
            Deactivate();
        }
        else
        {
            StartCoroutine(AnimateText());
            StartCoroutine(AnimatePortrait());
        }
    }

    public void PrintAllRemainingText()
    {
        StopAllCoroutines();
        textIsTyping = false;
        // Frame 0 is the portrait's resting face.
        portraitImage.sprite = curPortrait[0];
        textComponent.text = messages[currentlyDisplayingText];
    }


    IEnumerator AnimateText()
    {
        textIsTyping = true;
        // The loop runs one past the length so the last pass shows the whole line. For example,
        // "Hi" shows "", "H", then "Hi".
        for (int i = 0; i < messages[currentlyDisplayingText].Length + 1; ++i)
        {
            if (i < messages[currentlyDisplayingText].Length)
            {
                // Plays a click for each non-space character. The final, extra pass plays none.
                if (!messages[currentlyDisplayingText][i].Equals(' '))
                {
                    GetComponent<AudioSource>().Play();
                }
            }

            textComponent.text = messages[currentlyDisplayingText].Substring(0, i);
            // Uses scaled time, so typing halts while the time scale is 0.
            yield return new WaitForSeconds(.06f);
        }

        textIsTyping = false;

        if (!disablePlayerControl)
        {
            // Called by name after autoDelay seconds. A new dialogue event cancels it.
            Invoke("SkipToNextText", autoDelay);
        }
    }

    IEnumerator AnimatePortrait()
    {
        while (textIsTyping)
        {
            ++portraitIndex;
            // Wraps back to the first frame, also when a portrait with fewer frames came in.
            if (portraitIndex >= curPortrait.Length)
            {
                portraitIndex = 0;
            }
            portraitImage.sprite = curPortrait[portraitIndex];
            yield return new WaitForSeconds(.1f);
        }
        portraitImage.sprite = curPortrait[0];
    }

    void SetTextTransformForNoPortrait()
    {

    }
}
