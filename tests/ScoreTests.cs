using UnityEngine;
using Xunit;

/// <summary>
/// Score rules: running points, the score texts and the high score.
/// </summary>
public class ScoreTests
{
    static int RunningPointsOverTwelveUnits()
    {
        int before = ScoreNumberController.getScoreNumber();
        for (int x = 2; x <= 13; x++) Play.Hover(x, 1);
        return ScoreNumberController.getScoreNumber() - before;
    }

    [Fact]
    public void RunningPointsComeFasterAtHigherLevels()
    {
        Play.Scene(Scenes.Castle);
        Play.NextLevel();
        Assert.Equal(2, RunningPointsOverTwelveUnits());
        Play.BuildWholeLevel();
        Play.NextLevel();
        Assert.Equal(4, RunningPointsOverTwelveUnits());
        Play.NoErrors();
    }
}
