using UnityEngine;
using System.Collections.Generic;
using Steamworks;

internal class SteamStatsAndAchievements : MonoBehaviour
{
    public static SteamStatsAndAchievements singleton;

    #region Achievement

    private enum Achievement : int
    {
        ACH_WIN_ONE_GAME = 0,
        ACH_WIN_100_GAMES = 1,
        ACH_HEAVY_FIRE = 2,
        ACH_TRAVEL_FAR_ACCUM = 3,
        ACH_TRAVEL_FAR_SINGLE = 4,
    }

    /// <summary>
    /// Our achievement class.
    /// This just makes it easier to keep track of
    /// our achievements.
    /// </summary>
    private class Achievement_t
    {
        public int m_ID;
        public string m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        public bool m_bAchieved;
        public bool m_localIsFinish;

        /// <summary>
        /// Creates an Achievement.
        /// </summary>
        public Achievement_t(int id, string achievementID, string name, string desc)
        {
            m_ID = id;
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;

            m_localIsFinish = false;
        }
    }
    #endregion

    #region variable

    // Game ID
    private CGameID m_GameID;

    // did we get the stats from Steam?
    private bool m_bRequestedStats;
    private bool m_bStatsValid;

    // Should we store stats this frame?
    private bool m_bStoreStats;

    // Current Stat details
    private float m_flGameFeetTraveled;
    private float m_ulTickCountGameStart;
    private double m_flGameDurationSeconds;

    // Persisted Stat details
    private int m_nTotalGamesPlayed;
    private int m_nTotalNumWins;
    private int m_nTotalNumLosses;
    private float m_flTotalFeetTraveled;
    private float m_flMaxFeetTraveled;
    private float m_flAverageSpeed;

    #endregion

    #region statshList

    private int[] statsList = { 9, 10, 19, 20 };

    #endregion
    // Achievement array which will hold our achievements
    private List<Achievement_t> m_Achievements = new List<Achievement_t>();

    /// <summary>
    /// These are the User Stats callbacks. They will tell us if our user's stats have been
    /// received, and if they have changed.
    /// </summary>
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    void OnEnable()
    {
        SteamStatsAndAchievements.singleton = this;
        if (!SteamManager.Initialized)
        {
            return;
        }

        string name = Steamworks.SteamFriends.GetPersonaName();
        Debug.Log("steam user_name:" + name);
        m_GameID = new CGameID(SteamUtils.GetAppID());

        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        m_bRequestedStats = false;
        m_bStatsValid = false;

        // add steamKeys
        m_Achievements.Clear();
        foreach (LitJson.JSONNode item in AchievementManage.configDic.Values)
        {
            Achievement_t ach = new Achievement_t(
                item["achievement_id"].AsInt, 
                item["L_achievement_name"].ToString(),
                "name",
                "desc");
            m_Achievements.Add(ach);
        }
        //sync localdata
        syncLocalAchievements();
    }

    private void Update()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Get info from completed Currentstats async call
        if (!m_bRequestedStats)
        {
            // Is Steam Loaded? if no, can't get stats, done
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }

            // If yes, request our current stats
            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            m_bRequestedStats = bSuccess;
        }

        if (!m_bStatsValid)
            return;

        // visual play;
        foreach (Achievement_t ach in m_Achievements)
        {
            if (ach.m_bAchieved)
            {
                continue;
            }
            if (ach.m_localIsFinish)
            {
                UnlockAchievement(ach);
            }
        }

        // Store stats in the Steam database if necessary
        if (m_bStoreStats)
        {
            // already set any achievements in UnlockAchievement

            // set stats
            foreach (int item in statsList)
            {
                int value = AchievementManage.getAchievement(item).count;
                SteamUserStats.SetStat("Stats_"+item.ToString(), value);
            }
            bool bSuccess = SteamUserStats.StoreStats();
            // If this failed, we never sent anything to the server, try
            // again later.
            m_bStoreStats = !bSuccess;
        }
    }

    public void AddDistanceTraveled(float flDistance)
    {
        m_flGameFeetTraveled += flDistance;
    }

    private void UnlockAchievement(Achievement_t achievement)
    {
        achievement.m_bAchieved = true;
        // the icon may change once it's unlocked
        // mark it down
        SteamUserStats.SetAchievement(achievement.m_eAchievementID);

        // Store stats end of frame
        m_bStoreStats = true;
    }

    //-----------------------------------------------------------------------------
    // Purpose: We have stats data from Steam. It is authoritative, so update
    //			our data with those results now.
    //-----------------------------------------------------------------------------
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                m_bStatsValid = true;

                // load achievements
                foreach (Achievement_t ach in m_Achievements)
                {
                    bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID, out ach.m_bAchieved);
                    if (ret)
                    {
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID, "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID, "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID +
                                         "\nIs it registered in the Steam Partner site?");
                    }
                }
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Our stats data was stored!
    //-----------------------------------------------------------------------------
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                    callback.m_nGameID = (ulong) m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: An achievement was stored
    //-----------------------------------------------------------------------------
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    #region my achievement

    public void steamUnlockAchievement(int achievementId)
    {
        foreach(Achievement_t ach in m_Achievements)
        {
            if (ach.m_ID == achievementId)
            {
                ach.m_localIsFinish = true;
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: stats change
    //-----------------------------------------------------------------------------
    public void updateStatsCount()
    {
        m_bStoreStats = true;
    }
    #endregion
    private void syncLocalAchievements()
    {
        foreach (Achievement_t ach in m_Achievements)
        {
            if (ach.m_bAchieved)
            {
                continue;
            }
            if (AchievementManage.getAchievement(ach.m_ID).isFinished)
            {
                ach.m_localIsFinish = true;
            }
        }
    }
    private void clearAllAchievements()
    {
        foreach(Achievement_t ach in m_Achievements)
        {
            SteamUserStats.ClearAchievement(ach.m_eAchievementID);

        }
        SteamUserStats.ResetAllStats(true);
    }
}
