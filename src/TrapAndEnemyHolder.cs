using UnityEngine;

public class TrapAndEnemyHolder : MonoBehaviour {
	public GameObject[] enemyHolder;
	
	public GameObject getEnemy() {
		// Integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
		// picked.
		return enemyHolder[Random.Range(0, enemyHolder.Length)];
	}
 }
