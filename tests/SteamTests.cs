using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// SteamController with Steam absent: the run's score reaches the Statistic scene, achievements and
/// stats send nothing, and the nightmares setting is kept in config.uni.
/// </summary>
public class SteamTests : GameFolder
{
    const string Config = ".\\SavedData\\config.uni";

    // The kept object as the host makes it: the config file, its reader, Steam.
    static void Start()
    {
        EngineHost.BeginLoad();
        var go = new GameObject("SteamObj");
        go.AddComponent<IniUniFiles>();
        go.AddComponent<ConfigController>();
        go.AddComponent<SteamController>();
        go.AddComponent<SteamManager>();
        Object.DontDestroyOnLoad(go);
        EngineHost.EndLoad();
        Frames(0.1f);
    }

    [Fact]
    public void StatisticShowsTheRunsScoreWithoutSteam()
    {
        Player player = null;
        SceneManager.Register("LVL", () =>
        {
            player = new GameObject("Player").AddComponent<Player>();
            player.enabled = false;
        });
        Text score = null;
        SceneManager.Register("Statistic", () =>
        {
            var m = new GameObject("StatisticMenu").AddComponent<StatisticMenu>();
            m._FinalTry = new GameObject("FinalTry");
            m._FinalShit = new GameObject("FinalShit");
            m._Fade = new GameObject("Fade").AddComponent<Image>();
            m._MenuButton = new GameObject("Menu").AddComponent<Button>();
            m._LoadBar = new GameObject("LoadBar").AddComponent<RectTransform>();
            m._ThisScoreTextBG = new GameObject("ScoreBG").AddComponent<Image>();
            m._ThisScoreText = score = new GameObject("Score").AddComponent<Text>();
        });
        Start();

        // The run: the Player's score list, then the end loads Statistic, where no Player is.
        SceneManager.LoadScene("LVL");
        Frames(0.1f);
        player.SetPSS(1);
        player.SetPSS(1);
        player.SetPSS(-1);
        player.SetPSS(15);
        Frames(0.1f);
        SceneManager.LoadScene("Statistic");
        Frames(0.1f);

        Assert.True(player == null);
        Assert.Equal(loc_settext.GetText("CurrentScore") + ": 16", score.text);
    }

    [Fact]
    public void AchievementsAndStatsWithoutSteamSendNothing()
    {
        Start();
        var sc = Object.FindObjectOfType<SteamController>();

        // The stand-in throws on any call into Steam, so these pass only if nothing is sent.
        sc.AchievementManager("ACHIEVEMENT_8");
        sc.StatManager("stat_Fish", 1);
    }

    // Job 4: the settings window's box shows the setting read from config.uni, and a change of it
    // is saved there.
    [Fact]
    public void NightmaresSettingIsSavedAndReadAtTheNextStart()
    {
        Assert.True(OpenSettings().isOn);
        Assert.True(GameSettings._GetNM());

        Program.Run("set Nightmares false");
        Assert.Contains("NM=False", File.ReadAllText(Config));
        // Quitting saves config.uni again from ConfigController's copy, which must be the same.
        Application.Quit();
        Assert.Contains("NM=False", File.ReadAllText(Config));

        typeof(GameSettings).GetField("_Nightmares", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        EngineHost.Reset();
        Assert.False(OpenSettings().isOn);
        Assert.False(GameSettings._GetNM());

        Program.Run("set Nightmares true");
        Assert.Contains("NM=True", File.ReadAllText(Config));
    }

    // The main menu as the host starts it, with its settings window opened by Escape.
    static Toggle OpenSettings()
    {
        Scenes.Register();
        SceneManager.LoadScene("Mainmenu");
        Frames(0.5f);
        Program.Run("key Escape");
        Frames(0.3f);
        return Program.Find<Toggle>("Nightmares");
    }
}
