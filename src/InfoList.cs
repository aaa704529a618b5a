using UnityEngine;

/// <summary>
/// The info-list canvas shown on the first play (MainMenu, SpawnCanvasInfoList) or from the menu.
/// Its close button calls Close.
/// </summary>
public class InfoList : MonoBehaviour
{
    /// <summary>
    /// Destroys the canvas and sets "InfoList", so it no longer shows by itself on play.
    /// </summary>
    public void Close()
    {
        PlayerPrefs.SetInt("InfoList", 1);
        Destroy(gameObject);
    }
}
