/*
 * Keeps the runtime list of unlock records built from the "unlock" config table and decides
 * whether a condition string is met. createUnlockList rebuilds the shared static unlockList from
 * ConfigManage.Data, or setUnlockList replaces it outright, and every lookup, level change and
 * check afterwards scans that same list by id. Condition strings go through isUnlockedByString,
 * which hands underscore-joined strings to isMultipleUnlockedByString and otherwise dispatches on
 * the leading id, reading counts from other managers through getUnlockFinishCount. Business ids
 * 2–7 also gain experience and levels through addExp, capped at maxBusinessLevel, with the
 * activity config supplying each level's required experience.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
///  解锁状态对象
/// </summary>
[System.Serializable]
public class unlockConfig
{
    /// <summary>
    /// Lookup key for every UnlockManage method. getUnlock, getUnlockLevel, isHaveValue and addExp
    /// stop at the first matching record, while addUnlockValue touches every record with this id.
    /// </summary>
    public int id = 1;                              // 解锁唯一id， 也是type，也是配置表里的unlock_id
    /// <summary>
    /// The fallback branch of isUnlockedByString compares this against a condition's value and is
    /// met when level &gt;= value. createUnlockList starts it at 1, or at 0 for ids 11, 18 and 22.
    /// </summary>
    public int level = 1;                           // 解锁等级，用于各个功能访问次数

    public string name = string.Empty;              // 解锁的名字
    /// <summary>
    /// Set of sub-values for this id, and addUnlockValue never inserts a duplicate. For ids 8, 11,
    /// 13, 15, 19, 20, 21 and 43, a condition is met only when its value is in this list.
    /// getUnlockFinishCount case 23 counts the entries of id 8.
    /// </summary>
    public List<int> unLockList = new List<int>();  // 对应类型的多个id， 玩家可能选择了特定的工作。
    /// <summary>
    /// addExp accumulates experience here and carries the surplus over when a level is gained.
    /// </summary>
    public int exp = 0;                             // 经验， 只有业务模块使用，指当前的经验值  
    /// <summary>
    /// Threshold for the next level. It is filled from the level-1 activity config for ids 2–7 in
    /// createUnlockList and refreshed after each business level-up in addExp.
    /// </summary>
    public int upExp = 0;                           // 升级经验， 只有业务模块使用，指当前级别所需要的经验值
    public bool isUnLock = false;                   // 是否解锁， 部分类型使用该属性来判断是否解锁。
}

/// <summary>
/// 解锁管理模块
/// </summary>
public static class UnlockManage
{
    /// <summary>
    /// Single shared list that every method below reads and changes. It holds locked entries too,
    /// so an id being present does not mean it is unlocked.
    /// </summary>
    public static List<unlockConfig> unlockList = new List<unlockConfig>();

    /// <summary>
    /// 创建unlock模块， 这里面允许包含没有解锁的元素。
    /// </summary>
    /// <returns></returns>
    public static List<unlockConfig> createUnlockList()
    {
        // Clears the current list in place, so a repeated call rebuilds the list instead of
        // appending duplicates.
        unlockList.Clear();
        business_activities_config unlockConfig = null;
        for(int i = 0; i < ConfigManage.Data["unlock"].Count; i++)
        {
            JSONNode a = ConfigManage.Data["unlock"][i];
            unlockConfig newConfig = new unlockConfig();
            newConfig.id = int.Parse(a["unlock_id"]);
            newConfig.level = 1;
            newConfig.name = a["unlock_name"];
            newConfig.exp = 0;
            newConfig.upExp = 0;
            // Every entry starts locked at level 1 with zero experience, and the switch below
            // overrides these values per id.
            newConfig.isUnLock = false;

            // The record is added before the switch adjusts it. Because the list holds the same
            // object, the later changes still show in the list.
            unlockList.Add(newConfig);

            switch (newConfig.id)
            {
                // 参加的系列赛 
                case 1:
                    newConfig.isUnLock = true;
                    break;
                // 街边敬意
                case 2:
                    // 街边敬意  赞助商的3个活动
                case 3:
                case 4:
                case 5:
                    // 通告活动 转播方
                case 6:
                // 贝斯活动
                case 7:
                    // 简历
                    unlockConfig = business_activities.getActivityConfig(newConfig.id, newConfig.level);
                    // For ids 2–7, unlock state comes from the level-1 activity condition
                    // evaluated against unlockList as built so far. A condition that falls through
                    // to the level check for an id whose row comes later finds no record and
                    // yields false.
                    newConfig.isUnLock = isUnlockedByString(unlockConfig.need_unlock_string);
                    newConfig.upExp = unlockConfig.upExp;
                    break;
                // 解锁天赋
                case 8:
                    newConfig.isUnLock = true;
                    break;
                // 根据情况需求， 目前是解锁英雄联盟使用
                case 9:
                    newConfig.isUnLock = true;
                    break;
                case 10:
                    break;
                case 11:
                    newConfig.level = 0;
                    break;
                case 12:
                    break;
                // 解锁战术
                case 13:
                    break;
                case 15: // 基础属性修改: 比如AD选手每次比赛的伤害提示
                    break;
                // 体测开局
                case 16:
                    break;
                // 战术研究
                case 17:
                    break;
                //  商会等级
                case 18:
                    // Starting at 0 means a condition such as "18-1" fails the fallback level
                    // check in isUnlockedByString until addUnlockLevel(18) raises it.
                    // getUnlockFinishCount(18) also reads this level.
                    newConfig.level = 0;
                    break;
                case 19:
                    break;
                case 20:
                    break;
                case 21:
                    break;
                // 赛事经理人等级 默认为0
                case 22:
                    newConfig.level = 0;
                    break;
            }
        }
        // Returns the shared static list itself, so changes the caller makes act on UnlockManage
        // state.
        return unlockList;
    }

    /// <summary>
    /// 设置解锁列表
    /// </summary>
    /// <param name="_list"></param>
    public static void setUnlockList(List<unlockConfig> _list)
    {
        // Replaces the reference wholesale. Config rows missing from _list get no record, and
        // later lookups for those ids find nothing.
        unlockList = _list;
    }

    /// <summary>
    /// 获取某个解锁对象
    /// </summary>
    public static unlockConfig getUnlock(int unlock_id)
    {
        foreach(unlockConfig a in unlockList)
        {
            if(a.id == unlock_id)
            {
                return a;
            }
        }
        // null when no record has this id.
        return null;
    }

    /// <summary>
    /// 获取某个解锁对象等级
    /// </summary>
    public static int getUnlockLevel(int unlock_id)
    {
        foreach(unlockConfig a in unlockList)
        {
            if(a.id == unlock_id)
            {
                return a.level;
            }
        }
        // Defaults to 1 when the id is absent, whereas addUnlockLevel returns 0 in that case.
        return 1;
    }

    /// <summary>
    /// 查找某个解锁对象是否包含相应的子解锁数值
    /// </summary>
    /// <param name="unlock_id"></param>
    /// <param name="value"></param>
    public static bool isHaveValue(int unlock_id, int value)
    {
        foreach (unlockConfig a in unlockList)
        {
            if (a.id == unlock_id)
            {
                // Only the first record with the id is checked, and its answer is returned even if
                // a later duplicate would contain the value.
                if (a.unLockList.Contains(value))
                {
                    return true;
                }
                else {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 为某个解锁对象添加相应的子解锁数值
    /// </summary>
    /// <param name="unlock_id"></param>
    /// <param name="value"></param>
    public static void addUnlockValue(int unlock_id, int value)
    {
        // Unlike the lookups above, this loop does not stop at a match, so every record with this
        // id receives the value. The tip check fires only when the value is new for that record.
        foreach (unlockConfig a in unlockList)
        {
            if (a.id == unlock_id)
            {
                if (!a.unLockList.Contains(value))
                {
                    a.unLockList.Add(value);
                    TipsManage.checkUnlockTips(unlock_id, value); // 检测是否提示解锁内容
                }
            }
        }
    }

    /// <summary>
    /// 提升某个解锁对象的等级
    /// </summary>
    public static int addUnlockLevel(int unlock_id, int addValue = 1)
    {
        // Returns the new level, or 0 when the id has no record. Tips are checked against the
        // raised level: level 2 with addValue 1 checks tips for (id, 3).
        unlockConfig a = getUnlock(unlock_id);
        if(a != null)
        {
            a.level += addValue;
            TipsManage.checkUnlockTips(a.id, a.level);
            return a.level;
        }
        return 0;
    }

    /// <summary>
    /// 存储工作ID数组
    /// </summary>
    private static int[] businessIdArr = { 2, 3, 4, 5, 6, 7 };
    /// <summary>
    /// 当前数组转List型
    /// </summary>
    public static List<int> businessIdLlist = new List<int>(businessIdArr);

    /// <summary>
    /// 获取当前商会的所有解锁商会
    /// </summary>
    /// <returns></returns>
    public static List<unlockConfig> getUnlcokBusinessList()
    {
        // Re-evaluates each business entry's need_unlock_string at its current level instead of
        // reading isUnLock. The result therefore reflects conditions met after createUnlockList
        // ran.
        List<unlockConfig> _unlcokBusinessList = new List<unlockConfig>();
        foreach (unlockConfig _config in unlockList)
        {
            if (businessIdLlist.Contains(_config.id))
            {
                business_activities_config business = business_activities.getActivityConfig(_config.id, _config.level);
                if (isUnlockedByString(business.need_unlock_string))
                {
                    _unlcokBusinessList.Add(_config);
                }
            }
        }
        return _unlcokBusinessList;
    }

    /// <summary>
    /// 计算多重解锁条件
    /// </summary>
    /// <param name="str">逻辑字符串</param>
    /// <param name="unlock_id">执行特殊解锁ID,0则不是</param>
    /// <param name="unlock_value">专门用于当前战术执行特殊ID</param>
    /// <returns></returns>
    public static bool isMultipleUnlockedByString(string str, int unlock_id = 0, int unlock_value = 0)
    {
        // Splits on '_' into single conditions that must all hold, and empty parts such as those
        // from a trailing '_' are skipped. For example, "8-3_1-2" is met only when 3 is in id 8's
        // list and the league level is at least 2.
        string[] strArr = str.Split('_');
        bool curIsMatch = false;
        bool isCur = false;
        // With both unlock_id and unlock_value positive, the string must also contain the exact
        // part "id-value". For example, ("13-4_1-2", 13, 4) is true only if the part 13-4 exists
        // and every part holds.
        if (unlock_id > 0 && unlock_value > 0)
    	{
            isCur = true;
        }
        foreach (string curStr in strArr)
        {
            if (!string.IsNullOrEmpty(curStr))
            {
                if (isCur)
                {
                    string[] curMatchArr = curStr.Split('-');
                    // In this mode each part is read as 'a-b', and only its first two numbers are
                    // compared.
                    if (unlock_id == int.Parse(curMatchArr[0]) && unlock_value == int.Parse(curMatchArr[1]))
                    {
                        curIsMatch = true;
                    }
                }
                // Returns false at the first failing part, so later parts are not checked for the
                // id match.
                if (!isUnlockedByString(curStr))
                {
                    return false;
                }
            }
        }
        if (isCur)
        {
            return curIsMatch;
        }

        return true;
    }

    /// <summary>
    /// Maps an id to a progress count taken from another manager, and ids not listed return 0. Room
    /// levels for 25 and 26 are offset by 1, so a room at level 0 counts as 1.
    /// </summary>
    public static int getUnlockFinishCount(int unlock_id)
    {
        int _count = 0;
        switch(unlock_id)
        {
            case 16:// 获得赞助商总数量   
                _count = SponsorManage.getSignSponsorCount();
                break;
            case 17:// 战术研究
                _count = TacticManage.getCompeleteTacticList().Count;
                break;
            case 18:// 商会等级
                // Cases 18 and 23 read records 18 and 8 directly, so those records must be in
                // unlockList.
                _count = getUnlock(18).level;
                break;
            case 23:// 天赋解锁的总数量
                _count = getUnlock(8).unLockList.Count;
                break;
            case 24:// 拥有球员的总数
                _count = ClubController.singleton.playerList.Count;
                break;
            case 25:// 豪华训练机房
                _count = RoomManage.getRoomLevel(2) + 1;
                break;
            case 26:// 高级长椅
                _count = RoomManage.getRoomLevel(8) + 1;
                break;
            // 区域赛冠军
            case 29:
                _count = CompetitionManage.getCupChampionCountByLevel(2); break;
            // 获得赞助商总数量 2 等级的
            case 30:
                _count = SponsorManage.getSignSponsorCountByLevel(2); break;
            // 战术研究完成总数 2  等级的
            case 31:
                _count = TacticManage.getCompeleteTacticCountByLevel(2); break;
            // 国际赛冠军
            case 32:
                _count = CompetitionManage.getCupChampionCountByLevel(3); break;
            
            case 33:
                _count = SponsorManage.getSignSponsorCountByLevel(3); break;
            case 34:
                _count = TacticManage.getCompeleteTacticCountByLevel(3); break;
            case 35:
                _count = CompetitionManage.getCupChampionCountByLevel(4); break;
            case 36:
                _count = SponsorManage.getSignSponsorCountByLevel(4); break;
            case 37:
                _count = TacticManage.getCompeleteTacticCountByLevel(4); break;
            case 38:
                _count = CompetitionManage.getCupChampionCountByLevel(1); break;					
            case 39: // 获得3级装备数量
                _count = ItemManage.getHaveEquipmentCountByQuality(3); break;
            case 40: // 获得4级装备数量
                _count = ItemManage.getHaveEquipmentCountByQuality(4); break;
	       	case 42: // 持有4级队员
                _count = HeroManage.getHaveHeroPlayerCountByQuality(4); break;
        }
        return _count;
    }

    /// <summary>
    /// 根据字符串来判断是否符合解锁的条件
    /// </summary>
    public static bool isUnlockedByString(string str)
    {
        // A condition of "0" or an empty string means no requirement and returns true.
        if (str == "0" || str == string.Empty)
        {
            return true;
        }
        // Any '_' sends the whole string to the AND evaluator, which calls back here for each
        // part.
        if (str.Contains("_")) // 多种情况
        {
            return isMultipleUnlockedByString(str);
        }
        // A single condition has the form 'id-value', except id 9, which uses a third field.
        string[] strArr = str.Split('-');       // 七天长训（0-11-2）
        int unlock_id = int.Parse(strArr[0]);   // 需求解锁类型
        int unlock_value = int.Parse(strArr[1]);// 解锁数值
        // For these ids the value is a membership test against the record's unLockList, not a
        // level comparison.
        if (
            unlock_id == 8 ||
            unlock_id == 11 ||
            unlock_id == 13 ||
            unlock_id == 15 ||
            unlock_id == 19 ||
            unlock_id == 20 ||
            unlock_id == 21 ||
        	 unlock_id == 43
            )  // 检测是否拥有某个解锁状态
        {
            if (isHaveValue(unlock_id, unlock_value))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (unlock_id == 1) // 联赛比赛等级
        {
            if (ClubController.singleton.leagueMatchLevel >= unlock_value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (unlock_id == 9) // 特定的的房间等级
        {
            // For id 9 the second field is the room id and the third is the required level. For
            // example, '9-2-3' is met when room 2 is at level 3 or higher.
            int roomId = int.Parse(strArr[1]);
            unlock_value = int.Parse(strArr[2]);
            int roomLevel = RoomManage.getRoomLevel(roomId);
            if (roomLevel >= unlock_value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (unlock_id == 10) // 已经签订的赞助商
        {
            int sponsorId = unlock_value;
            sponsor_config sponsorInfo = SponsorManage.getSpnsorConfig(sponsorId);
            // Met only when the sponsor config exists and its percent is at least 1.
            if (sponsorInfo != null && sponsorInfo.percent >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (unlock_id == 12) // 特定的战术
        {
            int tacticId = unlock_value;
            // The tactic counts as done only at 100 percent or more.
            if(TacticManage.getTacticPercent(tacticId) >= 100)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (unlock_id == 16 || unlock_id == 17 || unlock_id == 25 || unlock_id == 26)
        {
            // These ids compare a count from getUnlockFinishCount. For example, '25-3' is met once
            // room 2 reaches level 2, because that count adds 1 to the room level.
            return getUnlockFinishCount(unlock_id) >= unlock_value;
        }
        if (unlock_id == 27) // 指定赞助商是否签约
        {
            return SponsorManage.isUnlockSponsor(unlock_value);
        }
        if (unlock_id == 28)// 判定赛事完成比率
        {
            return CompetitionManage.getGameFinishRate() >= unlock_value;
        }
        if (unlock_id == 41) // 检测当前房屋等级
        {
           
            return ClubController.singleton.houseLevel >= unlock_value;
        }
        
	 	// 对号入座检测
        foreach (unlockConfig a in unlockList)
        {
            // Any other id is compared against the level of its first record, and an id with no
            // record is not met.
            if (a.id == unlock_id)
            {
                if (a.level >= unlock_value)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 增加某个解锁对象的经验值
    /// </summary>
    public static void addExp(int unlock_id, int addexp)
    {
        foreach(unlockConfig a in unlockList)
        {
            // Only the first record with this id that is still below maxBusinessLevel gains
            // experience, and the break stops after it. At most one level is gained per call: with
            // upExp 100, exp 90 and addexp 150, exp becomes 240, the level rises once, and 140
            // carries over.
            if(a.id == unlock_id && a.level < maxBusinessLevel)
            {
                a.exp += addexp;
                if(a.exp >= a.upExp)
                {
                    a.level++;
                    a.exp -= a.upExp;
                    // For non-business ids upExp is left unchanged, so the same threshold applies
                    // to the next level.
                    if (businessIdLlist.Contains(unlock_id))
                    {
                        // The config is fetched for the new level, so upExp becomes the
                        // requirement for the next step.
                        business_activities_config activityConfig = business_activities.getActivityConfig(unlock_id, a.level);
                        a.upExp = activityConfig.upExp;                       
						// 检测解锁
                        TipsManage.checkUnlockTips(activityConfig.unlock_id, activityConfig.level);
                        // 奖杯 升级商务J活动 1次
                        AimsManage.tryDoneAims(33, 1);
                        // 特制领巾 所有商会等级达到2级
                        AchievementManage.checkAchievement(17);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Level cap used by addExp and isAllBusinessMaxLevel. It is public static, so raising it at
    /// run time lets business entries level further.
    /// </summary>
    public static int maxBusinessLevel = 5; // 额外增加商会工作可升级的等级上限

    public static int getAllBusinessLevel()
    {
        // Sums the levels of records whose id is 2–7. For example, six records at levels 1, 1, 2,
        // 1, 3 and 1 give 9.
        int allLevel = 0;
        foreach (unlockConfig _config in unlockList)
        {
            if (businessIdLlist.Contains(_config.id))
            {
                allLevel += _config.level;
            }
        }
        return allLevel;
    }

    /// <summary>
    /// 解锁商会相关资料
    /// </summary>
    /// <param name="businessId">商会ID</param>
    /// <param name="level">当前商会等级</param>
    public static JSONNode getBusinessNode(int businessId, int level = 1)
    {
        // Linear scan of the "campaign" table for the row whose unlock_id and campaign_level both
        // match, returning null when none does.
        for (int j = 0; j < ConfigManage.Data["campaign"].Count; j++)
        {
            JSONNode a = ConfigManage.Data["campaign"][j];
            if (a["unlock_id"].AsInt == businessId && a["campaign_level"].AsInt == level)
            {
                return a;
            }
        }
        return null;
    }

    public static bool isAllBusinessMaxLevel()
    {
        // True when no business record is below the cap, which is also the case when unlockList
        // holds no business records at all.
        foreach (unlockConfig _c in unlockList)
        {
            if (businessIdLlist.Contains(_c.id) && _c.level < maxBusinessLevel)
            {
                return false;
            }
        }
        return true;
    }

}
