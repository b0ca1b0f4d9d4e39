/*
 * Drives the title and castle scenes through Escape and Pause presses, checking the loaded scene,
 * the time scale, the absence of any escape menu and the paused text's alpha.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Pause toggling between the castle's pause button and the kept Escape handler.
/// </summary>
public class PauseTests
{
    [Fact]
    public void EscapeIsIgnoredOnTheTitleAndResumesFromAnyOtherPause()
    {
        Play.Scene(Scenes.Title);
        Play.Key("escape");
        Assert.Equal(Scenes.Castle, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find("EscapeMenu"));

        CanvasRenderer menu = Play.Find("PausedText").GetComponent<CanvasRenderer>();
        Play.Press("Pause");
        // Escape while the paused text shows must neither open a menu nor hide that text; only the
        // second Pause press hides it.
        Play.Key("escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find("EscapeMenu"));
        Assert.Equal(1f, menu.GetAlpha());
        Play.Press("Pause");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, menu.GetAlpha());
        Play.NoErrors();
    }
}
