/*
 * Checks score rules through ScoreNumberController's and HighScoreController's static calls and
 * the ScoreNumber and HighScoreNumber texts, each test on a freshly loaded castle scene.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Score rules: running points, the score texts and the high score.
/// </summary>
public class ScoreTests
{
    /// <summary>
    /// Holds the player for one frame at each whole x from 2 to 13, high above tiles and pickups,
    /// so the returned score gain comes only from distance covered.
    /// </summary>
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
        // After one door those twelve units give 2 points, and after building that level and
        // taking its door they give 4.
        Assert.Equal(2, RunningPointsOverTwelveUnits());
        Play.BuildWholeLevel();
        Play.NextLevel();
        Assert.Equal(4, RunningPointsOverTwelveUnits());
        Play.NoErrors();
    }

    [Fact]
    public void ScoresShowSevenDigitsAndNeverGoBelowZero()
    {
        Play.Scene(Scenes.Castle);
        ScoreNumberController.gainScorePoints(42);
        Assert.Equal("0000042", Play.Text("ScoreNumber"));
        ScoreNumberController.loseScorePoints(100);
        Assert.Equal("0000000", Play.Text("ScoreNumber"));
        Assert.Equal(0, ScoreNumberController.getScoreNumber());
        // An eight-digit score is shown in full, so seven digits is a minimum width, not a cap.
        ScoreNumberController.gainScorePoints(12345678);
        Assert.Equal("12345678", Play.Text("ScoreNumber"));
        HighScoreController.setHighScore(-5);
        Assert.Equal("0000000", Play.Text("HighScoreNumber"));
        Assert.Equal(0, HighScoreController.getHighScore());
        Play.NoErrors();
    }

    [Fact]
    public void TheHighScoreStaysWhenNotBeaten()
    {
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Play.PrefsFile));
        // A high score of 1000 is saved before loading, and keepPrefs stops Scene from deleting
        // that file.
        System.IO.File.WriteAllText(Play.PrefsFile, "High Score=1000\n");
        Play.Scene(Scenes.Castle, keepPrefs: true);
        Assert.Equal("0001000", Play.Text("HighScoreNumber"));
        ScoreNumberController.gainScorePoints(500);
        // Losing all health resets the score to zero, and the 500 points earned leave the saved
        // 1000 in place.
        Play.Player.DecrementHealth(1000);
        Play.Frames(1);
        Assert.Equal("0000000", Play.Text("ScoreNumber"));
        Assert.Equal("0001000", Play.Text("HighScoreNumber"));
        Play.NoErrors();
    }
}
