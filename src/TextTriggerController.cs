/*
 * Fires once when an object tagged Player enters the box trigger. It sends SetTriggered up the
 * parent chain, then disables its own collider so later entries do nothing.
 */
using UnityEngine;

public class TextTriggerController : MonoBehaviour {

    BoxCollider2D col;

    // Use this for initialization
    void Start () {
        col = GetComponent<BoxCollider2D>();
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            SendMessageUpwards("SetTriggered");
            col.enabled = false;
        }
    }
	
}
