// Stand-in for Steamworks.NET (namespace Steamworks): no Steam client runs here. Persona name, app id, stats and achievements are plain in-memory values; no callback is ever dispatched.
using System.Collections.Generic;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultInvalidParam = 8
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId;
        }

        public static explicit operator ulong(CGameID that)
        {
            return that.m_GameID;
        }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    // Keeps the handler; Steam never calls back here.
    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private DispatchDelegate func;

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>();
            callback.func = func;
            return callback;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return string.Empty;
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            return new AppId_t(0);
        }
    }

    // Stats and achievements live in memory only.
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();

        // No Steam user is logged in, so there are no stats to ask for.
        public static bool RequestCurrentStats()
        {
            return false;
        }

        public static bool SetAchievement(string pchName)
        {
            if (string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            achievements[pchName] = true;
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            achievements[pchName] = false;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            bool achieved;
            bool known = pchName != null && achievements.TryGetValue(pchName, out achieved);
            pbAchieved = known && achievements[pchName];
            return known;
        }

        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            return pchKey == "name" || pchKey == "desc" ? pchName ?? string.Empty : string.Empty;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            stats[pchName] = nData;
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            stats.Clear();
            if (bAchievementsToo)
            {
                achievements.Clear();
            }
            return true;
        }
    }
}
