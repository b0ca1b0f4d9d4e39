/*
 * Spawns or finds enemies in the castle scene through Play, runs frames or seconds, and checks
 * tint, walking, chasing, dropping, shooting and patrol against fixed positions and times. Each
 * test loads the castle first and ends with Play.NoErrors.
 */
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
            // One frame lets the new copy start up before it is hit.
            Play.Frames(1);
            enemy.GetComponent<BasicEnemyController>().DecrementHealth(10);
            Assert.Equal(Color.red, enemy.color);
            // At 0.6 seconds the half-second red tint is over.
            Play.Seconds(0.6f);
            Assert.Equal(Color.white, enemy.color);
        }
        Play.NoErrors();
    }

    [Fact]
    public void WalkersGoAtTheirLevelsSpeedAndTurnAtTheEndOfAPlatform()
    {
        Play.Scene(Scenes.Castle);
        BasicWalkingEnemy walker = Play.Spawn("WalkingEnemy", -140, -17).GetComponent<BasicWalkingEnemy>();
        walker.InitializeEnemy(5, -6, 13);
        Play.Frames(1);
        // Heading right from -140, the walker covers one unit in the first quarter second, before
        // it reaches the end-of-platform marker at -138.
        walker.direction = 1;
        Play.Spawn("EndOfPlatform", -138, -20);
        Play.Seconds(0.25f);
        Assert.Equal(-139f, walker.transform.position.x, 0.1f);
        Play.Seconds(0.25f);
        // By the next quarter second it has met the marker, turned round and flipped 180 degrees
        // about y.
        Assert.Equal(-1, walker.direction);
        Assert.False(walker.facingRight);
        Assert.Equal(180f, walker.transform.eulerAngles.y, 1);
        Play.Seconds(0.25f);
        // Heading left again, it is back under -138.7.
        Assert.True(walker.transform.position.x < -138.7f);
        Play.NoErrors();
    }

    [Fact]
    public void GroundEnemiesChaseHopAndTheSlimeDropsFromTheRoofWhenThePlayerIsNear()
    {
        Play.Scene(Scenes.Castle);
        Transform slime = Play.Find("SlimeSpawner").GetComponent<SpawnEnemy>().enemy.transform;
        Transform snake = Play.Find("SnakeSpawner").GetComponent<SpawnEnemy>().enemy.transform;
        Transform jumper = Play.Find("JumpingSpawner").GetComponent<SpawnEnemy>().enemy.transform;
        float snakeX = snake.position.x;
        Play.Seconds(2);
        // In two seconds the snake travels more than a unit left, while the slime hangs on the
        // roof at -0.95.
        Assert.True(snake.position.x < snakeX - 1);
        Assert.Equal(-0.95f, slime.position.y, 0.05f);
        float low = jumper.position.y, high = low;
        // With the player two units left of the slime, the slime drops to the floor at -17.05
        // within 45 frames; over those frames the jumper's height range shows a hop of more than
        // one unit.
        Play.MovePlayer(slime.position.x - 2, -16.6f);
        for (int i = 0; i < 45; i++)
        {
            Play.Frames(1);
            low = Mathf.Min(low, jumper.position.y);
            high = Mathf.Max(high, jumper.position.y);
        }
        Assert.Equal(-17.05f, slime.position.y, 0.05f);
        Assert.True(high - low > 1);
        // Once the player is twelve units away, the slime climbs back to the roof within three
        // seconds.
        Play.MovePlayer(slime.position.x - 12, -16.6f);
        Play.Seconds(3);
        Assert.Equal(-0.95f, slime.position.y, 0.05f);
        Play.NoErrors();
    }

    [Fact]
    public void FlyersHeadForThePlayerAndTheirShotsHurtIt()
    {
        Play.Scene(Scenes.Castle);
        Play.MovePlayer(-120, -16.6f);
        Play.Frames(1);
        GameObject ram = Play.Spawn("RammingEnemy", -130, -8);
        ram.GetComponent<BasicRammingEnemy>().InitializeEnemy(4, -30, 10);
        Play.Frames(1);
        // The rammer must close more than three units of its starting distance in one second.
        float distance = Vector2.Distance(ram.transform.position, Play.Position("Player"));
        Play.Seconds(1);
        Assert.True(Vector2.Distance(ram.transform.position, Play.Position("Player")) < distance - 3);
        Object.Destroy(ram);
        int health = Play.Player.playerHealth;

        BasicProjectileEnemy shooter = Play.Spawn("ProjectileEnemy", -110, -16).GetComponent<BasicProjectileEnemy>();
        shooter.InitializeEnemy(50, -30, 10);
        Play.Frames(1);
        // At speed zero the shooter stays ten units from the player. Within 2.2 seconds one of its
        // shots lands for 10 damage and sits under ProjectileParent.
        shooter.moveSpeed = 0;
        Play.Seconds(2.2f);
        Assert.Equal(health - 10, Play.Player.playerHealth);
        Assert.Equal(Play.Find("ProjectileParent").transform, Play.All<EnemyProjectileFunction>()[0].transform.parent);

        // A shot that passes just over the player's head hits it too
        Object.Destroy(shooter.gameObject);
        Play.Seconds(1);
        health = Play.Player.playerHealth;
        // Fired six units behind the player and 1.2 above its centre, the shot must reach the
        // player within 1.5 seconds.
        GameObject shot = Object.Instantiate(shooter.projectile, Play.Position("Player") + new Vector3(-6, 1.2f, 0), Quaternion.identity);
        shot.GetComponent<EnemyProjectileFunction>().InitializeProjectile(7);
        Play.Seconds(1.5f);
        Assert.Equal(health - 10, Play.Player.playerHealth);
        Play.NoErrors();
    }

    [Fact]
    public void TheTrapPatrolsItsArea()
    {
        Play.Scene(Scenes.Castle);
        Transform trap = Play.Find("BasicTrap").transform;
        float left = trap.position.x, right = left;
        for (int i = 0; i < 150; i++)
        {
            Play.Frames(1);
            left = Mathf.Min(left, trap.position.x);
            right = Mathf.Max(right, trap.position.x);
            // The trap keeps its height of -11 on every frame while it travels between -67 and
            // -63.
            Assert.Equal(-11f, trap.position.y);
        }
        Assert.Equal(-67f, left, 1);
        Assert.Equal(-63f, right, 1);
        Play.NoErrors();
    }
}
