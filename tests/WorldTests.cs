using UnityEngine;
using Xunit;

/// <summary>
/// Level building: the world-building trigger, MapGeneration's per-level values and
/// CreateWorldSection's grid.
/// </summary>
public class WorldTests
{
    [Fact]
    public void WalkingIntoTheTriggerBuildsTheNextSectionsAndThenTheDoor()
    {
        Play.Scene(Scenes.Castle);
        Play.NextLevel();
        Assert.Equal(5, Play.All<CreateWorldSection>().Count);
        Assert.Single(Play.All<WorldBuildingTrigger>());
        Assert.Null(Play.Find("Door"));
        Play.BuildWholeLevel();
        Assert.Equal(10, Play.All<CreateWorldSection>().Count);
        Assert.Empty(Play.All<WorldBuildingTrigger>());
        Assert.NotNull(Play.Find("Door"));
        Play.NoErrors();
    }
}
