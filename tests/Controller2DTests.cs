/*
 * Builds bare boxes with a BoxCollider2D on chosen layers, then moves a Controller2D box among
 * them and checks where each move stops and what its collision record holds. Mover calls
 * Engine.Reset before it builds anything, so each test has to make its mover first; boxes made
 * before that call would be cleared.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Rules of the raycast box controller that the player and every enemy move with.
/// </summary>
public class Controller2DTests
{
    /// <summary>
    /// These are layer numbers for the two masks; the mover itself goes on layer 9, which neither
    /// mask includes.
    /// </summary>
    const int Ground = 8, Enemy = 10;

    static GameObject Box(string name, float x, float y, int layer)
    {
        GameObject go = new GameObject(name) { layer = layer };
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static Controller2D Mover(float x, float y)
    {
        Engine.Reset();
        Controller2D c = Box("mover", x, y, 9).AddComponent<Controller2D>();
        c.collisionMask = 1 << Ground;
        c.canHurtCollisionMask = 1 << Enemy;
        return c;
    }

    [Fact]
    public void WallStopsTheMoveShortOnEitherSide()
    {
        Controller2D c = Mover(0, 0);
        Box("right wall", 3, 0, Ground);
        Box("left wall", -3, 0, Ground);
        c.Move(new Vector3(5, 0, 0));
        Assert.True(c.collisions.right);
        // With unit boxes, the wall's near face is at 2.5 and the mover's half width is 0.5, so
        // the mover's centre stops at 2.
        Assert.Equal(2f, c.transform.position.x, 3);
        c.Move(new Vector3(-5, 0, 0));
        Assert.True(c.collisions.left);
        Assert.False(c.collisions.right);
        Assert.Equal(-2f, c.transform.position.x, 3);
    }

    [Fact]
    public void TouchingAHurtBoxGivesTheEnemyAndItsDamage()
    {
        Controller2D c = Mover(0, 0);
        GameObject enemy = Box("enemy", 2, 0, Enemy);
        enemy.AddComponent<BasicEnemyController>().damage = 15;
        // At 0.2 the mover's right face (0.7) is short of the enemy's left face (1.5); the move to
        // 1.1 brings that face to 1.6.
        c.Move(new Vector3(0.2f, 0, 0));
        Assert.False(c.collisions.enemy);
        c.Move(new Vector3(0.9f, 0, 0));
        Assert.True(c.collisions.enemy);
        Assert.Same(enemy, c.collisions.detectedObject);
        Assert.Equal(15, c.collisions.enemyDamage);
        // A hurt box is reported apart from walls and floors, so AnyCollisions stays false.
        Assert.False(c.collisions.AnyCollisions());

        // The box's underside is 0.02 above the mover's top, yet a zero move still finds it; it
        // has no BasicEnemyController, so the damage reads 0.
        GameObject trap = Box("no controller", 1, 1.02f, Enemy);
        enemy.SetActive(false);
        c.Move(Vector3.zero);
        Assert.Same(trap, c.collisions.detectedObject);
        Assert.Equal(0, c.collisions.enemyDamage);
    }
}
