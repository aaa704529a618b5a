using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: starts the game with Mainmenu as Unity does, then runs frames and reads one command
/// a line from standard input; at their end it quits through Application.Quit.
/// </summary>
public static class Program
{
    public const float Step = 0.02f;

    public static int Main(string[] args)
    {
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        Directory.CreateDirectory("SavedData");
        Scenes.Register();
        SceneManager.LoadScene("Mainmenu");
        EngineHost.Step(Step);
        string line;
        while (!EngineHost.Quitting && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("? " + line + ": " + e.Message); }
        }
        Application.Quit();
        return 0;
    }

    public static void Frames(float seconds)
    {
        int n = Math.Max(1, (int)Math.Round(seconds / Step));
        for (int i = 0; i < n && !EngineHost.Quitting; i++)
        {
            EngineHost.Step(Step);
            // Unity's input module puts a locked cursor off the screen: it leaves what it was over.
            if (Cursor.lockState == CursorLockMode.Locked) Leave();
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

    /// <summary>One command; the words are as the README gives them.</summary>
    public static void Run(string line)
    {
        var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string rest = w.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        switch (w[0])
        {
            case "wait": Frames(F(w[1])); break;
            case "key": Input.Press(Key(w[1])); Frames(Step); Input.Release(Key(w[1])); Frames(Step); break;
            case "hold":
                // "hold K S COMMAND; COMMAND": the commands run while the key is still held (the
                // action menu).
                Input.Press(Key(w[1])); Frames(F(w[2]));
                if (w.Length > 3)
                    foreach (var c in string.Join(" ", w.Skip(3)).Split(';')) Run(c.Trim());
                Input.Release(Key(w[1])); Frames(Step);
                break;
            case "mouse":
                Input.SetAxis("Mouse X", F(w[1])); Input.SetAxis("Mouse Y", F(w[2]));
                Input.mousePosition += new Vector3(F(w[1]), F(w[2]), 0);
                Frames(Step);
                break;
            case "click": Click(rest); break;
            case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
            case "drag": Drag(w[1], w[2]); break;
            case "rclick": RightClick(rest); break;
            case "hover": Hover(rest); break;
            case "show": Show(); break;
            default: Console.WriteLine("? " + line); break;
        }
    }

    /// <summary>The active object of that name, the first with the component when there are several.</summary>
    public static T Find<T>(string name) where T : Component
    {
        foreach (var go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
            if (go.name == name && go.GetComponent<T>() != null && Drawn(go)) return go.GetComponent<T>();
        throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
    }

    /// <summary>
    /// Not under a switched-off Canvas, which draws nothing and takes no clicks, and not slid off
    /// the screen (the canvas, scaled to 1920x1080; a child sits at its anchor plus its
    /// anchoredPosition).
    /// </summary>
    static bool Drawn(GameObject go)
    {
        Vector2 p = Vector2.zero, screen = new Vector2(1920, 1080);
        for (var t = go.transform as RectTransform; t != null && t.GetComponent<Canvas>() == null; t = t.parent as RectTransform)
        {
            var up = t.parent as RectTransform;
            Vector2 size = up == null ? Vector2.zero : up.GetComponent<Canvas>() != null ? screen : up.sizeDelta;
            p += t.anchoredPosition + Vector2.Scale(t.anchorMin - new Vector2(0.5f, 0.5f), size);
        }
        return Mathf.Abs(p.x) <= screen.x / 2 && Mathf.Abs(p.y) <= screen.y / 2 && go.GetComponentsInParent<Canvas>().All(c => c.enabled);
    }

    /// <summary>A UI object, or for an inventory cell the item in it.</summary>
    static GameObject Dragged(string name)
    {
        var go = Find<Transform>(name).gameObject;
        if (go.GetComponent<IBeginDragHandler>() == null && go.transform.childCount > 0) go = go.transform.GetChild(0).gameObject;
        return go;
    }

    public static void Click(string name) { Find<Button>(name).Press(); Frames(Step); }

    public static void Set(string name, string value)
    {
        var go = Find<Transform>(name).gameObject;
        if (go.GetComponent<Toggle>() != null) go.GetComponent<Toggle>().isOn = bool.Parse(value);
        else if (go.GetComponent<Slider>() != null) go.GetComponent<Slider>().value = F(value);
        else if (go.GetComponent<Dropdown>() != null) go.GetComponent<Dropdown>().value = int.Parse(value);
        else throw new ArgumentException(name + " has no Toggle, Slider or Dropdown");
        Frames(Step);
    }

    public static void Drag(string from, string to)
    {
        var a = Dragged(from);
        var b = Find<Transform>(to).gameObject;
        var e = new PointerEventData { button = PointerEventData.InputButton.Left, pointerDrag = a, position = a.transform.position };
        ExecuteEvents.ExecuteHierarchy(a, e, ExecuteEvents.beginDragHandler);
        Frames(Step);
        e.position = b.transform.position;
        e.pointerEnter = b;
        e.pointerCurrentRaycast = new RaycastResult { gameObject = b };
        ExecuteEvents.ExecuteHierarchy(a, e, ExecuteEvents.dragHandler);
        ExecuteEvents.ExecuteHierarchy(b, e, ExecuteEvents.dropHandler);
        ExecuteEvents.ExecuteHierarchy(a, e, ExecuteEvents.endDragHandler);
        Frames(Step);
    }

    public static void RightClick(string name)
    {
        var go = Dragged(name);
        Input.Press(KeyCode.Mouse1);
        Frames(Step);
        Input.Release(KeyCode.Mouse1);
        var e = new PointerEventData { button = PointerEventData.InputButton.Right, pointerEnter = go, pointerPress = go, position = go.transform.position, pressPosition = go.transform.position };
        ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerClickHandler);
        // The item menu opens under the pointer, which is over it now.
        var menu = UnityEngine.Object.FindObjectOfType<InventoryItemDD>();
        if (menu != null) _hovered = menu.gameObject;
        Frames(Step);
    }

    static GameObject _hovered;

    static void Leave()
    {
        if (_hovered != null) ExecuteEvents.ExecuteHierarchy(_hovered, new PointerEventData(), ExecuteEvents.pointerExitHandler);
        _hovered = null;
    }

    /// <summary>The pointer leaves what it was over and enters NAME (for a cell, the item in it).</summary>
    public static void Hover(string name)
    {
        Leave();
        _hovered = Dragged(name);
        var e = new PointerEventData { pointerEnter = _hovered };
        ExecuteEvents.ExecuteHierarchy(_hovered, e, ExecuteEvents.pointerEnterHandler);
        Frames(Step);
    }

    /// <summary>The active scene, then each active UI object with its text, its fill for an Image, or its state for a Toggle.</summary>
    public static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (var g in UnityEngine.Object.FindObjectsOfType<Graphic>())
        {
            if (!g.isActiveAndEnabled || g.color.a == 0 || !Drawn(g.gameObject)) continue;
            var t = g as Text;
            var i = g as Image;
            if (t != null && t.text.Length > 0) Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " / "));
            else if (i != null && (i.type == Image.Type.Filled || i.fillAmount < 1)) Console.WriteLine("  " + i.name + " [" + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "]");
            else if (g.GetComponent<Button>() != null) Console.WriteLine("  " + g.name + " (button)");
            else if (g.GetComponent<Toggle>() != null) Console.WriteLine("  " + g.name + (g.GetComponent<Toggle>().isOn ? " (on)" : " (off)"));
        }
    }
}
