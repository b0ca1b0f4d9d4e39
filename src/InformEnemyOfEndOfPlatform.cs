using UnityEngine;

public class InformEnemyOfEndOfPlatform : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Turns back only tagged enemies that have BasicWalkingEnemy; others pass through.
        if(other.gameObject.tag.Equals("Enemy") && other.GetComponent<BasicWalkingEnemy>() != null)
        {
            other.GetComponent<BasicWalkingEnemy>().TurnAround();
        }
    }
}
