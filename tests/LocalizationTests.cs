/*
 * Checks that localized texts come up in English when a scene starts and stay so when the same
 * scene loads again. Scene builds the objects the texts need and keeps the label in a static
 * field, so the test can read it after each load. Console output is captured throughout, so a
 * logged exception fails the test.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : GameFolder
{
    static Text _Label;

    // A scene as the menu holds it: the camera, the config object and a Text with a loc_settext.
    static void Scene()
    {
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var config = new GameObject("Config");
        config.AddComponent<IniUniFiles>();
        config.AddComponent<ConfigController>();
        _Label = new GameObject("Label").AddComponent<Text>();
        _Label.gameObject.AddComponent<loc_settext>()._Key = "StandUp";
    }

    [Fact]
    public void StartShowsTheEnglishTextsAndALoadAgainKeepsThem()
    {
        SceneManager.Register("LocTest", Scene);
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            SceneManager.LoadScene("LocTest");
            Frames(0.02f);
            Assert.Equal("Stand up", _Label.text);
            Assert.Equal("Take", loc_settext.GetText("Get"));
            Assert.True(File.Exists(".\\SavedData\\config.uni"));

            SceneManager.LoadScene("LocTest");
            Frames(0.02f);
            Assert.Equal("Stand up", _Label.text);
            Assert.Equal("Take", loc_settext.GetText("Get"));
        }
        finally { Console.SetOut(stdout); }
        // Checked only after the finally block has restored the real console, which it does even
        // when an assert above fails.
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
