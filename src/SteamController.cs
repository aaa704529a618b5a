using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Steamworks;

/// <summary>
/// The game's link to Steam: achievements, stats, the run's score on the leaderboard and players'
/// pictures. Lives on the object kept across scenes, beside ConfigController and the IniUniFiles of
/// config.uni. Without Steam (SteamManager.Initialized false) nothing is sent and only the local
/// score is kept.
/// </summary>
public class SteamController : MonoBehaviour
{
    /// <summary>
    /// One leaderboard row. Me is 1 on the local player's own row; Place 0 means no entry.
    /// </summary>
    public class PlayerSteamStat
    {
        public int Place;
        public string Name;
        public int Score;
        public int Me;
        public CSteamID SteamID;
    }

    /// <summary>
    /// Filled by DownloadLeaderboard, which sets _PlayersSteamStatsUpdatet when done.
    /// </summary>
    public static List<PlayerSteamStat> _PlayersSteamStats = new List<PlayerSteamStat>();
    public static bool _PlayersSteamStatsUpdatet;
    /// <summary>
    /// Filled by DownloadStatsFor_THIS_USER, which sets _PlayersSteamStatsUpdatetFOR_THIS_USER.
    /// </summary>
    public static PlayerSteamStat _PlayersSteamStatsTHIS_USER;
    public static bool _PlayersSteamStatsUpdatetFOR_THIS_USER;
    /// <summary>
    /// The picture asked for by CallGetSteamAvatar; null until it has come.
    /// </summary>
    public static Texture2D _AvatarTemp;

    static int _LocalScore;
    /// <summary>
    /// The score of the run: the sum of the Player's score list, kept after the Player is gone.
    /// </summary>
    public static int GetLocalScore { get { return _LocalScore; } }

    Player _Player;
    bool _SUploaded;
    Coroutine _AvatarCor;
    CallResult<LeaderboardFindResult_t> _FindResult;
    CallResult<LeaderboardScoreUploaded_t> _UploadResult;
    CallResult<LeaderboardScoresDownloaded_t> _DownloadResult;

    void Start()
    {
        // ConfigController has read config.uni into the IniUniFiles beside this in its Awake.
        GameSettings.LoadNM();

        if (SteamManager.Initialized)
            SteamUserStats.RequestCurrentStats();
    }

    void Update()
    {
        KeepScore();
    }

    void KeepScore()
    {
        if (_Player == null)
            _Player = FindObjectOfType<Player>();
        if (_Player != null)
            _LocalScore = _Player.GetPSS().Sum();
    }

    public void AchievementManager(string id)
    {
        if (!SteamManager.Initialized)
            return;
        SteamUserStats.SetAchievement(id);
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Adds add to the Steam stat of that name.
    /// </summary>
    public void StatManager(string stat, int add)
    {
        if (!SteamManager.Initialized)
            return;
        int v;
        SteamUserStats.GetStat(stat, out v);
        SteamUserStats.SetStat(stat, v + add);
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Takes the run's score and uploads it to "TopPlayers", where Steam keeps the better of it and
    /// the stored one. GetSUploadedStatus turns true when Steam has taken it.
    /// </summary>
    public IEnumerator CheckScoreAndUpload()
    {
        _SUploaded = false;
        KeepScore();
        FindLeaderboard("TopPlayers", board =>
        {
            _UploadResult = CallResult<LeaderboardScoreUploaded_t>.Create((r, io) => { _SUploaded = true; });
            _UploadResult.Set(SteamUserStats.UploadLeaderboardScore(board, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, _LocalScore, null, 0));
        });
        yield break;
    }

    public bool GetSUploadedStatus()
    {
        return _SUploaded;
    }

    /// <summary>
    /// The top ten of the leaderboard into _PlayersSteamStats.
    /// </summary>
    public void DownloadLeaderboard(string name)
    {
        _PlayersSteamStatsUpdatet = false;
        FindLeaderboard(name, board =>
        {
            _DownloadResult = CallResult<LeaderboardScoresDownloaded_t>.Create((r, io) =>
            {
                _PlayersSteamStats = ReadEntries(r);
                _PlayersSteamStatsUpdatet = true;
            });
            _DownloadResult.Set(SteamUserStats.DownloadLeaderboardEntries(board, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 10));
        });
    }

    /// <summary>
    /// This user's own entry into _PlayersSteamStatsTHIS_USER, with Place 0 when there is none.
    /// </summary>
    public void DownloadStatsFor_THIS_USER(string name)
    {
        _PlayersSteamStatsUpdatetFOR_THIS_USER = false;
        FindLeaderboard(name, board =>
        {
            CSteamID me = SteamUser.GetSteamID();
            _DownloadResult = CallResult<LeaderboardScoresDownloaded_t>.Create((r, io) =>
            {
                List<PlayerSteamStat> l = ReadEntries(r);
                _PlayersSteamStatsTHIS_USER = l.Count > 0 ? l[0] : new PlayerSteamStat { Name = SteamFriends.GetFriendPersonaName(me), Me = 1, SteamID = me };
                _PlayersSteamStatsUpdatetFOR_THIS_USER = true;
            });
            _DownloadResult.Set(SteamUserStats.DownloadLeaderboardEntriesForUsers(board, new[] { me }, 1));
        });
    }

    void FindLeaderboard(string name, System.Action<SteamLeaderboard_t> then)
    {
        _FindResult = CallResult<LeaderboardFindResult_t>.Create((r, io) =>
        {
            if (!io && r.m_bLeaderboardFound != 0)
                then(r.m_hSteamLeaderboard);
        });
        _FindResult.Set(SteamUserStats.FindLeaderboard(name));
    }

    List<PlayerSteamStat> ReadEntries(LeaderboardScoresDownloaded_t r)
    {
        ulong me = SteamUser.GetSteamID().m_SteamID;
        List<PlayerSteamStat> l = new List<PlayerSteamStat>();
        for (int i = 0; i < r.m_cEntryCount; i++)
        {
            LeaderboardEntry_t e;
            SteamUserStats.GetDownloadedLeaderboardEntry(r.m_hSteamLeaderboardEntries, i, out e, null, 0);
            l.Add(new PlayerSteamStat
            {
                Place = e.m_nGlobalRank,
                Name = SteamFriends.GetFriendPersonaName(e.m_steamIDUser),
                Score = e.m_nScore,
                Me = e.m_steamIDUser.m_SteamID == me ? 1 : 0,
                SteamID = e.m_steamIDUser
            });
        }
        return l;
    }

    /// <summary>
    /// Clears _AvatarTemp and loads that player's picture into it.
    /// </summary>
    public void CallGetSteamAvatar(CSteamID id)
    {
        _AvatarTemp = null;
        if (_AvatarCor != null)
            StopCoroutine(_AvatarCor);
        _AvatarCor = StartCoroutine(GetSteamAvatar(id));
    }

    IEnumerator GetSteamAvatar(CSteamID id)
    {
        // -1 while Steam is still fetching the picture, 0 when the player has none.
        int image;
        while ((image = SteamFriends.GetLargeFriendAvatar(id)) == -1)
            yield return null;

        uint w, h;
        if (image == 0 || !SteamUtils.GetImageSize(image, out w, out h))
            yield break;
        byte[] rgba = new byte[w * h * 4];
        if (!SteamUtils.GetImageRGBA(image, rgba, rgba.Length))
            yield break;
        Texture2D tex = new Texture2D((int)w, (int)h, TextureFormat.RGBA32, false);
        tex.LoadRawTextureData(rgba);
        tex.Apply();
        _AvatarTemp = tex;
    }
}
