/*
 * Raises events when an object tagged Player enters or leaves this trigger. Entering passes the
 * message and leaving passes nothing. Start first turns each # into a line break, so listeners get
 * multi-line text.
 */
using UnityEngine;

public class SignController : MonoBehaviour {

    public string message;

    public UnityEngine.Events.UnityEvent signDeactivationEvent;

    public SignEvent signActivationEvent;


    // Use this for initialization
    void Start () {
        ProcessMessage();
	}
	
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player"){
            signActivationEvent.Invoke(message);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            signDeactivationEvent.Invoke();
        }
    }

    private void ProcessMessage()
    {
        message = message.Replace('#', '\n');
    }

}
