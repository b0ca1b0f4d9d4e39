/*
 * Kills the player on contact; immunity is cleared first so the huge damage value is not ignored.
 */
using UnityEngine;

public class FallingDeath : MonoBehaviour {

    protected int damage = 10000000;

    void OnTriggerEnter2D(Collider2D other){
        if (other.gameObject.tag.Equals("Player"))
        {
            other.gameObject.GetComponent<Player>().DisableDamageImmunity();
            other.gameObject.GetComponent<Player>().DecrementHealth(damage);
        }
    }
}
