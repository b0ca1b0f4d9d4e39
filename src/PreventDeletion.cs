using UnityEngine;

public class PreventDeletion : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // This object and its children survive scene loads.
        DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
