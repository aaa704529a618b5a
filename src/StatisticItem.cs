/*
 * Fills one leaderboard row's UI. StatisticMenu and StatisticWindow create a prefab carrying this
 * component and call SetStats for a player row or SetTextKey for a header, then pass a downloaded
 * avatar texture to OnAvatar or OnCez.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticItem : MonoBehaviour
{
    public Text _Place;
    public Text _Name;
    public Text _Score;
    public Image _Ave;
    public Image _Cez;
    public void SetStats(SteamController.PlayerSteamStat stats)
    {
        // A place of zero or below means the player has no rank, so both the place and the score
        // fall back to a dash.
        if (stats.Place > 0)
        {
            _Place.text = "№ " + stats.Place.ToString();
        }
        else
        {
            _Place.text = "№ -";
        }

        // Me equal to 1 marks the viewing player's own row, which gets a prefix and a red name.
        if (stats.Me == 1)
        {
            _Name.text = "(You) " + stats.Name;
            _Name.color = Color.red;
        }
        else
        {
            _Name.text = stats.Name;
        }

        if (stats.Place > 0)
        {
            _Score.text = stats.Score.ToString();
        }
        else
        {
            _Score.text = "-";
        }
    }

    public void SetStatsCustom(string place, string name, string score, int me)
    {
        _Place.text = place;

        if (me == 1)
        {
            _Name.text = "(You) " + name;
            _Name.color = Color.red;
        }
        else
        {
            _Name.text = name;
        }


        _Score.text = score;

    }
    public void SetTextKey(string key)
    {
        _Name.text = loc_settext.GetText(key);
    }
    public void SetText(string v)
    {
        _Name.text = v;
    }
    public void OnCez(Texture2D tex)
    {
        // A null texture, as after an avatar timeout, leaves the current sprite in place but still
        // shows the _Ave object.
        if (tex != null)
        {
            _Cez.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, -tex.height), Vector2.zero, 100.0f);
        }
        _Ave.enabled = true;
        _Ave.gameObject.SetActive(true);
    }
    public void OnAvatar(Texture2D tex)
    {
        if (tex != null)
        {
            _Cez.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, -tex.height), Vector2.zero, 100.0f);
        }
        // Unlike OnCez, this disables _Ave's Image component while activating its GameObject.
        _Ave.enabled = false;
        _Ave.gameObject.SetActive(true);
    }
}
