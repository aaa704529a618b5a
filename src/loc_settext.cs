using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the text of _Key on the Text beside it.
/// </summary>
public class loc_settext : MonoBehaviour
{
    public string _Key;

    void Start()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        GetComponent<Text>().text = GetText(_Key);
    }

    /// <summary>
    /// The text of a key in the game's language. Only the EN file ships, so that is the language;
    /// a key missing from it shows as the key itself.
    /// </summary>
    public static string GetText(string key)
    {
        string text;
        return loc_EN.D.TryGetValue(key, out text) ? text : key;
    }
}
