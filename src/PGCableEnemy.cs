using UnityEngine;

/// <summary>
/// Enemies that procedural generation can place on tiles.
/// </summary>
public interface PGCableEnemy
{
    /*
     * The minimum height is the level on which on this current in game tile map an enemey can be generated on
     * The maximum height is the level on which on this current in game tile map an enemy can be generated on
     */
    void InitializeEnemy(int difficultyLevel, int minHeight, int maxHeight);


    /*Method that returns whether this particular PGCable Enemy can spawn on that tile. Depends on the type of
     * enemy: e.g., a flying enemy might not care what kind of ground there is when it spawns in
     */
    bool canBeSpawnedOnTile(int tileNumber);
}
