using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// "Mainmenu": the camera, the drifting snow, the menu canvas with MainMenu and GameMenu, its
    /// buttons, the settings window, the loading screen and the fade; the info list is a prefab.
    /// </summary>
    static void MainMenu()
    {
        Persistent();
        Camera cam = MainCamera();
        GameObject snow = Obj("Snow", null, new Vector3(0, 8, -8));
        EventSystem();

        Transform canvas = Canvas("Menu").transform;
        var menu = canvas.gameObject.AddComponent<MainMenu>();
        menu._Cam = cam;
        menu._Snow = snow;
        menu._CanvasInfoList = InfoListPrefab();
        Text("fffff", canvas);

        LocButton("Play", canvas, "Play").onClick.AddListener(menu.ButtonPlay);
        Button settings = LocButton("Settings", canvas, "Settings");
        LocButton("Info", canvas, "InfoList").onClick.AddListener(menu.ShowIL);
        LocButton("Exit", canvas, "Exit").onClick.AddListener(menu.ButtonExit);

        SettingsWindow sw = MakeSettingsWindow(canvas);
        settings.onClick.AddListener(sw.Show);
        canvas.gameObject.AddComponent<GameMenu>()._SW = sw;

        var load = UI("LoadScreen", canvas).gameObject.AddComponent<LoadScreen>();
        Loc(Text("Loading", load.transform), "Loading");
        load.gameObject.SetActive(false);
        menu._LoadScreen = load;

        menu._FG = Image("Fade", canvas);
    }

    /// <summary>The camera tagged MainCamera, with its listener.</summary>
    public static Camera MainCamera()
    {
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.gameObject.AddComponent<AudioListener>();
        return cam;
    }

    /// <summary>The UI event system, with ClickSound beside it.</summary>
    public static EventSystem EventSystem()
    {
        var es = Add<EventSystem>("EventSystem");
        es.gameObject.AddComponent<StandaloneInputModule>();
        var cs = es.gameObject.AddComponent<ClickSound>();
        cs._AC = Clip("click");
        cs._AEnter = Clip("enter");
        return es;
    }

    /// <summary>A Text whose string loc_settext puts from the key.</summary>
    public static Text Loc(Text t, string key)
    {
        t.gameObject.AddComponent<loc_settext>()._Key = key;
        return t;
    }

    /// <summary>A button whose label is the text of the key.</summary>
    public static Button LocButton(string name, Transform parent, string key)
    {
        Button b = Button(name, parent);
        Loc(Text(name, b.transform), key);
        return b;
    }

    /// <summary>The info-list canvas (a prefab): what to do on the ice, and Close.</summary>
    static GameObject InfoListPrefab()
    {
        var il = Canvas("InfoList").gameObject.AddComponent<InfoList>();
        Loc(Text("Heading", il.transform), "InfoListTitle");
        Loc(Text("List", il.transform), "InfoListText");
        LocButton("Close", il.transform, "Close").onClick.AddListener(il.Close);
        return EngineHost.Prefab(il.gameObject);
    }

    static Dropdown Dropdown(string name, Transform parent, params string[] options)
    {
        var d = Image(name, parent).gameObject.AddComponent<Dropdown>();
        d.captionText = Text(name, d.transform);
        d.AddOptions(new List<string>(options));
        return d;
    }

    static Toggle Toggle(string name, Transform parent, string key, bool on = false)
    {
        var t = Image(name, parent).gameObject.AddComponent<Toggle>();
        t.isOn = on;
        Loc(Text(name, t.transform), key);
        return t;
    }

    /// <summary>
    /// The settings window (in the main menu; a prefab that InGameMenu instantiates in a level):
    /// graphics, screen, controls, the nightmares toggle and Close. Its panel starts closed (scale
    /// 0) but active, so its parts start with the scene (vsync and the post effects applied);
    /// SettingsWindow hides it on the first frame.
    /// </summary>
    public static SettingsWindow MakeSettingsWindow(Transform parent)
    {
        var sw = UI("SettingsWindow", parent).gameObject.AddComponent<SettingsWindow>();
        sw._BackGround = Image("Background", sw.transform);
        sw._BackGround.color = new Color32(109, 151, 186, 0);
        RectTransform panel = UI("Panel", sw.transform);
        panel.localScale = new Vector3(0, 1, 1);
        sw._RectTransform = panel;
        Loc(Text("Title", panel), "Settings");
        RectTransform content = UI("Content", panel);
        sw._RectContent = content;

        var g = UI("Graphics", content).gameObject.AddComponent<GraphicsSettings>();
        g._DropdownTextureReduxe = Dropdown("Textures", g.transform, "Low", "Medium", "High", "Full");
        g._DropdownShadowResolution = Dropdown("Shadows", g.transform, "Low", "Medium", "High", "Very high");
        g._DropdownAntiAliasing = Dropdown("AntiAliasing", g.transform, "Off", "2x", "4x", "8x");
        g._DropdownAnisotropicFiltering = Dropdown("Anisotropic", g.transform, "Off", "On");
        g._DropdownLodQuality = Dropdown("Detail", g.transform, "Low", "Normal", "High");
        g._PostEffects = Toggle("PostEffects", g.transform, "PostEffects", true);
        g._MotionBlur = Toggle("MotionBlur", g.transform, "MotionBlur", true);

        var r = UI("Screen", content).gameObject.AddComponent<ResolutionSettings>();
        r._ResList = Dropdown("Resolution", r.transform, "640 x 480", "800 x 600", "1024 x 768", "1280 x 720", "1280 x 1024", "1920 x 1080");
        r._Hz = new List<int> { 60, 75, 120, 144 };
        r._HzList = Dropdown("Hz", r.transform, "60", "75", "120", "144");
        r._Windowed = Toggle("Windowed", r.transform, "Windowed", false);
        r._VSyncT = Toggle("VSync", r.transform, "VSync", true);
        r._ApplyButton = LocButton("Apply", r.transform, "Apply");

        var c = UI("Controls", content).gameObject.AddComponent<ControllSettings>();
        c._JumpB = KeyButton("Jump", c.transform);
        c._CrouchB = KeyButton("Crouch", c.transform);
        c._RunB = KeyButton("Run", c.transform);
        c._UseB = KeyButton("Use", c.transform);
        c._InventoryB = KeyButton("Inventory", c.transform);
        c._ActionMenuB = KeyButton("ActionMenu", c.transform);
        c._MoveLeftB = KeyButton("MoveLeft", c.transform);
        c._MoveRightB = KeyButton("MoveRight", c.transform);
        c._MoveForwardB = KeyButton("MoveForward", c.transform);
        c._MoveBackB = KeyButton("MoveBack", c.transform);
        c._FastItem1B = KeyButton("FastItem1", c.transform);
        c._FastItem2B = KeyButton("FastItem2", c.transform);
        c._ItemReloadB = KeyButton("ItemReload", c.transform);
        c._SensitivityS = Image("Sensitivity", c.transform).gameObject.AddComponent<Slider>();
        c._SensitivityS.minValue = 0.1f;
        c._SensitivityS.maxValue = 5;
        c._SensitivityS.value = 1;
        c._InverseYt = Toggle("InvertY", c.transform, "InvertY", false);
        c.Info_KeyDown = Loc(Text("PressKey", c.transform), "PressKey").gameObject;
        c.Info_KeyDown.SetActive(false);

        sw.gameObject.AddComponent<GameSettings>()._NightmaresToggle = Toggle("Nightmares", content, "Nightmares");

        LocButton("Close", panel, "Close").onClick.AddListener(sw.Close);
        return sw;
    }

    /// <summary>A control's button: its label shows the bound key (ControllSettings writes it).</summary>
    static Button KeyButton(string name, Transform parent)
    {
        Button b = Button(name, parent);
        Text(name, b.transform);
        return b;
    }
}
