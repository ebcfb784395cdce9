/*
 * Static catalogue of tactic config rows keyed by tactic_id, built once by the static constructor,
 * plus the saved list of per-tactic completion percentages. Rows with positive tactic_points count
 * as learnable, and a tactic counts as owned once its percent reaches 100. createTacticList resets
 * the saved list for a new game and setTacticList swaps in a loaded one. The percent methods then
 * read and update entries in that list, appending an entry when an id is missing.
 */
using System.Collections.Generic;
using LitJson;

public static class TacticManage
{
    /// <summary>
    /// Each entry pairs a tactic id with its completion percent; this is the list that gets saved
    /// and restored.
    /// </summary>
    public static List<tactic_info> tacticList;
    public static Dictionary<int, JSONNode> tacticConfig;
    #region 自动存档相关
    // 战术包含ref 需要自动存档
    public static List<tactic_info> createTacticList()
    {
        // Cleared in place, so any other holder of the current list reference also sees it
        // emptied.
        tacticList.Clear();

        // With the test flag on, every learnable tactic starts fully complete at 100.
        if(ClubController.testAllTacticUnlock)
        {
            for(int i=0;i<ConfigManage.Data["tactic"].Count;i++)
            {
                if(ConfigManage.Data["tactic"][i]["tactic_points"].AsInt > 0)
                {
                    tactic_info item = new tactic_info();
                    item.id = ConfigManage.Data["tactic"][i]["tactic_id"].AsInt;
                    item.percent = 100;
                    tacticList.Add(item);
                }
            }
        }

        return tacticList;
    }
    public static void setTacticList(List<tactic_info> _list)
    {
        // Assigns the list itself, so later percent changes write straight into the loaded object.
        tacticList = _list;
    }
    #endregion


    /// <summary>
    /// Number of config rows with positive tactic_points, counted once in the static constructor.
    /// </summary>
    public static int canLearnCount;

    static TacticManage()
    {
        tacticList = new List<tactic_info>();
        tacticConfig = new Dictionary<int, JSONNode>();
        canLearnCount = 0;
        for (int i = 0; i < ConfigManage.Data["tactic"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["tactic"][i];
            // Dictionary.Add throws if two config rows share a tactic_id, which fails type
            // initialisation.
            tacticConfig.Add(node["tactic_id"].AsInt, node);
            if(node["tactic_points"].AsInt > 0)
            {
                canLearnCount++;
            }
        }
    }

    public static JSONNode getTacticNode(int id)
    {
        // The indexer throws KeyNotFoundException for an id not in the config.
        return tacticConfig[id];
    }

    // 获取战术点数消耗
    public static int getTacticConsumePoint(int id)
    {
        return getTacticNode(id)["tactic_points"].AsInt;
    }

    public static int getTacticIconId(int id)
    {
        return getTacticNode(id)["tactic_icon"].AsInt;
    }

    // 获得战术完成度
    public static int getTacticPercent(int id)
    {
        // Linear scan; an id with no entry reads as 0.
        foreach (var item in tacticList)
        {
            if (item.id == id)
            {
                return item.percent;
            }
        }

        return 0;
    }

    // 战术增加完成度
    public static int addTacticPercent(int id, int add)
    {
        // Only the upper end is clamped: percent 80 plus 30 gives 110, stored as 100, while a
        // negative add can go below 0.
        int value = getTacticPercent(id);
        value += add;
        if (value > 100)
        {
            value = 100;
        }
        setTacticPercent(id, value);
        return value;
    }

    // 设置战术完成度
    public static void setTacticPercent(int id, int percent)
    {
        foreach (var item in tacticList)
        {
            if (item.id == id)
            {
                item.percent = percent;
                return;
            }
        }

        // No entry for this id yet, so one is appended.
        tactic_info item2 = new tactic_info();
        item2.id = id;
        item2.percent = percent;
        tacticList.Add(item2);
    }

    // 获取已解锁的战术列表
    public static List<JSONNode> getUnlockTacticList()
    {
        List<JSONNode> reTacticList = new List<JSONNode>(); 

        foreach(var item in tacticConfig)
        {
            JSONNode node = item.Value;

            if(node["tactic_points"].AsInt > 0)
            {
                // Only rows with positive points are considered; the test flag bypasses the
                // unlock-string check.
                if (UnlockManage.isUnlockedByString(node["tactic_unlock"]) || ClubController.testAllTacticUnlock)
                {
                    reTacticList.Add(node);
                }
            }
        }

        return reTacticList;
    }

    // 获取拥有战术列表
    public static List<JSONNode> getCompeleteTacticList()
    {
        List<JSONNode> reTacticList = new List<JSONNode>(); 

        foreach(var item in tacticList)
        {
            // Under the test flag every saved entry counts, whatever its percent; an id missing
            // from the config throws in getTacticNode.
            if(item.percent >= 100 || ClubController.testAllTacticUnlock)
            {
                reTacticList.Add(getTacticNode(item.id));
            }
        }

        return reTacticList;
    }

    // 计算已习得战术中指定等级战术的个数
    public static int getCompeleteTacticCountByLevel(int level)
    {
        int acount = 0;

        List<JSONNode> reTacticList = getCompeleteTacticList();

        foreach(JSONNode node in reTacticList)
        {
            if(node["tactic_level"] == level)
            {
                acount++;
            }
        }

        return acount;
    }

    // 球员根据能力 得到战术个数
    public static int getTacticCount(int quality)
    {
        int acount = 0;

        // Thresholds map quality to slots: 7 and up gives 4, 5–6 gives 3, 3–4 gives 2, exactly 2
        // gives 1, below 2 gives 0 (e.g. quality 6 gives 3).
        if(quality >= 7)
        {
            acount = 4;
        }
        else if(quality >= 5)
        {
            acount = 3;
        }
        else if(quality >= 3)
        {
            acount = 2;
        }
        else if(quality >= 2)
        {
            acount = 1;
        }

        return acount;
    }
}
