/*
 * The constructor registers and loads the main menu, so each test starts from a freshly loaded
 * menu and clicks its buttons by name. The tests cover the fade, the first Play that goes through
 * the info list, and a later Play that skips the list and moves the level counter on. They also
 * cover the Info button and Exit.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 2: the main menu as the host starts it, clicked through the host's commands.</summary>
public class MainMenuTests : GameFolder
{
    public MainMenuTests()
    {
        Scenes.Register();
        SceneManager.LoadScene("Mainmenu");
        Frames(0.1f);
    }

    [Fact]
    public void FadeEndsAndFirstPlayShowsTheInfoListThenLoadsTheLevel()
    {
        Assert.True(GameObject.Find("Fade") != null);
        Frames(2.5f);
        Assert.True(GameObject.Find("Fade") == null);

        Program.Click("Play");
        Frames(0.5f);
        Assert.True(Object.FindObjectOfType<InfoList>() != null);
        Assert.Equal("Mainmenu", SceneManager.GetActiveScene().name);

        Program.Click("Close");
        Frames(0.1f);
        Assert.Equal("LVL 1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("PreL"));
    }

    [Fact]
    public void LaterPlayGoesStraightOnAndTheLevelsComeRound()
    {
        // With the info list already seen and PreL at 3, Play goes to the scene named LVL and PreL
        // comes round to 0.
        PlayerPrefs.SetInt("InfoList", 1);
        PlayerPrefs.SetInt("PreL", 3);
        Program.Click("Play");
        Assert.True(Object.FindObjectOfType<InfoList>() == null);
        Frames(0.1f);
        Assert.Equal("LVL", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("PreL"));
    }

    [Fact]
    public void InfoButtonShowsOneInfoList()
    {
        Program.Click("Info");
        Program.Click("Info");
        Assert.Single(Object.FindObjectsOfType<InfoList>());
    }

    [Fact]
    public void ExitQuitsAndWritesTheConfig()
    {
        // The file is deleted first, so the check proves that Exit wrote it.
        File.Delete("SavedData/config.uni");
        Program.Click("Exit");
        Assert.True(EngineHost.Quitting);
        Assert.Contains("[Graphics]", File.ReadAllText("SavedData/config.uni"));
    }
}
