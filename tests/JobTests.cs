using UnityEngine;
using Xunit;

/// <summary>
/// One test a job (../shared/jobs.md), through the example's scenes as the game is played.
/// </summary>
public class JobTests
{
    [Fact]
    public void Job01_AKeyOnTheTitleLoadsTheCastleWhereThePlayerStandsWalksAndJumps()
    {
        Play.Scene(Scenes.Title);
        Play.Key("x");
        Assert.Equal(Scenes.Castle, Application.loadedLevel);
        Play.Frames(10);
        Vector3 start = Play.Position("Player");
        Assert.Equal(-16.6f, start.y, 2);
        Play.Walk(1, 8);
        Assert.True(Play.Position("Player").x > start.x + 0.5f);
        Input.SetButton("Jump", true);
        Play.Frames(8);
        Assert.True(Play.Position("Player").y > start.y + 2);
        Play.NoErrors();
    }
}
