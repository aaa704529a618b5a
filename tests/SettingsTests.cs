using System.IO;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 3: the settings window, through the host's set-ups and commands.</summary>
public class SettingsTests : GameFolder
{
    public SettingsTests() { Scenes.Register(); }

    static void Load(string scene) { SceneManager.LoadScene(scene); Frames(0.1f); }

    static string Label(string button) { return Program.Find<Button>(button).GetComponentInChildren<Text>().text; }

    // From the main menu (Escape opens the window): the options apply and are saved, and the next
    // start applies them again; Escape while a key is being rebound is taken as the key.
    [Fact]
    public void OptionsApplyAreSavedAndTheNextStartAppliesThem()
    {
        Load("Mainmenu");
        Program.Run("key Escape");
        foreach (var c in new[] { "Textures 1", "Shadows 1", "AntiAliasing 3", "Anisotropic 0", "Detail 2", "Resolution 5", "Windowed true", "VSync false", "Sensitivity 2.5", "InvertY true" })
            Program.Run("set " + c);
        Program.Click("Apply");
        Assert.Equal(new[] { 1920, 0 }, new[] { Screen.width, QualitySettings.vSyncCount });
        Assert.False(Screen.fullScreen);
        Assert.Contains("shadowResolution=1", File.ReadAllText("SavedData/config.uni"));
        Assert.Equal(new[] { 5, 0, -1 }, new[] { PlayerPrefs.GetInt("Res"), PlayerPrefs.GetInt("SVsync"), PlayerPrefs.GetInt("CInverseY") });
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("CSensitivity"));

        Program.Click("Jump");
        Program.Run("key Escape");
        Assert.Equal("Escape", Label("Jump"));
        Assert.True(GameObject.Find("Panel") != null);
        Program.Click("Exit");

        EngineHost.Reset();
        QualitySettings.vSyncCount = 1;
        QualitySettings.masterTextureLimit = QualitySettings.antiAliasing = 0;
        Screen.SetResolution(640, 480, true);
        Load("Mainmenu");
        Assert.Equal(new[] { 2, 8, 0, 1920 }, new[] { QualitySettings.masterTextureLimit, QualitySettings.antiAliasing, QualitySettings.vSyncCount, Screen.width });
        Assert.Equal(ShadowResolution.Medium, QualitySettings.shadowResolution);
        Assert.Equal(50, QualitySettings.shadowDistance);
        Assert.Equal(AnisotropicFiltering.Disable, QualitySettings.anisotropicFiltering);
        Assert.Equal(1.5f, QualitySettings.lodBias);
        Assert.Equal(KeyCode.Escape, ControllSettings._Jump);
        Assert.Equal(-1, ControllSettings._InverseY);
    }

    // In the level's in-game menu: the release of the mouse click that starts rebinding, a second
    // click while rebinding and a frame without a key bind nothing, a key pressed is shown, kept
    // and used by the player; the ambient occlusion toggle reaches the camera's profile.
    [Fact]
    public void AKeyReboundInTheLevelIsShownKeptAndUsed()
    {
        Load("LVL");
        Program.Run("key Escape");
        Program.Click("Settings");
        Input.Press(KeyCode.Mouse0);
        Frames(0.02f);
        Input.Release(KeyCode.Mouse0);
        Program.Click("Inventory");
        Program.Click("Jump");
        Frames(0.1f);
        Assert.Equal(new[] { "None", "Space", "Press a key" }, new[] { Label("Inventory"), Label("Jump"), Program.Find<Text>("PressKey").text });

        Program.Run("key I");
        Assert.Equal(new[] { "I", "Space" }, new[] { Label("Inventory"), Label("Jump") });
        Assert.Equal((int)KeyCode.I, PlayerPrefs.GetInt("CInventory"));
        Program.Run("set PostEffects true");
        Assert.True(Camera.main.GetComponent<PostProcessingBehaviour>().profile.ambientOcclusion.enabled);

        Program.Click("Continue");
        var inventory = Object.FindObjectOfType<Player>()._Inventory;
        Program.Run("key Tab");
        Assert.False(inventory._PlayerInventoryOpen);
        Program.Run("key I");
        Assert.True(inventory._PlayerInventoryOpen);
    }
}
