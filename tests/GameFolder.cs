using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs in a fresh game folder (the test's output folder holds a copy of the data),
/// with the engine stand-in cleared.
/// </summary>
public abstract class GameFolder : IDisposable
{
    protected GameFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "SavedData"));
        string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization");
        if (Directory.Exists(data))
        {
            Directory.CreateDirectory(Path.Combine(dir, "Localization"));
            foreach (var f in Directory.GetFiles(data)) File.Copy(f, Path.Combine(dir, "Localization", Path.GetFileName(f)));
        }
        Directory.SetCurrentDirectory(dir);
        EngineHost.Reset();
    }

    public void Dispose() { EngineHost.Reset(); }

    protected static void Frames(float seconds, float step = 0.02f)
    {
        for (float t = 0; t < seconds - 1e-4f; t += step) EngineHost.Step(step);
    }

    /// <summary>The level through the host's set-up, <paramref name="seconds"/> on; its player, sitting in the tent.</summary>
    protected static Player Level(float seconds = 0.1f)
    {
        Scenes.Register();
        SceneManager.LoadScene("LVL");
        Frames(seconds);
        return UnityEngine.Object.FindObjectOfType<Player>();
    }
}

/// <summary>The level with its player and his inventory at hand; input goes through the host's own commands.</summary>
public abstract class LevelTest : GameFolder
{
    protected Player _Player;
    protected InventoryMain _Inv;

    /// <summary>
    /// Loads the level (after <paramref name="seed"/>, if given, seeds Random); outside, the player
    /// leaves the tent through its action menu and <paramref name="settle"/> seconds pass.
    /// </summary>
    protected void Load(bool outside, float seconds = 0.1f, float settle = 3, int? seed = null)
    {
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        _Player = Level(seconds);
        _Inv = _Player._Inventory;
        if (outside) LeaveTent(settle);
    }

    /// <summary>Out as the start command reaches it, free to move.</summary>
    protected void GoOutside()
    {
        Load(true, 0.5f, 5);
        Assert.False(_Player._InPalatka || _Player._MoveController._MoveBlock);
    }

    protected static void LeaveTent(float settle = 3)
    {
        Program.Run("hold Q 0.3 click ExitTent");
        Frames(settle);
    }

    protected static void Run(string command) { Program.Run(command); }

    protected bool State(string name) { return _Player._Animator.GetCurrentAnimatorStateInfo(0).IsName(name); }

    /// <summary>The first thing of that name still lying about.</summary>
    protected static GameObject Lying(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<ObjectItem>().First(o => o.Name == name && o.transform.parent == null).gameObject;
    }

    /// <summary>Puts a thing lying about into the grids, or a quick slot, as taking it does.</summary>
    protected GameObject Take(string name, bool quick = false)
    {
        var item = Lying(name);
        Assert.True(quick ? _Inv.AddToFastSlot(item) : _Inv.AddToInventoryPlayer(item));
        return item;
    }

    protected void Add(params string[] names) { foreach (var n in names) Take(n); }

    protected static string In(string cell)
    {
        var item = GameObject.Find(cell).GetComponentInChildren<InventoryItem>();
        return item == null ? null : item.Name;
    }

    protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
}
