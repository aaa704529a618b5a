/*
 * Holds the nightmares option in a static flag that other code reads through _GetNM. The flag is
 * loaded from and saved to the IniUniFiles component on the SteamController object, under section
 * Game and key NM.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour
{
    static bool _Nightmares = false;

    /// <summary>
    /// The settings window's nightmares box: it shows the saved setting and saves its changes.
    /// </summary>
    public Toggle _NightmaresToggle;

    void Start()
    {
        LoadNM();
        // The toggle is set before its listener is added, so loading does not save the file again.
        _NightmaresToggle.isOn = _Nightmares;
        _NightmaresToggle.onValueChanged.AddListener(SetOnNM);
    }

    public static bool _GetNM()
    {
        return _Nightmares;
    }

    public static void LoadNM()
    {
        // A missing key gives true; until this runs, the flag stays false.
        _Nightmares = FindObjectOfType<SteamController>().GetComponent<IniUniFiles>().GetBool("Game", "NM", true);
    }

    public static void SetOnNM(bool v)
    {
        FindObjectOfType<SteamController>().GetComponent<IniUniFiles>().SetString("Game", "NM", v.ToString());
        FindObjectOfType<SteamController>().GetComponent<IniUniFiles>().SaveFile();

        _Nightmares = v;
    }
}
