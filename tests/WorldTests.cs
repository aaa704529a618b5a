using UnityEngine;
using Xunit;

/// <summary>Job 6: the level's world (WorldController) with its sky layers.</summary>
public class WorldTests : GameFolder
{
    // The regular change (Super or Norm) comes on its timer; the blizzard cycle holds "Govno",
    // then the storm with the heavy snow and the fog, then Govno again with a new wait; the
    // regular changes pause meanwhile.
    [Fact]
    public void WeatherChangesOnItsTimerAndInTheBlizzardCycle()
    {
        var w = Level(0.5f)._WorldControler;
        var blizzard = w._SnowBuran.GetComponent<ParticleSystem>();
        w.ChangeWeatherSpeedInMin = 2;
        w._Weather = WorldController.Weather.Govno;
        w.SetWeather();
        Assert.True(blizzard.isPlaying);
        Frames(3);
        Assert.InRange(w.WeatherSet, 0, 1);
        Assert.False(blizzard.isPlaying);

        w._Storm._DelayToStartTick = 0.5f;
        Frames(1);
        Assert.Equal(2, w.WeatherSet);
        Assert.True(w._Storm.PreActive && blizzard.isPlaying);
        w._Storm._SwitchToStormDelayTick = 0.5f;
        Frames(1);
        float fog = w.TumanShape;
        Frames(3);
        Assert.Equal(3, w.WeatherSet);
        Assert.True(w._Storm.Active && w._SnowPSshit.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(w.TumanShape > fog + 25);
        Assert.InRange(w._Storm._StormTick, 170, 360);

        w._Storm._StormTick = 0.5f;
        Frames(1);
        Assert.Equal(2, w.WeatherSet);
        Assert.False(w._Storm.Active || w._Storm.PreActive);
        Assert.InRange(w._Storm._DelayToStartTick, 715, 1080);
    }

    // At noon the sun shines straight down and the light rises toward the weather's; at 22:00 it
    // is under the horizon, the light fades, the stars come out and ambient and clouds darken
    // toward the hour's colours.
    [Fact]
    public void LightAndSkyFollowTheHour()
    {
        var w = Level(0.5f)._WorldControler;
        var sun = w._Sun.GetComponent<Light>();
        var stars = Object.FindObjectOfType<StarrySky>();
        var clouds = Object.FindObjectOfType<MoveSky>()._MeshRenderer.materials[0];
        w.MinTick = 12 * 60;
        sun.intensity = 0.3f;
        Frames(1);
        Assert.Equal(-1, w._Sun.transform.forward.y, 2);
        Assert.True(sun.intensity > 0.3f);
        Assert.Equal(0, stars._Alpha);

        w.MinTick = 22 * 60;
        float light = sun.intensity;
        float ambient = Dist(RenderSettings.ambientSkyColor, w._ColorOfDay[22]);
        float sky = Dist(clouds.GetColor("_Color"), w._ColorOfDayCloud[22]);
        Frames(5);
        Assert.True(w._Sun.transform.forward.y > 0.5f);
        Assert.True(sun.intensity < light);
        Assert.True(stars._Alpha > 0);
        Assert.True(Dist(RenderSettings.ambientSkyColor, w._ColorOfDay[22]) < ambient);
        Assert.True(Dist(clouds.GetColor("_Color"), w._ColorOfDayCloud[22]) < sky);
    }

    static float Dist(Color a, Color b) { return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b); }
}
