// Stand-in for Steamworks.NET (namespace Steamworks, and its SteamManager script): only the members
// that SteamController calls. There is no Steam client here, so SteamManager.Initialized is false
// and every call into Steam throws, as Steamworks.NET does before Steam is initialised.
using System;
using UnityEngine;

/// <summary>Steamworks.NET's script that starts Steam; here Steam never starts.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get { return false; } }
}

namespace Steamworks
{
    public struct CSteamID { public ulong m_SteamID; }
    public struct SteamAPICall_t { }
    public struct SteamLeaderboard_t { }
    public struct SteamLeaderboardEntries_t { }

    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0 }

    public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
    public struct LeaderboardScoreUploaded_t { }
    public struct LeaderboardScoresDownloaded_t { public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries; public int m_cEntryCount; }
    /// <summary>
    /// Steamworks.NET's LeaderboardEntry_t also carries the detail count and a UGC handle; this
    /// stub keeps only the user, the rank and the score.
    /// </summary>
    public struct LeaderboardEntry_t { public CSteamID m_steamIDUser; public int m_nGlobalRank; public int m_nScore; }

    /// <summary>Calls back when Steam answers an asynchronous call; no answer ever comes here.</summary>
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        /// <summary>
        /// Create ignores func and Set ignores the handle, so no delegate is ever run, unlike
        /// Steamworks.NET, where Set registers the call and the delegate runs once Steam answers.
        /// </summary>
        public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(); }
        public void Set(SteamAPICall_t hAPICall) { }
    }

    static class NotInitialized
    {
        public static Exception Error() { return new InvalidOperationException("Steamworks is not initialized."); }
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() { throw NotInitialized.Error(); }
        public static bool SetAchievement(string pchName) { throw NotInitialized.Error(); }
        public static bool GetStat(string pchName, out int pData) { throw NotInitialized.Error(); }
        public static bool SetStat(string pchName, int nData) { throw NotInitialized.Error(); }
        public static bool StoreStats() { throw NotInitialized.Error(); }
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) { throw NotInitialized.Error(); }
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount) { throw NotInitialized.Error(); }
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd) { throw NotInitialized.Error(); }
        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers) { throw NotInitialized.Error(); }
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax) { throw NotInitialized.Error(); }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() { throw NotInitialized.Error(); }
    }

    public static class SteamFriends
    {
        public static string GetFriendPersonaName(CSteamID steamIDFriend) { throw NotInitialized.Error(); }
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend) { throw NotInitialized.Error(); }
    }

    public static class SteamUtils
    {
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight) { throw NotInitialized.Error(); }
        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize) { throw NotInitialized.Error(); }
    }
}
