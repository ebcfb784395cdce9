/*
 * Tracks achievement progress against a config table and forwards it to the store channel in use.
 * The static constructor indexes the "achievement" config rows by achievement_id into configDic.
 * setAchievementList must supply the saved list before any lookup, because getAchievement searches
 * that list and appends new entries to it, taking each target from the row's p1 field.
 * triggerMatchEnd and checkAchievement both end in finishAchievementOnce or setAchievementCount.
 * These update the count, mark first completion, and then call checkChannelAchievement, which
 * reports to WeGame through the rail SDK handle or to Steam.
 */
using System;
using System.Collections.Generic;
using rail;
using UnityEngine;

/// <summary>
/// Saved progress for one achievement: count is current progress, finishCount is the target copied
/// from config, and isFinished is set the first time count reaches the target.
/// </summary>
[Serializable]
public class Achievement
{
    public int id;
    public int finishCount;
    public int count;
    public bool isFinished;
}
public static class AchievementManage
{
    /// <summary>
    /// Supplied by setAchievementList and shared with the save data; getAchievement appends to it,
    /// so it must be non-null before any lookup.
    /// </summary>
    public static List<Achievement> achievementList;

    /// <summary>
    /// Config rows keyed by achievement_id; a duplicate id in the table makes Dictionary.Add throw
    /// during static initialization.
    /// </summary>
    public static Dictionary<int, LitJson.JSONNode> configDic = new Dictionary<int, LitJson.JSONNode>();
    /// <summary>
    /// Created by createWegameAchievement; the WeGame methods below reach it only after
    /// wegamePlayerAchievementStatus is true.
    /// </summary>
    private static IRailPlayerAchievement wegamePlayerAchievement;
    /// <summary>
    /// While false, finishWegameAchievement and setWegameAchievementProgress return without
    /// touching the SDK handle.
    /// </summary>
    private static bool wegamePlayerAchievementStatus = false;

    /// <summary>
    /// Runs once before the class is first used and reads ConfigManage.Data, so the achievement
    /// config must be loaded by then.
    /// </summary>
    static AchievementManage()
    {
        for (int i = 0; i < ConfigManage.Data["achievement"].Count; i++)
        {
            LitJson.JSONNode serverItem = ConfigManage.Data["achievement"][i];
            int id = serverItem["achievement_id"].AsInt;
            configDic.Add(id, serverItem);
        }
    }

    public static void createWegameAchievement()
    {
        RailID rail_id = new RailID(0);
        // Creates the player achievement object for RailID(0) and then starts an asynchronous
        // request for its data.
        wegamePlayerAchievement = rail_api.RailFactory().RailAchievementHelper()
                                      .CreatePlayerAchievement(rail_id);
        wegamePlayerAchievement.AsyncRequestAchievement("AsyncRequestAchievement");
    }

    public static void setWegameAchievementStatus(bool flag)
    {
        wegamePlayerAchievementStatus = flag;
    }

    public static void finishWegameAchievement(Achievement achievement)
    {
        if (!wegamePlayerAchievementStatus)
        {
            return;
        }
        // The platform-side key is the row's L_achievement_name, not the numeric id.
        string wegameKey = configDic[achievement.id]["L_achievement_name"].ToString();
        bool rev = false;
        wegamePlayerAchievement.HasAchieved(wegameKey, out rev);
        Debug.Log((string)configDic[achievement.id]["achievement_name"] + " wegame " + rev);
        // Only a key not yet achieved is made and then stored; an already achieved key is only
        // logged.
        if (!rev)
        {
            Debug.Log((string)configDic[achievement.id]["achievement_name"] + " 成就 wegame 首次完成！");
            wegamePlayerAchievement.MakeAchievement(wegameKey);
            AsyncStoreWeGameAchievement();
        }
        else
        {
            Debug.Log((string)configDic[achievement.id]["achievement_name"] + " 成就 wegame 已经完成.");
        }
    }

    public static void setWegameAchievementProgress(Achievement achievement)
    {
        if (!wegamePlayerAchievementStatus)
        {
            return;
        }
        string wegameKey = configDic[achievement.id]["L_achievement_name"].ToString();
        // Reports count as current progress and finishCount as the maximum, both cast to uint.
        wegamePlayerAchievement.AsyncTriggerAchievementProgress(wegameKey, (uint)achievement.count, (uint)achievement.finishCount, string.Empty);
    }

    /// <summary>
    /// Targets other than 1 are reported as progress on every change; single-step achievements are
    /// pushed only once count reaches 1. For example, finishCount 10 with count 3 sends progress 3
    /// of 10 on WeGame, while finishCount 1 with count 0 sends nothing.
    /// </summary>
    private static void checkChannelAchievement(Achievement achievement)
    {
        if (ConfigManage.versionInfo.channel == VersionChannel.WeGame)
        {
            if (achievement.finishCount != 1)
            {
                setWegameAchievementProgress(achievement);
            }
            else
            {
                if (achievement.count >= achievement.finishCount)
                {
                    finishWegameAchievement(achievement);
                }
            }
        }
        else if (ConfigManage.versionInfo.channel == VersionChannel.Steam && SteamStatsAndAchievements.singleton)
        {
            if (achievement.finishCount != 1)
            {
                SteamStatsAndAchievements.singleton.updateStatsCount();
            }
            else
            {
                if (achievement.count >= achievement.finishCount)
                {
                    SteamStatsAndAchievements.singleton.steamUnlockAchievement(achievement.id);
                }
            }
        }
    }

    private static void AsyncStoreWeGameAchievement()
    {
        wegamePlayerAchievement.AsyncStoreAchievement(string.Empty);
    }

    public static void setAchievementList(List<Achievement> list)
    {
        achievementList = list;
    }

    /// <summary>
    /// Linear search by id. When the id is not found, a fresh entry with count 0 is created with
    /// its target parsed from p1 and added to the list. configDic[id] throws for an id missing from
    /// the config, and int.Parse throws if p1 is not an integer string.
    /// </summary>
    public static Achievement getAchievement(int id)
    {
        Achievement achievement = null;
        foreach (Achievement item in achievementList)
        {
            if (item.id == id)
            {
                achievement = item;
                break;
            }
        }
        if (achievement == null)
        {
            achievement = new Achievement();
            LitJson.JSONNode serverItem = configDic[id];
            achievement.id = id;
            achievement.count = 0;
            achievement.isFinished = false;
            achievement.finishCount = int.Parse((string)serverItem["p1"]);
            achievementList.Add(achievement);
        }
        return achievement;
    }

    /// <summary>
    /// Adds one to the count. The first time the count reaches finishCount, the achievement is
    /// marked finished and logged; later calls keep counting but skip that step. For example, with
    /// finishCount 3, the third call sets isFinished and the fourth raises count to 4 without
    /// logging again.
    /// </summary>
    public static void finishAchievementOnce(int id)
    {
        Achievement achievement = getAchievement(id);
        achievement.count++;
        if (achievement.count >= achievement.finishCount && !achievement.isFinished)
        {
            achievement.isFinished = true;
            finishAchievementFirst(achievement);
        }
        // Global data is written on every increment, before the channel is notified.
        ArchiveController.writeGlobalData();
        checkChannelAchievement(achievement);
    }

    /// <summary>
    /// Overwrites the count instead of adding to it and does not write global data itself. Lowering
    /// the count leaves isFinished unchanged.
    /// </summary>
    private static void setAchievementCount(int id, int count)
    {
        Achievement achievement = getAchievement(id);
        achievement.count = count;
        if (achievement.count >= achievement.finishCount && !achievement.isFinished)
        {
            achievement.isFinished = true;
            finishAchievementFirst(achievement);
        }
        checkChannelAchievement(achievement);
    }

    public static void finishAchievementFirst(Achievement achievement)
    {
        Debug.Log((string)configDic[achievement.id]["achievement_name"] + " 成就首次完成！");
    }

    /// <summary>
    /// A win increments 1, 9 and 20 unconditionally, and a loss resets 20 to 0. So 20 holds the
    /// number of wins since the last loss: three wins followed by a loss leaves 0.
    /// </summary>
    public static void triggerMatchEnd(bool isWin)
    {
        if (isWin)
        {
            finishAchievementOnce(1);
            finishAchievementOnce(9);
            finishAchievementOnce(20);
            // Counts 12 only when the score for team 0 is below the score for matchInfo.teamId.
            if (RoleManage.getNpcTeamScore(0) < RoleManage.getNpcTeamScore(ClubController.singleton.matchInfo.teamId))
            {
                finishAchievementOnce(12);
            }
            if (ClubController.singleton.matchInfo.id == 26)
            {
                finishAchievementOnce(26);
            }
            if (ClubController.singleton.matchInfo.id == 27)
            {
                finishAchievementOnce(27);
            }
            if (BattleManage.singleton.battleRealTime < 1200)
            {
                finishAchievementOnce(30);
            }
            // Both flags start true and are cleared by any checked hero, so they hold only if
            // every non-red hero passes.
            bool isFullSpirit = true;
            bool isNoDie = true;
            foreach (BattlePlayer hero in BattleManage.singleton.allHeros)
            {
                if (hero.team_type == teamType.red)
                {
                    continue;
                }
                // isFullSpirit needs hasSpiritCollapse() to return true for every checked hero.
                if (!hero.uiData.hasSpiritCollapse())
                {
                    isFullSpirit = false;
                }
                if (hero.kdaData.dieCount > 0)
                {
                    isNoDie = false;
                }
            }
            if (isFullSpirit)
            {
                finishAchievementOnce(29);
            }
            if (isNoDie)
            {
                finishAchievementOnce(23);
            }
            if (BattleManage.singleton.way3AllDamaged)
            {
                finishAchievementOnce(24);
            }
        }
        else
        {
            setAchievementCount(20, 0);
        }
    }

    public static bool isAchievementFinished(int id)
    {
        var achievement = getAchievement(id);
        return achievement.isFinished;
    }

    /// <summary>
    /// Returns at once for a finished achievement; note that this lookup creates the entry if it is
    /// missing. Each case computes its condition from another manager and counts once when the
    /// condition holds. Unlisted ids do nothing.
    /// </summary>
    public static void checkAchievement(int id)
    {
        if(isAchievementFinished(id))
        {
            return;
        }
        switch (id)
        {
            case 13:
                if (SponsorManage.getSignSponsorCount() == SponsorManage.sponsorConfig.Count)
                {
                    finishAchievementOnce(id);
                }
                break;
            case 14:
                if (TacticManage.getCompeleteTacticList().Count == TacticManage.canLearnCount)
                {
                    finishAchievementOnce(id);
                }
                break;
            case 15:
                // Needs at least one player with talentLevel 7 or more in each of the five
                // positions. A battlePosId outside these keys throws KeyNotFoundException on the
                // increment.
                Dictionary<String, int> tempPositionTalentDic = new Dictionary<string, int>();
                tempPositionTalentDic.Add("TOP", 0);
                tempPositionTalentDic.Add("JUN", 0);
                tempPositionTalentDic.Add("MID", 0);
                tempPositionTalentDic.Add("ADC", 0);
                tempPositionTalentDic.Add("SUP", 0);
                Boolean isDone = true;
                foreach (RoleAttribute role in ClubController.singleton.playerList)
                {
                    if (role.talentLevel >= 7)
                    {
                        tempPositionTalentDic[role.battlePosId]++;
                    }
                }
                foreach (int count in tempPositionTalentDic.Values)
                {
                    if (count == 0)
                    {
                        isDone = false;
                    }
                }
                if (isDone)
                {
                    finishAchievementOnce(id);
                }
                break;
            case 16:
                if (RoomManage.isHouseMaxLevel())
                {
                    finishAchievementOnce(id);
                }
                break;
            case 17:
                if (UnlockManage.isAllBusinessMaxLevel())
                {
                    finishAchievementOnce(id);
                }
                break;
            case 18:
                if (CompetitionManage.isWinAllCupMatch())
                {
                    finishAchievementOnce(id);
                }
                break;
            case 19:
                // Starts from the stored count so the value never drops, then keeps the largest
                // role.day. For example, a stored 40 with players at 35 and 52 stores 52.
                int maxDay = getAchievement(19).count;
                foreach (RoleAttribute role in ClubController.singleton.playerList)
                {
                    if (role.day >= maxDay)
                    {
                        maxDay = role.day;
                    }
                }
                setAchievementCount(id, maxDay);
                break;
            case 21:
                Boolean isAllMatchSuccess = true;
                // Every match must have result 1; an empty matchList counts as success.
                foreach (matchInformation match in CompetitionManage.matchList)
                {
                    if (CompetitionManage.getMatchResult(match) != 1)
                    {
                        isAllMatchSuccess = false;
                    }
                }
                if (isAllMatchSuccess)
                {
                    finishAchievementOnce(id);
                }
                break;
            case 25:
                // The flag turns true as soon as any one player has exactly four values of 1000 or
                // more in getRealBattleAttributeList(0). Once it is set, later players are
                // skipped.
                Boolean isAllTwoStar = false;
                foreach (RoleAttribute role in ClubController.singleton.playerList)
                {
                    if (!isAllTwoStar)
                    {
                        int temp = 0;
                        List<float> values = role.getRealBattleAttributeList(0);
                        foreach (float value in values)
                        {
                            if (value >= 1000)
                            {
                                temp++;
                            }
                        }
                        if (temp == 4)
                        {
                            isAllTwoStar = true;
                        }
                    }
                }
                if (isAllTwoStar)
                {
                    finishAchievementOnce(id);
                }
                break;
            default:
                break;
        }
    }
}
