using UnityEngine;
using Xunit;

/// <summary>
/// Enemy rules: damage, colours, movement and points.
/// </summary>
public class EnemyTests
{
    [Fact]
    public void FlyingEnemiesTakeTheirColourBackHalfASecondAfterAHit()
    {
        Play.Scene(Scenes.Castle);
        GameObject[] flying = Play.Find("TrapAndEnemyHolder").GetComponent<TrapAndEnemyHolder>().enemyHolder;
        foreach (GameObject prefab in new[] { flying[1], flying[2] })
        {
            SpriteRenderer enemy = UnityEngine.Object.Instantiate(prefab, new Vector3(-70, -10, 0), Quaternion.identity).GetComponent<SpriteRenderer>();
            Play.Frames(1);
            enemy.GetComponent<BasicEnemyController>().DecrementHealth(10);
            Assert.Equal(Color.red, enemy.color);
            Play.Seconds(0.6f);
            Assert.Equal(Color.white, enemy.color);
        }
        Play.NoErrors();
    }
}
