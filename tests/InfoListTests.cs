/*
 * Checks that the info list spawner shows the list only once. After Close, the list is destroyed
 * and the InfoList pref is 1, and a second load of the spawner shows nothing.
 */
using UnityEngine;
using Xunit;

public class InfoListTests : GameFolder
{
    [Fact]
    public void ClosedInfoListIsDestroyedAndShowsNoMoreOnPlay()
    {
        var canvas = EngineHost.Prefab(new GameObject("CanvasInfoList"));
        canvas.AddComponent<InfoList>();

        EngineHost.BeginLoad();
        new GameObject("Spawn").AddComponent<SpawnCanvasInfoList>()._CanvasInfoList = canvas;
        EngineHost.EndLoad();
        Frames(0.04f);
        var shown = Object.FindObjectOfType<InfoList>();
        Assert.NotNull(shown);

        shown.Close();
        Frames(0.04f);
        // Uses == so that Unity's equality of a destroyed object with null applies.
        Assert.True(shown == null);
        Assert.Equal(1, PlayerPrefs.GetInt("InfoList", 0));

        EngineHost.BeginLoad();
        new GameObject("Spawn").AddComponent<SpawnCanvasInfoList>()._CanvasInfoList = canvas;
        EngineHost.EndLoad();
        Frames(0.04f);
        Assert.Null(Object.FindObjectOfType<InfoList>());
    }
}
