using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scene set-ups, registered under the names that the scripts load, and the pieces they share:
/// the persistent object and plain makers for objects, UI and placeholder art. Each set-up makes
/// the objects that its scene holds and fills the fields as the scene file would.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Mainmenu", MainMenu);
        SceneManager.Register("LVL", Level);
        SceneManager.Register("LVL 1", Level);
        SceneManager.Register("LVL 2", Level);
        SceneManager.Register("Statistic", Statistic);
        SceneManager.Register("ShipV1", ShipV1);
        SceneManager.Register("Snowballs", Snowballs);
        SceneManager.Register("Zombie attack", ZombieAttack);
    }

    static GameObject _persistent;

    /// <summary>
    /// The object kept across scenes: config, settings file, Steam and the nightmare loader. Made
    /// once, by whichever scene loads first.
    /// </summary>
    public static GameObject Persistent()
    {
        if (_persistent != null) return _persistent;
        _persistent = new GameObject("SteamObj");
        _persistent.AddComponent<IniUniFiles>();
        _persistent.AddComponent<ConfigController>();
        _persistent.AddComponent<SteamManager>();
        _persistent.AddComponent<SteamController>();
        _persistent.AddComponent<LoadSceneInScene>();
        UnityEngine.Object.DontDestroyOnLoad(_persistent);
        return _persistent;
    }

    // ---- plain makers ----
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }
    public static RectTransform UI(string name, Transform parent)
    {
        var go = new GameObject(name);
        var rt = go.AddComponent<RectTransform>();
        if (parent != null) rt.SetParent(parent, false);
        return rt;
    }
    public static Canvas Canvas(string name, Transform parent = null)
    {
        var rt = UI(name, parent);
        return rt.gameObject.AddComponent<Canvas>();
    }
    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }
    public static Image Image(string name, Transform parent, Image.Type type = UnityEngine.UI.Image.Type.Simple)
    {
        var i = UI(name, parent).gameObject.AddComponent<Image>();
        i.type = type;
        return i;
    }
    public static Button Button(string name, Transform parent, string label = null)
    {
        var img = Image(name, parent);
        var b = img.gameObject.AddComponent<Button>();
        b.targetGraphic = img;
        if (label != null) Text("Text", img.transform, label);
        return b;
    }

    // ---- placeholder art: blank objects with a name ----
    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    public static AudioClip[] Clips(string name, int n)
    {
        var a = new AudioClip[n];
        for (int i = 0; i < n; i++) a[i] = Clip(name + i);
        return a;
    }
    public static Sprite Sprite(string name) { return UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero); }
    public static Material Material(string name) { return new Material((Shader)null) { name = name }; }
}
