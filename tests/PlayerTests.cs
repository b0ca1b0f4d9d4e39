/*
 * Exercises spell selection, attack cooldowns and damage rules on the castle scene, reading the
 * item window's sprite name, the attack timestamps and the health field after scripted input. Each
 * Cycle call holds the AbilityCycle axis for one frame, so it is a single swap attempt.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The player's rules: spell cycling and cooldowns, damage immunity.
/// </summary>
public class PlayerTests
{
    static void Cycle(float direction)
    {
        Input.SetAxis("AbilityCycle", direction);
        Play.Frames(1);
        Input.SetAxis("AbilityCycle", 0);
    }

    [Fact]
    public void CyclingSkipsLockedSpellsWrapsAndWaitsBetweenSwaps()
    {
        Play.Scene(Scenes.Castle);
        Play.Seconds(0.5f);
        // With Fireball still locked, cycling down is expected to leave the basic attack selected.
        Cycle(-1);
        Assert.Equal("Basic attack", Play.Image("ItemWindow"));
        Play.Player.GetComponent<Abilities>().AttainFireball();
        Play.Seconds(0.3f);
        Cycle(-1);
        Assert.Equal("Fireball", Play.Image("ItemWindow"));
        // A swap right after another is expected to be refused, so Fireball stays selected until
        // after the 0.3-second wait.
        Cycle(-1);
        Assert.Equal("Fireball", Play.Image("ItemWindow"));
        Play.Seconds(0.3f);
        Cycle(-1);
        Assert.Equal("Basic attack", Play.Image("ItemWindow"));
        Play.Seconds(0.3f);
        Cycle(1);
        Assert.Equal("Fireball", Play.Image("ItemWindow"));
        Play.NoErrors();
    }

    [Fact]
    public void EachSpellWaitsOutItsOwnCooldown()
    {
        Play.Scene(Scenes.Castle);
        Abilities abilities = Play.Player.GetComponent<Abilities>();
        Play.Seconds(0.2f);
        Play.Press("Fire1");
        // The first press, about 0.2 s after loading, must not fire and leaves the timestamp at 0.
        // The next press does fire, and of the two that follow, each about 0.2 s later, only the
        // second fires again.
        Assert.Equal(0f, abilities.timeOfLastBasicAttack);
        Play.Seconds(0.2f);
        Play.Press("Fire1");
        float shot = abilities.timeOfLastBasicAttack;
        Assert.True(shot > 0);
        Play.Seconds(0.2f);
        Play.Press("Fire1");
        Assert.Equal(shot, abilities.timeOfLastBasicAttack);
        Play.Seconds(0.2f);
        Play.Press("Fire1");
        Assert.True(abilities.timeOfLastBasicAttack > shot);

        abilities.AttainFireball();
        Cycle(-1);
        Play.Seconds(0.5f);
        Play.Press("Fire1");
        shot = abilities.timeOfLastFireball;
        Assert.True(shot > 0);
        // Fireball's cooldown is expected to outlast the 0.7 s wait plus the press frames but end
        // within the further 0.4 s.
        Play.Seconds(0.7f);
        Play.Press("Fire1");
        Assert.Equal(shot, abilities.timeOfLastFireball);
        Play.Seconds(0.4f);
        Play.Press("Fire1");
        Assert.True(abilities.timeOfLastFireball > shot);
        Play.NoErrors();
    }

    [Fact]
    public void AHitGivesImmunityButAFallStillKills()
    {
        Play.Scene(Scenes.Castle);
        Player player = Play.Player;
        player.DecrementHealth(10);
        Assert.Equal(90, player.playerHealth);
        // A second hit 0.15 s after the first is ignored, and hits count again after a further 0.6
        // s.
        Play.Seconds(0.15f);
        player.DecrementHealth(10);
        Assert.Equal(90, player.playerHealth);
        Play.Seconds(0.6f);
        player.DecrementHealth(10);
        Assert.Equal(80, player.playerHealth);

        player.EnableDamageImmunity();
        Play.Spawn("FallingDeath", -80, -20);
        Play.MovePlayer(-80, -19);
        Play.Frames(1);
        // Even with immunity on, touching FallingDeath sends the player back to the spawn point
        // with health at 100.
        Assert.Equal(player.spawnLocation, player.transform.position);
        Assert.Equal(100, player.playerHealth);
        Play.NoErrors();
    }
}
