using UnityEngine;

/*
 * Root interface for all characters that can take damage
 */
public interface BasicCharacter
{
    //decrement health
    void DecrementHealth(int damage);
}
