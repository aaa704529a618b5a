/*
 * Builds the Statistic scene in code: it adds the persistent objects, camera, turning background
 * and event system, then one canvas that holds a StatisticMenu and a StatisticWindow, each with
 * its fields wired to UI objects made on the spot. The two row prefabs are built once for the menu
 * and then handed to the window, so both make their rows from the same templates. Everything that
 * should not show at first is hidden during the build: the score background, both loading bars and
 * the window's panel.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// "Statistic": the turning background, the canvas with StatisticMenu (the two ending
    /// pictures, the score, the record list, Menu, the fade) and the statistic window.
    /// </summary>
    static void Statistic()
    {
        Persistent();
        MainCamera();
        Add<StatBGrotate>("Background");
        EventSystem();

        Transform canvas = Canvas("Statistic").transform;
        var sm = canvas.gameObject.AddComponent<StatisticMenu>();
        // Ending makes the picture and its caption and returns the picture's GameObject, which
        // these fields store.
        sm._FinalTry = Ending("Rescued", canvas, "EndRescued");
        sm._FinalShit = Ending("Dead", canvas, "EndDead");
        sm._ThisScoreTextBG = Image("ScoreBG", canvas);
        sm._ThisScoreTextBG.gameObject.SetActive(false);
        sm._ThisScoreText = Text("Score", canvas);
        sm._ContentRoot = UI("Records", canvas).gameObject;
        sm._LoadBar = Image("Loading", canvas).rectTransform;
        sm._LoadBar.gameObject.SetActive(false);
        sm._StatisticItemPrefab = StatisticItemPrefab();
        sm._StatisticItemTextPrefab = StatisticItemTextPrefab();
        sm._MenuButton = LocButton("Menu", canvas, "Menu");

        var sw = UI("StatisticWindow", canvas).gameObject.AddComponent<StatisticWindow>();
        // The Leaderboard button is a child of the canvas, not of the window's panel, so it stays
        // active while the panel is hidden.
        LocButton("Leaderboard", canvas, "Leaderboard").onClick.AddListener(sw.Click_Open);
        sw._BackGround = Image("Background", sw.transform);
        // Alpha 0 keeps this background invisible until its colour is changed.
        sw._BackGround.color = new Color32(109, 151, 186, 0);
        RectTransform panel = UI("Panel", sw.transform);
        // With x scaled to 0 the panel has no width, so even when active it cannot be seen until
        // its x scale is raised.
        panel.localScale = new Vector3(0, 1, 1);
        sw._RectTransform = panel;
        sw._ScrollRect = UI("List", panel).gameObject.AddComponent<ScrollRect>();
        sw._ContentRoot = UI("Content", sw._ScrollRect.transform).gameObject;
        // ScrollRect moves only the RectTransform set as its content; the cast holds because UI
        // returns a RectTransform, as the panel's assignment above shows.
        sw._ScrollRect.content = (RectTransform)sw._ContentRoot.transform;
        sw._LoadBar = Image("Loading", panel).rectTransform;
        sw._LoadBar.gameObject.SetActive(false);
        sw._Log = Text("Log", panel);
        sw._StatisticItemPrefab = sm._StatisticItemPrefab;
        sw._StatisticItemTextPrefab = sm._StatisticItemTextPrefab;
        LocButton("Close", panel, "Close").onClick.AddListener(sw.Click_Close);
        // The panel is deactivated only after all its children are added, so they are built inside
        // it and hidden with it.
        panel.gameObject.SetActive(false);

        sm._Fade = Image("Fade", canvas);
        sm._Fade.color = Color.black;
    }

    /// <summary>An ending picture with its caption.</summary>
    static GameObject Ending(string name, Transform parent, string key)
    {
        Image picture = Image(name, parent);
        picture.sprite = Sprite(name);
        Loc(Text(name, picture.transform), key);
        return picture.gameObject;
    }

    /// <summary>A record row (a prefab): place, picture, name and score.</summary>
    static GameObject StatisticItemPrefab()
    {
        var si = UI("StatisticItem", null).gameObject.AddComponent<StatisticItem>();
        si._Place = Text("Place", si.transform);
        si._Cez = Image("Avatar", si.transform);
        si._Ave = Image("Crown", si.transform);
        si._Ave.gameObject.SetActive(false);
        si._Name = Text("Name", si.transform);
        si._Score = Text("Points", si.transform);
        return EngineHost.Prefab(si.gameObject);
    }

    /// <summary>A heading row (a prefab): only the name text.</summary>
    static GameObject StatisticItemTextPrefab()
    {
        // This heading row uses the same component, but only _Name is set; _Place, _Cez, _Ave and
        // _Score stay unassigned.
        var si = UI("StatisticItemText", null).gameObject.AddComponent<StatisticItem>();
        si._Name = Text("Heading", si.transform);
        return EngineHost.Prefab(si.gameObject);
    }
}
