/*
 * Drives a tutorial character that speaks through two text box events. SetTriggered sends three
 * intro lines with portrait 0 and player control taken. Any object entering its trigger is
 * destroyed. At most once per four seconds, that also sends an angry line with portrait 1, which
 * advances by itself. CalmDown then ends the angry animation.
 */
using UnityEngine;

public class TutorialCrowScript : MonoBehaviour
{

    public LayerMask layerMask;

    public TextBoxEvent tutEvent;

    public TextBoxEvent angryEvent;

    private string[] tutStrings;
    private string[] angryStrings;

    private float timeStamp;

    private float angryCooldownTime = 4f;

    private Animator anim;

    void Start()
    {
        tutStrings = new string[3];
        tutStrings[0] = "Oh, hey look. Another wizard. This castle's weird. You won't stand a chance in here without my help.";
        tutStrings[1] = "I put together a nice tutorial just for such an occasion.";
        tutStrings[2] = "That portal behind you will lead you there. Check it out, I tried real hard on it.";
        angryStrings = new string[1];
        angryStrings[0] = "STOP THAT!!!";
        anim = GetComponent<Animator>();
    }

    void SetTriggered()
    {
        tutEvent.Invoke(tutStrings, 0, true, true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Destroyed before the cooldown check, so objects are removed even while the crow is
        // calming down.
        Destroy(other.gameObject);
        if (timeStamp <= Time.time)
        {
            angryEvent.Invoke(angryStrings, 1, false, false);
            anim.SetBool("IsAngry", true);
            Invoke("CalmDown", angryCooldownTime);
            // timeStamp starts at 0, so the first hit always gets a reaction.
            timeStamp = Time.time + angryCooldownTime;
        }
    }

    void CalmDown()
    {
        anim.SetBool("IsAngry", false);
    }
}
