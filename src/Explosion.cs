/*
 * Area blast that lives 0.5 s while its scale widens by 0.6 per step. It deals 150 damage, set in
 * Start over any Inspector value, to each enemy whose collider enters its trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public LayerMask enemyCollisionMask;

    public float fireballRadius;

    BasicEnemyController enemy;

    public int damage;
    void Start() {
        damage = 150;
        Invoke("DeleteExplosion", 0.5f);
        StartCoroutine("Grow");
    }

    void DeleteExplosion() {
        Destroy(gameObject);
    }

    IEnumerator Grow() {
        while (true) {
            transform.localScale += new Vector3(0.6f, 0.6f, 0);
            // WaitForSeconds resumes at most once per frame, so in practice the blast grows one
            // step per frame.
            yield return new WaitForSeconds(0.005f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        BasicEnemyController enemy = other.gameObject.GetComponent<BasicEnemyController>();
        if (enemy != null) {
            enemy.DecrementHealth(damage);
        }
    }

}
