/*
 * Shows the end-of-run statistics scene. Awake mutes audio and picks which final object to show
 * from the static SceneID. Start then fades the screen in while raising the volume, and starts
 * UpdateStatsList when Steam is initialized. That coroutine downloads the leaderboard and the
 * player's own entry, waiting on static flags of SteamController, then builds rows under
 * _ContentRoot, fetching one avatar at a time. UpdateStatsListCor also serves as the loading
 * state: Update spins _LoadBar while it is non-null, and the coroutine clears it when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Steamworks;

public class StatisticMenu : MonoBehaviour
{
    public SteamController _SteamController;
    public GameObject _StatisticItemPrefab;
    public GameObject _StatisticItemTextPrefab;
    public GameObject _ContentRoot;
    public RectTransform _LoadBar;
    /// <summary>
    /// Static so that a previous scene can set it before loading this one; 1 shows _FinalShit and
    /// every other value shows _FinalTry.
    /// </summary>
    public static int SceneID = 0;
    public Image _Fade;
    public Button _MenuButton;

    public GameObject _FinalTry;
    public GameObject _FinalShit;

    private void Awake()
    {
        // Volume starts at zero so UnFadeAndSound can ramp it up; this also keeps the menu button
        // locked until the ramp finishes.
        AudioListener.volume = 0;
        switch (SceneID)
        {
            case 0:
                _FinalTry.SetActive(true);
                _FinalShit.SetActive(false);
                break;
            case 1:
                _FinalTry.SetActive(false);
                _FinalShit.SetActive(true);
                break;
            default:
                _FinalTry.SetActive(true);
                _FinalShit.SetActive(false);
                break;
        }
    }
    void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        _MenuButton.onClick.AddListener(ClickMenu);
        _MenuButton.interactable = false;

        StartCoroutine(UnFadeAndSound());

        _SteamController = FindObjectOfType<SteamController>();

        // Without Steam no leaderboard is loaded and only the local score is shown.
        if (SteamManager.Initialized)
        {
            // The null check stops a second list build from starting while one is still running.
            if (UpdateStatsListCor == null)
            {
                UpdateStatsListCor = StartCoroutine(UpdateStatsList());
            }
        }
        else
        {
            _ThisScoreText.text = loc_settext.GetText("CurrentScore") + ": " + SteamController.GetLocalScore;
        }


    }

    void ClickMenu()
    {
        SceneManager.LoadScene("Mainmenu");
    }


    Coroutine UpdateStatsListCor;
    float FadeAlpha = 1;
    public Text _ThisScoreText;
    public Image _ThisScoreTextBG;

    void Update()
    {


        if (SteamManager.Initialized)
        {
            if (UpdateStatsListCor != null)
            {
                if (!_LoadBar.gameObject.activeSelf)
                    _LoadBar.gameObject.SetActive(true);


                // Spins the loader by 500 degrees per second while a list build is running.
                _LoadBar.transform.Rotate(0, 0, Time.deltaTime * -500);
            }
            else
            {
                if (_LoadBar.gameObject.activeSelf)
                    _LoadBar.gameObject.SetActive(false);
            }
        }
        else
        {
            if (_LoadBar.gameObject.activeSelf)
                _LoadBar.gameObject.SetActive(false);
        }
        
        // Exact equality works because Mathf.MoveTowards returns the target itself once it is
        // within one step of it.
        if(AudioListener.volume == AudioSettings.GetVolume())
        {
            _MenuButton.interactable = true;
        }
    }

    IEnumerator UnFadeAndSound()
    {
        // Both values move at one unit per second. From alpha 1 the fade takes one second, and a
        // target volume of 0.5 is reached from 0 after half a second. The loop ends only when both
        // land exactly on their targets.
        while (FadeAlpha != 0 || AudioListener.volume != AudioSettings.GetVolume())
        {
            FadeAlpha = Mathf.MoveTowards(FadeAlpha, 0, Time.deltaTime);
            _Fade.color = new Color(0, 0, 0, FadeAlpha);

            AudioListener.volume = Mathf.MoveTowards(AudioListener.volume, AudioSettings.GetVolume(), Time.deltaTime);
            yield return null;
        }       
    }

    IEnumerator UpdateStatsList()
    {
        yield return new WaitForEndOfFrame();
        // Destroy only takes effect at the end of the frame, so childCount and the indexes stay
        // valid while this loop runs.
        for (int j = 0; j < _ContentRoot.transform.childCount; j++)
        {
            Destroy(_ContentRoot.transform.GetChild(j).gameObject);
        }

        _SteamController.DownloadLeaderboard("TopPlayers");

        // The two downloads run one after another, and each waits on a static flag that
        // SteamController sets.
        yield return new WaitUntil(()=> { return (SteamController._PlayersSteamStatsUpdatet ==  true); });

        _SteamController.DownloadStatsFor_THIS_USER("TopPlayers");

        yield return new WaitUntil(() => { return SteamController._PlayersSteamStatsUpdatetFOR_THIS_USER == true; });

        StatisticItem si;

        si = Instantiate(_StatisticItemTextPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
        si.SetTextKey("YourCurrentRecord");

        si = Instantiate(_StatisticItemPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
        si.SetStats(SteamController._PlayersSteamStatsTHIS_USER);

        _SteamController.CallGetSteamAvatar(SteamController._PlayersSteamStatsTHIS_USER.SteamID);

        // Waits up to 15 seconds of scaled game time for the avatar. After a timeout, OnAvatar
        // still gets whatever _AvatarTemp holds, and a null texture only leaves the sprite
        // unchanged.
        float timeOut = 0;
        while (SteamController._AvatarTemp == null && timeOut < 15)
        {
            timeOut += Time.deltaTime;
            yield return null;
        }

        si.OnAvatar(SteamController._AvatarTemp);

        // If the online record is at least as high as the local score, there is no new record. A
        // lower one, such as 120 online against 150 local, shows the red NewRecord banner instead.
        if (SteamController._PlayersSteamStatsTHIS_USER.Score >= SteamController.GetLocalScore)
        {
            _ThisScoreTextBG.gameObject.SetActive(true);
            _ThisScoreTextBG.color = new Color32(0, 180, 255, 45);
            _ThisScoreText.text = loc_settext.GetText("CurrentScore") + ": " + SteamController.GetLocalScore;
        }
        else
        {
            _ThisScoreTextBG.gameObject.SetActive(true);
            _ThisScoreTextBG.color = new Color32(144, 0, 0, 255);
            _ThisScoreText.text = loc_settext.GetText("NewRecord") + "!";

        }


        // Only the first ten entries are shown. Entry 0 gets its own TopPlayer header and an OnCez
        // row, followed by the Top10Players header, and entries 1 to 9 follow as normal rows. With
        // 25 entries the loop breaks when i reaches 10.
        int i = 0;
        foreach (var item in SteamController._PlayersSteamStats)
        {

            if (i < 10)
            {
                if (i == 0)
                {

                    si = Instantiate(_StatisticItemTextPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
                    si.SetTextKey("TopPlayer");

                    si = Instantiate(_StatisticItemPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
                    si.SetStats(item);

                    _SteamController.CallGetSteamAvatar(item.SteamID);

                    timeOut = 0;
                    while (SteamController._AvatarTemp == null && timeOut < 15)
                    {
                        timeOut += Time.deltaTime;
                        yield return null;
                    }

                    si.OnCez(SteamController._AvatarTemp);

                    si = Instantiate(_StatisticItemTextPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
                    si.SetTextKey("Top10Players");
                }
                else
                {
                    si = Instantiate(_StatisticItemPrefab, _ContentRoot.transform, false).GetComponent<StatisticItem>();
                    si.SetStats(item);

                    _SteamController.CallGetSteamAvatar(item.SteamID);

                    timeOut = 0;
                    while (SteamController._AvatarTemp == null && timeOut < 15)
                    {
                        timeOut += Time.deltaTime;
                        yield return null;
                    }

                    si.OnAvatar(SteamController._AvatarTemp);
                }
                i++;
            }
            else
            {
                break;
            }
        }
        // Clearing the handle is what makes Update hide the loader.
        UpdateStatsListCor = null;
    }
}
