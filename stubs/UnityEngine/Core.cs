// Stand-in for the Unity engine's application, settings and logging classes (UnityEngine):
// Application, Debug, Screen, QualitySettings, RenderSettings, PlayerPrefs. They keep
// their values; PlayerPrefs live in a file in the game folder. Not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity's application, screen, quality and render settings as plain static values;
    /// Application.Quit sends OnApplicationQuit through EngineHost and writes PlayerPrefs to their
    /// file.
    /// </summary>
    public static class Application
    {
        // Sends OnApplicationQuit and ends the host's loop.
        public static void Quit()
        {
            if (EngineHost.Quitting) return;
            EngineHost.Quitting = true;
            EngineHost.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public static class Debug
    {
        public static void Log(object m) { Console.WriteLine(m); }
        public static void LogError(object m) { Console.WriteLine("Error: " + m); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        /// <summary>
        /// The rate is ignored, and the new size shows at once, where Unity applies a resolution
        /// change when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int rate) { SetResolution(w, h, full); }
    }

    public enum ShadowResolution { Low, Medium, High, VeryHigh }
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
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }
        public static float reflectionIntensity { get; set; } = 1;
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
        /// <summary>
        /// Every Set rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        static void Set(string k, string v) { Values[k] = v; Save(); }
        public static int GetInt(string k) { return GetInt(k, 0); }
        public static int GetInt(string k, int d) { int r; return int.TryParse(Get(k), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : d; }
        public static float GetFloat(string k) { return GetFloat(k, 0); }
        public static float GetFloat(string k, float d) { float r; return float.TryParse(Get(k), NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : d; }
        public static void SetInt(string k, int v) { Set(k, v.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string k, float v) { Set(k, v.ToString("R", CultureInfo.InvariantCulture)); }
        public static void Save()
        {
            if (_values == null) return;
            File.WriteAllLines(FileName, _values.Select(p => p.Key + "=" + p.Value).ToArray());
        }
        // For a host that changes folder: the next read comes from the file again.
        public static void Reload() { _values = null; }
    }
}

namespace UnityEngine.Networking
{
    // The scripts import this namespace and call nothing in it.
    public static class NetworkingNamespace { }
}
