/*
 * Spawned guard that grows after it is created: 25 steps of 0.5 scale, one every 0.05 s, add 12.5
 * to x and y over about 1.25 s, and then it keeps that size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasicPlayerGuard : MonoBehaviour
{
    // Start is called before the first frame update
    void Start() {
        StartCoroutine("Grow");
    }

    IEnumerator Grow() {
        for (int i = 0; i < 25; i++)
        {
            transform.localScale += new Vector3(0.5f, 0.5f, 0);
            yield return new WaitForSeconds(0.05f);
        }
    }

}
