using System;
using System.IO;
using UnityEngine;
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
}
