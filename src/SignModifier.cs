using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides every direct child together; the Text in those children shows the message.
/// </summary>
public class SignModifier : MonoBehaviour {

    GameObject[] children;
    // Use this for initialization
    void Start()
    {
        int childCount = transform.childCount;
        children = new GameObject[childCount];

        for (int i = 0; i < childCount; ++i)
        {
            children[i] = transform.GetChild(i).gameObject;
        }

        // Starts hidden until a sign activates it.
        Deactivate();
    }

    public void Activate(string message)
    {
        //Set all children to visible
        foreach (GameObject child in children)
        {
            child.SetActive(true);
        }

        //Set the message to the input message
        GetComponentInChildren<Text>().text = message;
    }

    public void Deactivate()
    {
        //Set all children to not be visible
        foreach (GameObject child in children)
        {
            child.SetActive(false);
        }
    }
}
