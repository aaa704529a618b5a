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
        public void SetPixel(int x, int y, Color c) { _pixels[Wrap(y, height) * width + Wrap(x, width)] = c; }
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
            for (int i = 0; i + 3 < data.Length && i / 4 < _pixels.Length; i += 4)
                _pixels[i / 4] = new Color32(data[i], data[i + 1], data[i + 2], data[i + 3]);
        }
    }
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
    public class RenderTexture : Texture
    {
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
        public static RenderTexture GetTemporary(int w, int h) { return new RenderTexture(w, h, 0); }
        public static RenderTexture GetTemporary(int w, int h, int d) { return new RenderTexture(w, h, d); }
        public static void ReleaseTemporary(RenderTexture t) { }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r, name = t != null ? t.name : "" }; }
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float pixelsPerUnit) { return Create(t, r, pivot); }
    }
    public class Shader : Object
    {
        public static Shader Find(string n) { return new Shader { name = n }; }
        public static int PropertyToID(string n) { return n.GetHashCode(); }
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; color = m.color; _props = new Dictionary<string, object>(m._props); }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public void SetFloat(string n, float v) { _props[n] = v; }
        public float GetFloat(string n) { object v; return _props.TryGetValue(n, out v) && v is float ? (float)v : 0; }
        public void SetColor(string n, Color c) { _props[n] = c; }
        public Color GetColor(string n) { object v; return _props.TryGetValue(n, out v) && v is Color ? (Color)v : Color.white; }
        public void SetTexture(string n, Texture t) { _props[n] = t; }
        public Texture GetTexture(string n) { object v; return _props.TryGetValue(n, out v) ? v as Texture : null; }
        public void SetVector(string n, Vector4 v) { _props[n] = v; }
        public void SetTextureOffset(string n, Vector2 o) { _props[n + "_ST"] = o; }
        public Vector2 GetTextureOffset(string n) { object v; return _props.TryGetValue(n + "_ST", out v) ? (Vector2)v : Vector2.zero; }
        public bool HasProperty(string n) { return true; }
        public void EnableKeyword(string k) { _props["kw:" + k] = true; }
        public void DisableKeyword(string k) { _props.Remove("kw:" + k); }
    }
    public class PhysicMaterial : Object { }
    public class AnimationClip : Object { public float length { get; set; } = 1; }
    public class RuntimeAnimatorController : Object { }
    public class Avatar : Object { }
    public class GUISkin : Object { }
    public class Font : Object { }
    public class TextAsset : Object { public string text { get; set; } = ""; }

    public class Renderer : Component
    {
        Material[] _materials = { new Material((Shader)null) };
        public bool enabled { get; set; } = true;
        public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
        public Material sharedMaterial { get { return _materials[0]; } set { _materials[0] = value; } }
        public Material[] materials { get { return _materials; } set { _materials = value; } }
        public Material[] sharedMaterials { get { return _materials; } set { _materials = value; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public float GetBlendShapeWeight(int i) { float w; return _weights.TryGetValue(i, out w) ? w : 0; }
        public void SetBlendShapeWeight(int i, float w) { _weights[i] = w; }
    }
    public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) { } public int positionCount { get; set; } }
    public class TrailRenderer : Renderer { public float time { get; set; } }
    public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get; set; } }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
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
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public DepthTextureMode depthTextureMode { get; set; }
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public RenderingPath renderingPath { get; set; }
        public RenderingPath actualRenderingPath { get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; } }
        public RenderTexture targetTexture { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        // The screen point's ray: through the middle of the view, turned by the point's offset.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = (p.x / Screen.width - 0.5f) * 2, ny = (p.y / Screen.height - 0.5f) * 2;
            Vector3 d = new Vector3(nx * tan * aspect, ny * tan, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
        public Ray ViewportPointToRay(Vector3 p) { return ScreenPointToRay(new Vector3(p.x * Screen.width, p.y * Screen.height, 0)); }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float tan = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Abs(l.z) < 1e-5f) l.z = 1e-5f;
            return new Vector3((l.x / (l.z * tan * aspect) * 0.5f + 0.5f) * Screen.width, (l.y / (l.z * tan) * 0.5f + 0.5f) * Screen.height, l.z);
        }
    }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public Color color { get; set; } = Color.white;
        public float range { get; set; } = 10;
        public float spotAngle { get; set; } = 30;
        public LightType type { get; set; } = LightType.Point;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1;
        public float bounceIntensity { get; set; } = 1;
    }
    public class LensFlare : Behaviour { public float brightness { get; set; } = 1; public Color color { get; set; } }
    public class Projector : Behaviour { }
    public class Skybox : Behaviour { public Material material { get; set; } }
    public class LODGroup : Component { }
    public class Canvas : Behaviour { public int sortingOrder { get; set; } public RenderMode renderMode { get; set; } }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class CanvasGroup : Behaviour { public float alpha { get; set; } = 1; public bool interactable { get; set; } = true; public bool blocksRaycasts { get; set; } = true; }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public class ParticleSystem : Component
    {
        bool _playing = true;
        public bool isPlaying { get { return _playing; } }
        public bool isStopped { get { return !_playing; } }
        public bool isEmitting { get { return _playing; } }
        public void Play() { _playing = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { _playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior b) { Stop(); }
        public void Pause() { _playing = false; }
        public void Clear() { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { if (restart) _playing = false; }
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep) { Simulate(t, withChildren, restart); }
        public void Emit(int count) { }
        public int particleCount { get { return 0; } }
        public EmissionModule emission { get { return _emission; } }
        public MainModule main { get { return _main; } }
        readonly EmissionModule _emission = new EmissionModule();
        readonly MainModule _main = new MainModule();
        public class EmissionModule
        {
            public bool enabled { get; set; } = true;
            public MinMaxCurve rateOverTime { get; set; } = 10;
            public MinMaxCurve rateOverDistance { get; set; }
            public float rateOverTimeMultiplier { get; set; } = 1;
        }
        public class MainModule
        {
            public MinMaxCurve startSpeed { get; set; } = 5;
            public MinMaxCurve startSize { get; set; } = 1;
            public MinMaxGradient startColor { get; set; } = Color.white;
            public MinMaxCurve startLifetime { get; set; } = 5;
            public float simulationSpeed { get; set; } = 1;
            public int maxParticles { get; set; } = 1000;
            public bool loop { get; set; } = true;
            public float duration { get; set; } = 5;
            public MinMaxCurve gravityModifier { get; set; }
        }
        public struct MinMaxCurve
        {
            public float constant, constantMin, constantMax;
            public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
            public MinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float c) { return new MinMaxCurve(c); }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
        }
    }

    // ---- audio: values kept, no sound ----
    public class AudioClip : Object { public float length { get; set; } = 1; }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public class AudioSource : Behaviour
    {
        float _startedAt = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public float priority { get; set; } = 128;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioClip lastOneShot { get; private set; }
        public float time { get { return isPlaying ? Time.time - _startedAt : 0; } set { } }
        public bool isPlaying { get { return _startedAt >= 0 && clip != null && (loop || Time.time - _startedAt < clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch))); } }
        public void Play() { _startedAt = Time.time; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float d) { Play(); }
        public void Stop() { _startedAt = -1; }
        public void Pause() { _startedAt = -1; }
        public void UnPause() { Play(); }
        public void PlayOneShot(AudioClip c) { lastOneShot = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }
    public class AudioReverbZone : Behaviour { }
    public class AudioLowPassFilter : Behaviour { public float cutoffFrequency { get; set; } = 5000; }

    public class Animation : Behaviour
    {
        public bool Play() { return true; }
        public bool Play(string n) { return true; }
        public bool isPlaying { get { return false; } }
    }
    public class Cloth : Component { public Vector3 externalAcceleration { get; set; } public Vector3 randomAcceleration { get; set; } }
    public class WindZone : Component { public float windMain { get; set; } public float windTurbulence { get; set; } }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material m) { }
        public static void Blit(Texture source, RenderTexture dest, Material m, int pass) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum AmbientMode { Skybox, Trilight, Flat = 3, Custom }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float time) { if (audioMixer != null) audioMixer.current = this; }
    }
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> _floats = new System.Collections.Generic.Dictionary<string, float>();
        public AudioMixerSnapshot current { get; internal set; }
        public bool SetFloat(string n, float v) { _floats[n] = v; return true; }
        public bool GetFloat(string n, out float v) { return _floats.TryGetValue(n, out v); }
        public AudioMixerSnapshot FindSnapshot(string n) { return new AudioMixerSnapshot { name = n, audioMixer = this }; }
    }
}
