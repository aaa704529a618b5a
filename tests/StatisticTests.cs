/*
 * Load sets StatisticMenu.SceneID before loading the Statistic scene, so this static value picks
 * the ending picture: 1 shows Dead and 0 shows Rescued. The Menu button starts disabled and works
 * after 1.5 s. The Leaderboard window scales in, then back out to an inactive panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 20: the Statistic scene as the end of a run loads it (the score: SteamTests).</summary>
public class StatisticTests : GameFolder
{
    static void Load(int sceneID)
    {
        StatisticMenu.SceneID = sceneID;
        Scenes.Register();
        SceneManager.LoadScene("Statistic");
        Frames(0.1f);
    }

    [Fact]
    public void TheEndingPictureFollowsTheSceneIDAndMenuGoesBackOnceFadedIn()
    {
        Load(1);
        Assert.True(GameObject.Find("Dead") != null);
        Assert.True(GameObject.Find("Rescued") == null);
        var menu = Program.Find<Button>("Menu");
        Assert.False(menu.interactable);
        Frames(1.5f);
        Program.Click("Menu");
        Assert.Equal("Mainmenu", SceneManager.GetActiveScene().name);

        Load(0);
        Assert.True(GameObject.Find("Rescued") != null);
        Assert.True(GameObject.Find("Dead") == null);
    }

    [Fact]
    public void TheStatisticWindowOpensAndCloses()
    {
        Load(0);
        Program.Click("Leaderboard");
        // Found right after the click while the panel is active, since GameObject.Find skips
        // inactive objects.
        var panel = GameObject.Find("Panel").transform;
        Frames(0.5f);
        Assert.Equal(1f, panel.localScale.x);
        Program.Click("Close");
        Frames(0.5f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(0f, panel.localScale.x);
    }
}
