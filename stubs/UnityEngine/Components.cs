// Stand-in for the Unity engine's assets and rendering, audio and effect components
// (UnityEngine): they keep their values and make no sound or picture. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Art is a blank placeholder: these assets hold a name and their few values.
    public class Mesh : Object { public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one); }
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public class Texture2D : Texture
    {
        Color[] _pixels;
        public Texture2D(int w, int h) { width = w; height = h; _pixels = new Color[w * h]; }
        public Texture2D(int w, int h, TextureFormat f, bool mipmap) : this(w, h) { }
        public void Apply() { }
        public Color GetPixel(int x, int y) { return _pixels[Wrap(y, height) * width + Wrap(x, width)]; }
        static int Wrap(int i, int n) { return ((i % n) + n) % n; }
        // Repeat wrapping, as a texture's default.
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }
        public void LoadRawTextureData(byte[] data)
        {
            // Unlike Unity, which throws when data is shorter than the texture needs, this loop
            // stops quietly at the shorter of the two, so missing pixels keep their old colour and
            // extra bytes are ignored. It also reads 4 bytes per pixel whatever format was given.
            for (int i = 0; i + 3 < data.Length && i / 4 < _pixels.Length; i += 4)
                _pixels[i / 4] = new Color32(data[i], data[i + 1], data[i + 2], data[i + 3]);
        }
    }
    public enum TextureFormat { RGBA32 = 4 }
    public class RenderTexture : Texture { }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r, name = t != null ? t.name : "" }; }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float pixelsPerUnit) { return Create(t, r, pivot); }
    }
    public class Shader : Object { }
    public class Material : Object
    {
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; color = m.color; _props = new Dictionary<string, object>(m._props); }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string n, float v) { _props[n] = v; }
        public void SetColor(string n, Color c) { _props[n] = c; }
        public Color GetColor(string n) { object v; return _props.TryGetValue(n, out v) && v is Color ? (Color)v : Color.white; }
        public Texture GetTexture(string n) { object v; return _props.TryGetValue(n, out v) ? v as Texture : null; }
        public void SetTextureOffset(string n, Vector2 o) { _props[n + "_ST"] = o; }
    }

    public class Renderer : Component
    {
        Material[] _materials = { new Material((Shader)null) };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// These getters hand out the renderer's own material and array, while Unity copies the
        /// materials on first access and returns a new array from materials. Here a change to an
        /// element takes effect without assigning the array back.
        /// </summary>
        public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
        public Material[] materials { get { return _materials; } set { _materials = value; } }
        public Material[] sharedMaterials { get { return _materials; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
        public float GetBlendShapeWeight(int i) { float w; return _weights.TryGetValue(i, out w) ? w : 0; }
        public void SetBlendShapeWeight(int i, float w) { _weights[i] = w; }
    }

    [Flags] public enum DepthTextureMode { None = 0, Depth = 1 }
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public DepthTextureMode depthTextureMode { get; set; }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public Color color { get; set; } = Color.white;
        public LightType type { get; set; } = LightType.Point;
        public float shadowStrength { get; set; } = 1;
    }
    public class Canvas : Behaviour { }

    public class ParticleSystem : Component
    {
        bool _playing = true;
        public bool isPlaying { get { return _playing; } }
        public void Play() { _playing = true; }
        public void Stop() { _playing = false; }
        /// <summary>
        /// Unity's Simulate always leaves the system paused, so isPlaying becomes false; this stub
        /// turns it off only when restart is true.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { if (restart) _playing = false; }
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep) { Simulate(t, withChildren, restart); }
        public EmissionModule emission { get { return _emission; } }
        readonly EmissionModule _emission = new EmissionModule();
        public class EmissionModule
        {
            public bool enabled { get; set; } = true;
        }
    }

    // ---- audio: values kept, no sound ----
    public class AudioClip : Object { public float length { get; set; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public AudioClip lastOneShot { get; private set; }
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { lastOneShot = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material m) { }
    }
}

namespace UnityEngine.Rendering
{
    // A script imports this namespace and calls nothing in it; this type keeps the namespace.
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float time) { if (audioMixer != null) audioMixer.current = this; }
    }
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot current { get; internal set; }
        public AudioMixerSnapshot FindSnapshot(string n) { return new AudioMixerSnapshot { name = n, audioMixer = this }; }
    }
}
