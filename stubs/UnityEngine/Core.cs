// Stand-in for the Unity engine's application, settings and logging classes (UnityEngine):
// Application, Debug, Screen, QualitySettings, RenderSettings, PlayerPrefs, LayerMask. They keep
// their values; PlayerPrefs live in a file in the game folder. Not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get { return "1.0"; } }
        public static bool isFocused { get { return true; } }
        // Sends OnApplicationQuit and ends the host's loop.
        public static void Quit()
        {
            if (EngineHost.Quitting) return;
            EngineHost.Quitting = true;
            EngineHost.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object m) { Console.WriteLine(m); }
        public static void Log(object m, Object context) { Log(m); }
        public static void LogWarning(object m) { Console.WriteLine("Warning: " + m); }
        public static void LogWarning(object m, Object context) { LogWarning(m); }
        public static void LogError(object m) { Console.WriteLine("Error: " + m); }
        public static void LogError(object m, Object context) { LogError(m); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    }

    public struct Resolution
    {
        public int width, height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        // What the host's display offers.
        public static Resolution[] resolutions { get; set; } = new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, bool full, int rate) { SetResolution(w, h, full); }
    }

    public enum ShadowResolution { Low, Medium, High, VeryHigh }
    public enum ShadowQuality { Disable, HardOnly, All }
    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static float lodBias { get; set; } = 1;
        public static int masterTextureLimit { get; set; }
        public static int particleRaycastBudget { get; set; } = 256;
        public static float shadowDistance { get; set; } = 150;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int pixelLightCount { get; set; } = 4;
        public static bool softParticles { get; set; }
        public static int GetQualityLevel() { return _level; }
        public static void SetQualityLevel(int l) { _level = l; }
        public static void SetQualityLevel(int l, bool applyExpensiveChanges) { _level = l; }
        public static string[] names { get { return new[] { "Low", "Medium", "High", "Ultra" }; } }
        static int _level = 2;
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; } = 1;
        public static float reflectionIntensity { get; set; } = 1;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static FogMode fogMode { get; set; }
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
    }

    // Kept in PlayerPrefs.txt in the game folder (the working directory), so they last
    // between runs.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> _values;
        static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                        foreach (var l in File.ReadAllLines(FileName))
                        {
                            int i = l.IndexOf('=');
                            if (i > 0) _values[l.Substring(0, i)] = l.Substring(i + 1);
                        }
                }
                return _values;
            }
        }
        static string Get(string k) { string v; return Values.TryGetValue(k, out v) ? v : null; }
        static void Set(string k, string v) { Values[k] = v; Save(); }
        public static int GetInt(string k) { return GetInt(k, 0); }
        public static int GetInt(string k, int d) { int r; return int.TryParse(Get(k), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : d; }
        public static float GetFloat(string k) { return GetFloat(k, 0); }
        public static float GetFloat(string k, float d) { float r; return float.TryParse(Get(k), NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : d; }
        public static string GetString(string k) { return GetString(k, ""); }
        public static string GetString(string k, string d) { return Get(k) ?? d; }
        public static void SetInt(string k, int v) { Set(k, v.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string k, float v) { Set(k, v.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string k, string v) { Set(k, v); }
        public static bool HasKey(string k) { return Values.ContainsKey(k); }
        public static void DeleteKey(string k) { Values.Remove(k); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            if (_values == null) return;
            File.WriteAllLines(FileName, _values.Select(p => p.Key + "=" + p.Value).ToArray());
        }
        // For a host that changes folder: the next read comes from the file again.
        public static void Reload() { _values = null; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string n) { return Array.IndexOf(_names, n); }
        public static string LayerToName(int l) { return l >= 0 && l < _names.Length ? _names[l] : ""; }
        public static int GetMask(params string[] names) { return names.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | (1 << i)); }
    }
}

namespace UnityEngine.Networking
{
    // The scripts import this namespace and call nothing in it.
    public static class NetworkingNamespace { }
}
