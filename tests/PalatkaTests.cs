using UnityEngine;
using Xunit;

public class PalatkaTests : GameFolder
{
    Palatka _Tent;
    Burner _Burner;

    // A tent with its stove inside, in a world at -20.
    void Build()
    {
        EngineHost.BeginLoad();
        var world = new GameObject("World").AddComponent<WorldController>();
        world._Temp = -20f;
        world.enabled = false;
        var go = new GameObject("Palatka");
        go.AddComponent<MeshCollider>();
        go.AddComponent<SkinnedMeshRenderer>();
        _Burner = new GameObject("Burner").AddComponent<Burner>();
        _Burner.enabled = false;
        _Burner._TempBox = new GameObject("TempBox");
        _Burner._TempInSec = new[] { 0f, 0.5f, 1f, 1.5f };
        _Tent = go.AddComponent<Palatka>();
        _Tent._Burner = _Burner;
        EngineHost.EndLoad();
        Frames(0.02f);
    }

    [Fact]
    public void DoorOpensAndShutsAtItsSpeedAndThenLeavesTheShapeAlone()
    {
        Build();
        var smr = _Tent.GetComponent<SkinnedMeshRenderer>();
        _Tent.Open(400f);
        Frames(0.1f);
        Assert.InRange(smr.GetBlendShapeWeight(0), 30f, 60f);
        Frames(0.2f);
        Assert.Equal(100f, smr.GetBlendShapeWeight(0));

        _Tent.Close(150f);
        Frames(0.4f);
        Assert.InRange(smr.GetBlendShapeWeight(0), 25f, 50f);
        Frames(0.4f);
        Assert.Equal(0f, smr.GetBlendShapeWeight(0));

        // The player's own moves of the door on the way in are not pulled back.
        smr.SetBlendShapeWeight(0, 30f);
        Frames(0.2f);
        Assert.Equal(30f, smr.GetBlendShapeWeight(0));
    }

    [Fact]
    public void StoveWarmsTheTentOnlyWhileItBurnsInsideAndTheAirGoesBackToTheWorlds()
    {
        Build();
        Assert.Equal(-20f, _Tent._Temp, 2);

        // Level 2 adds 1 a second; the air loses 2% of its gap to the world a second.
        _Burner._Fire = 2;
        Frames(10f);
        Assert.Equal(-10.94f, _Tent._Temp, 1);

        // The heat box out of the tent: no warming.
        _Burner._TempBox.transform.position = new Vector3(5f, 0f, 0f);
        Frames(10f);
        Assert.Equal(-12.58f, _Tent._Temp, 1);

        // Back in, but out of gas: no warming either.
        _Burner._TempBox.transform.position = Vector3.zero;
        _Burner.Gas = 0;
        Frames(10f);
        Assert.True(_Tent._Temp < -13.5f);
    }
}
