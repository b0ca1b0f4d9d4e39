using UnityEngine;

public class GameOver : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{	

	}

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown("enter") || Input.GetKeyDown("return"))
		{
			Application.LoadLevel(0);
		}
	}
}
