using UnityEngine;

public class Portal : MonoBehaviour {

    private GameObject player;

	// Use this for initialization
	void Start () {
        player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
        // Any frame the player is within 2 units loads the win scene.
        if (Vector2.Distance(player.transform.position, transform.position) < 2.0f)
        {
            Application.LoadLevel("YouWin");
        }
	}
}
