/*
 * Walks the in-game menu through one session. Escape opens it and stops time, Settings scales its
 * panel in, and Continue closes the menu and restores the time scale. Exit opens a confirmation
 * window: its No closes the window, and its Yes loads the main menu with time running again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 5: the in-game menu in the level, opened by the player's Escape.</summary>
public class InGameMenuTests : GameFolder
{
    [Fact]
    public void EscapePausesContinueResumesSettingsOpensAndExitAsksThenLoadsTheMenu()
    {
        Level();
        var menu = Object.FindObjectOfType<InGameMenu>();
        Program.Run("key Escape");
        Assert.True(menu._IsOpen);
        Assert.Equal(0, Time.timeScale);

        Program.Click("Settings");
        Frames(0.5f);
        // Half a second lets the settings panel reach full scale; the same wait after Continue
        // lets the panel disappear.
        Assert.Equal(1, GameObject.Find("Panel").transform.localScale.x);
        Program.Click("Continue");
        Assert.False(menu._IsOpen);
        Assert.Equal(1, Time.timeScale);
        Frames(0.5f);
        Assert.Null(GameObject.Find("Panel"));

        Program.Run("key Escape");
        Program.Click("Exit");
        Program.Click("ExitNo");
        Frames(0.2f);
        Assert.False(menu._ExitWindow.gameObject.activeSelf);
        Program.Click("Exit");
        Assert.Equal("Yes", Program.Find<Text>("ExitYes").text);
        Program.Click("ExitYes");
        Frames(0.1f);
        Assert.Equal("Mainmenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Play", Program.Find<Text>("Play").text);
        Assert.Equal("Exit", Program.Find<Text>("Exit").text);
    }
}
