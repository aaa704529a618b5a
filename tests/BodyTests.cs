using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 8 and 19: the player's body (PlayerStats) on the HUD, fainting, death and drowning.</summary>
public class BodyTests : LevelTest
{
    // Food, water and power run down at their rates and fill the HUD bars; in the tent the cold is
    // the tent's air; outside it freezes the body faster in the storm than in the blizzard.
    [Fact]
    public void ValuesRunDownShowOnTheBarsAndTheColdFollowsWeatherAndTent()
    {
        GoOutside();
        var st = _Player._PlayerStats;
        var ui = Object.FindObjectOfType<PlayerStatsUI>();
        var w = Object.FindObjectOfType<WorldController>();
        w._Weather = WorldController.Weather.Govno;
        w.SetWeather();
        Frames(1);
        float food = st._Eda, water = st._Water, power = st._Power, cold = st._FreezingTemp;
        Frames(3);
        Assert.Equal(food - 3 / 7.2f, st._Eda, 2);
        Assert.Equal(water - 3 / 4.8f, st._Water, 2);
        Assert.Equal(power - 3 / 7.2f, st._Power, 2);
        Assert.Equal(cold + 3 / 120f, st._FreezingTemp, 3);
        Assert.Equal(st._Water / 100, ui._Water.fillAmount, 2);
        Assert.Equal(st._Power / 100, ui._Power.fillAmount, 2);
        Assert.Equal(st._Temp.ToString("00.0"), ui._TempT.text);

        w._Weather = WorldController.Weather.Pizdec;
        w.SetWeather();
        Frames(1);
        cold = st._FreezingTemp;
        Frames(3);
        Assert.Equal(cold + 3 / 70f, st._FreezingTemp, 3);
    }

    // The seven status icons show the states they stand for; dizziness wears off after its 10 s
    // and the fisheye lens switches off with it.
    [Fact]
    public void StatusIconsShowTheBodysStates()
    {
        GoOutside();
        var st = _Player._PlayerStats;
        var icons = Object.FindObjectOfType<PlayerStatsUI>()._StatsEventItemsList;
        st.OnDizziness(); st.OnNausea(); st.OnHromanie(); st.OnWeakness(); st.AntipyreticOn(); st.AnalgesicOn();
        Frames(0.1f);
        Assert.Equal(new[] { true, true, true, false, true, true, true }, icons.ConvertAll(i => i.gameObject.activeSelf));
        Assert.True(_Player._PlayerEffectsController._FishEye.enabled);
        Frames(11);
        Assert.False(icons[0].gameObject.activeSelf);
        Assert.False(_Player._PlayerEffectsController._FishEye.enabled);
        st.OnHeadTrauma();
        Frames(0.1f);
        Assert.True(icons[0].gameObject.activeSelf && icons[3].gameObject.activeSelf);
    }

    // Power at 1 faints the player: the faint text, time at 50x, then he comes to with power and
    // gets up (Space). Health at 0 ends the run in the Statistic scene with SceneID 1.
    [Fact]
    public void PowerAt1FaintsHimAndHealthAt0EndsTheRun()
    {
        GoOutside();
        var hud = _Player._HUD;
        _Player._PlayerStats._Power = 1;
        Frames(2.5f);
        Assert.True(_Player._IsFaint && hud._FaintText.gameObject.activeSelf && _Player.GetRagdollState());
        Assert.Equal(50, Time.timeScale);
        Frames(3.5f);
        Assert.False(_Player._IsFaint || hud._FaintText.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.InRange(_Player._PlayerStats._Power, 19, 20);
        Assert.True(hud._UpText.gameObject.activeSelf);
        Program.Run("key Space");
        Frames(3);
        Assert.False(_Player.GetRagdollState());

        _Player._PlayerStats._Health = 0;
        Frames(4);
        Assert.Equal("Statistic", SceneManager.GetActiveScene().name);
        Assert.Equal(1, StatisticMenu.SceneID);
    }

    // Job 19: walking into the opening in the ice, the player falls into the sea (the water
    // trigger), his head goes under (the underwater effect), and he drowns: the run ends as a death.
    [Fact]
    public void FallingIntoTheWaterDrownsHim()
    {
        GoOutside();
        Program.Run("mouse -140 0");
        Input.Press(KeyCode.W);
        Frames(11);
        Assert.True(_Player.get_inwater());
        Assert.True(_Player._PlayerIK._Head.position.y < -1 && _Player._Cam.GetComponent<undwater>().enabled);
        Frames(8);
        Assert.Equal("Statistic", SceneManager.GetActiveScene().name);
        Assert.Equal(1, StatisticMenu.SceneID);
    }
}
