/*
 * Chooses screen resolution, refresh rate, window mode and VSync. Resolutions are rows of
 * _Resolutions, and the chosen row index is saved in PlayerPrefs under Res with default 3, which
 * is 1280x720. Resolution and window mode change only when the apply button calls UpdateScreen,
 * while VSync changes are applied and saved at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ResolutionSettings : MonoBehaviour
{
    /// <summary>
    /// Width and height pairs; an index outside 0 to 5 makes the lookups throw.
    /// </summary>
    public static int[,] _Resolutions = new int[,]
    {
        { 640, 480 },
        { 800, 600 },
        { 1024, 768 },
        { 1280, 720 },
        { 1280, 1024 },
        { 1920, 1080 }
    };
    public Dropdown _ResList;
    /// <summary>
    /// Refresh rates in the same order as the options of _HzList; UpdateScreen passes the selected
    /// one.
    /// </summary>
    public List<int> _Hz;
    public Dropdown _HzList;
    public Toggle _Windowed;
    public Toggle _VSyncT;
    public Button _ApplyButton;
	// Use this for initialization
	void Start () {
        _Windowed.isOn = !Screen.fullScreen;
        _Windowed.onValueChanged.AddListener(ChangeWindowState);

        int vSyncType = PlayerPrefs.GetInt("SVsync", 1);
        if (vSyncType > 0)
            _VSyncT.isOn = true;
        else _VSyncT.isOn = false;
        _VSyncT.onValueChanged.AddListener(UpdateVSync);
        // Called directly because the toggle was set before its listener, so the saved VSync state
        // is applied at start.
        UpdateVSync(_VSyncT.isOn);

        _ApplyButton.onClick.AddListener(Apply);

        _ResList.value = PlayerPrefs.GetInt("Res",3);
    }

    public static void LoadResolution()
    {

        int value = PlayerPrefs.GetInt("Res", 3);
        // Uses the saved row and keeps the current full-screen state.
        Screen.SetResolution(_Resolutions[value, 0], _Resolutions[value, 1], Screen.fullScreen);
    }

    public void ChangeWindowState(bool w)
    {
    }

    public void Apply()
    {
        UpdateScreen();
    }

    public void UpdateScreen()
    {
        Screen.SetResolution(_Resolutions[_ResList.value,0], _Resolutions[_ResList.value, 1], !_Windowed.isOn, _Hz[_HzList.value]);
        // Saved after applying, so LoadResolution and the next Start use this row.
        PlayerPrefs.SetInt("Res", _ResList.value);
    }

    public void UpdateVSync(bool value)
    {
        if (value == true)
        {
            PlayerPrefs.SetInt("SVsync", 1);
            QualitySettings.vSyncCount = 1;
        }
        if (value == false)
        {
            PlayerPrefs.SetInt("SVsync", 0);
            QualitySettings.vSyncCount = 0;
        }
    }
}
