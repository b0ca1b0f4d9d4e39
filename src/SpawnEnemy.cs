/*
 * At Start, spawns one enemy from the prefab only if the player is more than 5 units away on x,
 * and links the enemy back to this spawner.
 */
using UnityEngine;

public class SpawnEnemy : MonoBehaviour {

	public GameObject enemyPrefab;
	public GameObject enemy;
	public GameObject player;

	// Use this for initialization
	void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        Spawn();
	}
	
	private void Spawn()
    {	
        if (Mathf.Abs(player.transform.position.x - transform.position.x) > 5f)
        {
			enemy = Instantiate(enemyPrefab, transform.position, transform.rotation);
			enemy.GetComponent<BasicEnemyController>().spawnPoint = this.gameObject;
		}
    }

	public void DestroyAndSetSpawnInGivenTime(float time)
	{
		// The delayed respawn repeats the same distance check, so it may spawn nothing.
		Invoke ("Spawn", time);
		Destroy (enemy);
	}
}
