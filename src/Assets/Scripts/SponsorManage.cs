/*
 * Keeps sponsor negotiation state and runs the staff talk rolls. sponsorList holds a progress
 * percent for each sponsor; at 100 or more the sponsor counts as signed, and the fee,
 * ability-point and count helpers add up only those. The static constructor indexes the sponsor,
 * fan-tier and completion config. getValueSection turns a reputation into tier 1 to 12, which keys
 * staffWorkFansConfig for both getTalkValue and getDifficultyString.
 */
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine;

/// <summary>
/// Difficulty tier 1 to 3 with its localized label.
/// </summary>
public class CommunicateDifficulty
{
    public int level;
    public string desc;
    public CommunicateDifficulty(int level, string desc)
    {
        this.level = level;
        this.desc = desc;
    }
}

/// <summary>
/// Outcome of one talk. Each of the three rolls adds its value and level (1 low, 2 high, 3
/// critical) to the lists. value is their sum, and double_count, from 0 to 3, selects result_desc.
/// </summary>
public class CommunicateAdd
{
    public int value;
    public int double_count;
    public List<int> levelList = new List<int>();
    public List<int> valueList = new List<int>();
    public string result_desc = string.Empty;

}

[Serializable]
public class sponsor_config
{
    /// <summary>
    /// Sponsor id and negotiation progress; at 100 or more the sponsor is signed.
    /// </summary>
    public int id;
    public int percent;
}
/// <summary>
/// 赞助商
/// </summary>
public static class SponsorManage
{

    //大于等于100%的签约了，小于100%的谈判中
    public static List<sponsor_config> sponsorList;
    public static Dictionary<int, JSONNode> sponsorConfig;
    /// <summary>
    /// Keyed by fans_section, which must cover tiers 1 to 12 from getValueSection.
    /// </summary>
    public static Dictionary<int, JSONNode> staffWorkFansConfig;
    public static Dictionary<int, string> talkCritDesc;
    public static string talkCompeleteString;

    static SponsorManage()
    {
        sponsorList = new List<sponsor_config>();
        sponsorConfig = new Dictionary<int, JSONNode>();
        staffWorkFansConfig = new Dictionary<int, JSONNode>();
        talkCritDesc = new Dictionary<int, string>();
        talkCompeleteString = string.Empty;
        for (int i = 0; i < ConfigManage.Data["sponsor"].Count; i++)
        {
            JSONNode sponsorNode = ConfigManage.Data["sponsor"][i];
            sponsorConfig.Add(sponsorNode["sponsor_id"].AsInt, sponsorNode);
        }
        for (int i = 0; i < ConfigManage.Data["staff_work"].Count; i++)
        {
            JSONNode sponsorNode = ConfigManage.Data["staff_work"][i];
            staffWorkFansConfig.Add(sponsorNode["fans_section"].AsInt, sponsorNode);
        }

        for (int i = 0; i < ConfigManage.Data["completion"].Count; i++)
        {
            JSONNode completionNode = ConfigManage.Data["completion"][i];
            // Completion row 4 is the single "complete" text. Rows 0 to 3 are keyed by index, to
            // match double_count.
            if (i == 4)
            {
                talkCompeleteString = CommonManage.getLanguageByID(completionNode["L_work_completion"], string.Empty);
            }
            else
            {
                talkCritDesc.Add(i, CommonManage.getLanguageByID(completionNode["L_work_completion"], string.Empty));
            }
        }

    }


    /// <summary>
    /// Empties the shared list in place and returns that same instance.
    /// </summary>
    public static List<sponsor_config> createSponsorList()
    {
        sponsorList.Clear();
        return sponsorList;
    }


    //重置一次数据，将当前解锁并未出现的赞助商放在谈话列表最前
    public static List<sponsor_config> getUnlockSponsorList()
    {
        Dictionary<int, sponsor_config> haveSponsorList = new Dictionary<int, sponsor_config>();
        foreach (sponsor_config conf in sponsorList)
        {
            // Add throws if sponsorList holds the same id twice.
            haveSponsorList.Add(conf.id, conf);
        }
        List<JSONNode> mySponsor = new List<JSONNode>();
        foreach (KeyValuePair<int, JSONNode> kv in sponsorConfig)
        {
            JSONNode node = kv.Value;
            int sponsorId = node["sponsor_id"].AsInt;

            if (isUnlockSponsor(sponsorId))
            {
                mySponsor.Add(node);
                if (!haveSponsorList.ContainsKey(sponsorId))
                {
                    sponsor_config sponser = new sponsor_config();
                    sponser.id = sponsorId;
                    sponser.percent = 0;
                    //这里插入日常池的赞助商
                    //如果生成了就不会覆盖了
                    sponsorList.Insert(0, sponser);
                }
            }
        }


        return sponsorList;

    }

    //根据谈判百分比主动排序（主动出面游戏显示需求）
    public static void sortSponsorList()
    {
        // Ascending by percent. List.Sort is not stable, so the order of sponsors with equal
        // percent may change.
        sponsorList.Sort(delegate (sponsor_config s1, sponsor_config s2)
        {
            int v1 = s1.percent;
            int v2 = s2.percent;
            return v1.CompareTo(v2);
        });
    }

    public static void setSponsorList(List<sponsor_config> _list)
    {
            // Keeps the caller's list object, so later changes on either side are shared.
            sponsorList = _list;
    }


    public static bool isUnlockSponsor(int sponsorId)
    {
        return TipsManage.isReadLetter(unlockType.Sponor, sponsorId) || ClubController.testAllSponsorUnlock;
    }

    public static JSONNode getSponsorNode(int id)
    {
        return sponsorConfig[id];
    }

    /// <summary>
    /// Linear search; returns null for an id not in the list.
    /// </summary>
    public static sponsor_config getSpnsorConfig(int id)
    {
        foreach (sponsor_config _config in sponsorList)
        {
            if (_config.id == id)
            {
                return _config;
            }
        }
        return null;
    }


    //计算赞助商带来的总收益
    public static int getAllSponsorshipFee()
    {
        int countMoney = 0;
        foreach (sponsor_config sponser in sponsorList)
        {
            if (sponser.percent >= 100)
            {
                countMoney += getSponsorNode(sponser.id)["unlock_sponsorship_fee"].AsInt;
            }
        }
        return countMoney;
    }


    public static Dictionary<int, int> getAllRewardPoints()
    {
        // Ability keys 1 to 3 start at 0. A config key outside that range throws when it is added.
        Dictionary<int, int> backDic = new Dictionary<int, int>();
        backDic.Add(1, 0);
        backDic.Add(2, 0);
        backDic.Add(3, 0);
        foreach (sponsor_config sponser in sponsorList)
        {

            // Signed sponsors whose ability entry is "0" are skipped.
            if (sponser.percent >= 100 && getSponsorNode(sponser.id)["unlock_sponsor_ability"].ToString() != "0")
            {
                Dictionary<int, int> pointDic = CommonManage.splitString(getSponsorNode(sponser.id)["unlock_sponsor_ability"]);
                foreach (KeyValuePair<int, int> kv in pointDic)
                {
                    backDic[kv.Key] += kv.Value;
                }
            }
        }
        return backDic;
    }


    //签约了的赞助商个数
    public static int getSignSponsorCount()
    {
        int signedSponsorCount = 0;
        foreach (sponsor_config sponser in sponsorList)
        {
            if (sponser.percent >= 100)
            {
                signedSponsorCount++;
            }
        }
        return signedSponsorCount;
    }
    //签约了的赞助商个数
    public static int getSignSponsorCountByLevel(int level)
    {
        int signedSponsorCount = 0;
        foreach (sponsor_config sponser in sponsorList)
        {
            if (sponser.percent >= 100 && getSponsorNode(sponser.id)["sponsor_level"].AsInt == level)
            {
                signedSponsorCount++;
            }
        }
        return signedSponsorCount;
    }



    public static List<string> getTalkTitleList(workType work)
    {
        List<string> allTitleList = new List<string>();
        List<string> currentList = new List<string>();
        string title_name = "L_staff_work_des1";
        // Picks the column for the work type; other types keep des1.
        switch (work)
        {
            case workType.Sponsor:
                title_name = "L_staff_work_des1";
                break;
            case workType.TacticalResearch:
                title_name = "L_staff_work_des2";
                break;
            case workType.TeamContact:
                title_name = "L_staff_work_des3";
                break;
            case workType.UpgradeTalent:
                title_name = "L_staff_work_des4";
                break;

        }

        for (int i = 0; i < ConfigManage.Data["staff_work_des"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["staff_work_des"][i];
            allTitleList.Add(node[title_name]);
        }
        // Draws three different rows by removing each pick. Random.Range with int bounds excludes
        // the maximum, and the config needs at least three rows.
        for (int i = 0; i < 3; i++)
        {
            int num = UnityEngine.Random.Range(0, allTitleList.Count);
            currentList.Add(allTitleList[num]);
            allTitleList.RemoveAt(num);
        }
        return currentList;
    }


    public static CommunicateAdd getTalkValue(float baseValue, int myInt, JSONNode node, string preStr)
    {

        CommunicateAdd add = new CommunicateAdd();
        float percent_amount = 0f;
        float double_percent = 0f;
        // The reputation tier sets the boost and the crit chance shared by all three rolls.
        int num = getValueSection(myInt, node, preStr);
        percent_amount = staffWorkFansConfig[num]["effect_percent"].AsFloat;
        double_percent = staffWorkFansConfig[num]["double_percent"].AsFloat;
        for (int i = 0; i < 3; i++)
        {
            // Example: base 10 with effect 0.2 gives 12. A low roll gives 9 and a high roll 15. A
            // crit multiplies by 2 or 1.8, giving 24 or 22 after rounding, and raises
            // double_count.
            float basenumber = baseValue * (1 + percent_amount);
            int level = 1;
            if (UnityEngine.Random.Range(0f, 1f) < double_percent)
            {
                float bl = 2f;
                if (CommonManage.isRandomHit(0.5f))
                {
                    bl = 1.8f;
                }
                level = 3;
                basenumber *= bl;
                add.double_count++;
            }
            else if (CommonManage.isRandomHit(0.5f))
            {
                level = 1;
                basenumber *= 0.75f;
            }
            else
            {
                level = 2;
                basenumber *= 1.25f;
            }
            int v = Mathf.RoundToInt(basenumber);


            // Each roll is capped at 100, so value is at most 300.
            if (v > 100)
            {
                v = 100;
            }
            add.valueList.Add(v);
            add.levelList.Add(level);
            add.value += v;
        }

        // double_count is 0 to 3, matching completion rows 0 to 3.
        add.result_desc = talkCritDesc[add.double_count];

        return add;
    }



    public static CommunicateDifficulty getDifficultyString(int myInt, JSONNode node, string preStr)
    {
        string backStr = string.Empty;
        int difficulty = 1;
        int num = getValueSection(myInt, node, preStr);
        difficulty = staffWorkFansConfig[num]["difficulty"].AsInt;
        // A difficulty outside 1 to 3 keeps level but gets an empty label.
        switch (difficulty)
        {
            case 1:
                backStr = CommonManage.getLanguageByID("UI_words_137");
                break;
            case 2:
                backStr = CommonManage.getLanguageByID("UI_words_138");
                break;
            case 3:
                backStr = CommonManage.getLanguageByID("UI_words_139");
                break;
        }

        return new CommunicateDifficulty(difficulty, backStr);
    }


    /// <summary>
    /// Reads thresholds preStr+1 to preStr+12, expected in descending order. Above threshold 1
    /// gives 1, and a value above threshold i+1 but at most threshold i gives i+1. Example: with
    /// thresholds 1000 and 500, a reputation of 1200 gives 1 and 700 gives 2. At or below threshold
    /// 11, the result is 12. If no branch matches, it stays 1.
    /// </summary>
    public static int getValueSection(int reputation, JSONNode node, string preStr)
    {
        int num = 1;
        for (int i = 1; i <= 11; i++)
        {
            if (i == 1 && reputation > node[preStr + i].AsInt)
            {
                num = 1;
                break;
            }
            else if (reputation <= node[preStr + i].AsInt && reputation > node[preStr + (i + 1)].AsInt)
            {
                num = i + 1;
                break;
            }
            else if (i == 11 && reputation <= node[preStr + i].AsInt)
            {
                num = 12;
                break;
            }
        }

        return num;
    }

    public static bool isInsertSponsor(int id)
    {
        // True only for ids 1 and 3.
        if (id == 1 || id == 3)
        {
            return true;
        }
        return false;
    }
}
