using UnityEngine;

/// <summary>
/// MapGeneration places this ahead of the player: walking into it builds the next sections of the
/// level, once, and then it removes itself.
/// </summary>
public class WorldBuildingTrigger : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            GameObject.Find("MapGenerator").GetComponent<MapGeneration>().CreateMoreWorld();
            Destroy(gameObject);
        }
    }
}
