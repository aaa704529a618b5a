/*
 * Runs an in-game leaderboard panel that opens and closes with a scale animation driven from
 * Update. The animation uses unscaled time, so it still runs when the time scale is zero.
 * Click_Open activates the panel and calls Reload, which finds the SteamController if none is
 * assigned. Reload then starts UpdateStatsList when Steam is initialized and no build is already
 * running. The coroutine clears the content, waits for the leaderboard and the player's own entry,
 * then adds header and player rows with avatars fetched one at a time, passing each step to
 * LogAdd. UpdateStatsListCor is the loading state, which Update shows with a spinning _LoadBar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatisticWindow : MonoBehaviour
{
    public SteamController _SteamController;
    public GameObject _StatisticItemPrefab;
    public GameObject _StatisticItemTextPrefab;
    public GameObject _ContentRoot;
    public RectTransform _LoadBar;
    public RectTransform _RectTransform;
    /// <summary>
    /// Scale change per second: going from 0 to 1, the panel opens in 0.2 seconds.
    /// </summary>
    float _OpenSpeed = 5;
    /// <summary>
    /// Set by Click_Open and cleared by Click_Close; Update animates the panel toward the matching
    /// state each frame.
    /// </summary>
    bool Open;
    public RectTransform _RectContent;
    public Image _BackGround;

    Coroutine UpdateStatsListCor;
    public Text _Log;
    public ScrollRect _ScrollRect;
    float FadeAlpha = 1;
    void Reload()
    {
        // FindObjectOfType is only tried when no controller is assigned, so a reference set in the
        // inspector is kept.
        if(_SteamController == null)
        {
            LogAdd("get SteamC");
            _SteamController = FindObjectOfType<SteamController>();
        }

        if (SteamManager.Initialized && _SteamController != null)
        {
            LogAdd("SteamC init = true");
            // If a build is still running, opening again does not restart it and the list being
            // built stays.
            if (UpdateStatsListCor == null)
            {
                LogAdd("call upd stats");
                UpdateStatsListCor = StartCoroutine(UpdateStatsList());
            }
        }
        else
        {
            if(_SteamController == null)
            {
                LogAdd("SteamC = null");
            }

            if (!SteamManager.Initialized)
            {
                LogAdd("not init");
            }
        }
    }
    public void Click_Open()
    {
        // The panel is activated before Reload so it is visible while the list loads.
        _RectTransform.gameObject.SetActive(true);
        Open = true;

        Reload();
    }
    public void Click_Close()
    {
        // Only the flag changes here; Update then shrinks the panel and finally deactivates it.
        Open = false;
    }
    void Update()
    {
        if (UpdateStatsListCor != null)
        {
            if (!_LoadBar.gameObject.activeSelf)
                _LoadBar.gameObject.SetActive(true);


            _LoadBar.transform.Rotate(0, 0, Time.deltaTime * -500);
        }
        else
        {
            if (_LoadBar.gameObject.activeSelf)
                _LoadBar.gameObject.SetActive(false);
        }


        if (Open)
        {
            // Color.Lerp with unscaled delta time moves the background a fraction of the remaining
            // distance each frame, not at a fixed speed.
            if (_RectTransform.localScale.x != 1 || _BackGround.color.a < 250)
            {
                _BackGround.color = Color.Lerp(_BackGround.color, new Color32(109, 151, 186, 255), Time.unscaledDeltaTime);
                _RectTransform.localScale = Vector3.MoveTowards(_RectTransform.localScale, Vector3.one, _OpenSpeed * Time.unscaledDeltaTime);
            }
          
        }
        else
        {
            // Shrinking runs only while scale x is nonzero and anchored x is not -150. Once either
            // condition fails, the panel is deactivated on the next branch.
            if (_RectTransform.localScale.x != 0 && _RectTransform.anchoredPosition.x != -150)
            {
                _RectTransform.localScale = Vector3.MoveTowards(_RectTransform.localScale, new Vector3(0, 1, 1), _OpenSpeed * Time.unscaledDeltaTime);
            }
            else if (_RectTransform.gameObject.activeSelf)
            {
                _RectTransform.gameObject.SetActive(false);
                // Resetting alpha to zero makes the next open fade the background in again from
                // transparent.
                _BackGround.color = new Color32(109, 151, 186, 0);
            }
        }
    }


    IEnumerator UpdateStatsList()
    {
        yield return new WaitForEndOfFrame();
        // Destroy is deferred to the end of the frame, so the child count stays fixed while this
        // loop indexes the children.
        for (int j = 0; j < _ContentRoot.transform.childCount; j++)
        {
            Destroy(_ContentRoot.transform.GetChild(j).gameObject);
        }

        LogAdd("download leaderboard");
        _SteamController.DownloadLeaderboard("TopPlayers");

        LogAdd("wait leaderboard");
        yield return new WaitUntil(() => { return (SteamController._PlayersSteamStatsUpdatet == true); });
        LogAdd("leaderboard = true");

        LogAdd("download stat for this user");
        _SteamController.DownloadStatsFor_THIS_USER("TopPlayers");


        LogAdd("wait stats for this user");
        yield return new WaitUntil(() => { return SteamController._PlayersSteamStatsUpdatetFOR_THIS_USER == true; });
        LogAdd("download = true");


        StatisticItem si;

        LogAdd("set lable");
        si = Instantiate(_StatisticItemTextPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
        si.SetTextKey("YourCurrentRecord");

        LogAdd("set lable for this user");
        si = Instantiate(_StatisticItemPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
        si.SetStats(SteamController._PlayersSteamStatsTHIS_USER);

        LogAdd("load avatar for this user");
        _SteamController.CallGetSteamAvatar(SteamController._PlayersSteamStatsTHIS_USER.SteamID);


        LogAdd("wait");
        float timeOut = 0;
        // Unscaled time keeps the 15-second avatar limit counting even when the time scale is
        // zero.
        while (SteamController._AvatarTemp == null && timeOut < 15)
        {
            timeOut += Time.unscaledDeltaTime;
            yield return null;
        }

        // Unlike StatisticMenu, a timed-out avatar request leaves the row untouched instead of
        // calling OnAvatar.
        if(SteamController._AvatarTemp != null)
        {
            LogAdd("set avatar");
            si.OnAvatar(SteamController._AvatarTemp);
        }

        LogAdd("set labels for other user");
        int i = 0;
        foreach (var item in SteamController._PlayersSteamStats)
        {

            // Uses the same layout as the menu. Entry 0 goes under TopPlayer with OnCez, then
            // Top10Players heads entries 1 to 9, and the loop stops at the eleventh entry.
            if (i < 10)
            {
                if (i == 0)
                {
                    LogAdd("set label");
                    si = Instantiate(_StatisticItemTextPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
                    si.SetTextKey("TopPlayer");

                    LogAdd("user 1: set label");
                    si = Instantiate(_StatisticItemPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
                    si.SetStats(item);

                    LogAdd("load avatar for user 1");
                    _SteamController.CallGetSteamAvatar(item.SteamID);

                    LogAdd("wait");
                    timeOut = 0;
                    while (SteamController._AvatarTemp == null && timeOut < 15)
                    {
                        timeOut += Time.unscaledDeltaTime;
                        yield return null;
                    }

                    if (SteamController._AvatarTemp != null)
                    {
                        LogAdd("set avatar for user 1");
                        si.OnCez(SteamController._AvatarTemp);
                    }

                    

                    LogAdd("set lable");
                    si = Instantiate(_StatisticItemTextPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
                    si.SetTextKey("Top10Players");
                }
                else
                {
                    LogAdd("set lable for user "+i.ToString());
                    si = Instantiate(_StatisticItemPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
                    si.SetStats(item);

                    LogAdd("load avatar for user "+i.ToString());
                    _SteamController.CallGetSteamAvatar(item.SteamID);

                    LogAdd("wait");
                    timeOut = 0;
                    while (SteamController._AvatarTemp == null && timeOut < 15)
                    {
                        timeOut += Time.unscaledDeltaTime;
                        yield return null;
                    }

                    if (SteamController._AvatarTemp != null)
                    {
                        LogAdd("set avatar for user " + i.ToString());
                        si.OnAvatar(SteamController._AvatarTemp);
                    }
                }
                i++;
            }
            else
            {
                LogAdd("break load");
                break;
            }
        }
        LogAdd("end cor");
        // Clearing the handle lets Update hide the loader and lets Reload start a new build on the
        // next open.
        UpdateStatsListCor = null;
        LogAdd("cor = null");
    }

    int q;
    public void LogAdd(string s)
    {
    }
}
