/*
 * Totals skill bonuses for the club, starting from a zero entry for every configured skill. The
 * static constructor indexes the skill and staff-skill config and loads each base_upgrade row into
 * a typed object by matching property names. getSkillList then adds staff skills, active manager
 * skills and base-room upgrades, plus one player's habits when a player is given. getSkillValue
 * rebuilds the whole table on each call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using System.Globalization;
/// <summary>
/// One base_upgrade config row. skill_id and p1 are underscore lists of equal length, pairing skill
/// ids with values.
/// </summary>
internal class Json_base_upgrade
{
    public int room_id { get; set; }
    public string room_name { get; set; }
    public int upgrade_level { get; set; }

    public string upgrade_des { get; set; }
    public string skill_id { get; set; }
    public string p1 { get; set; }

    public float upgrade_time { get; set; }
    public int maintenance_fund { get; set; }

    public int upgrade_money { get; set; }
    public string room_unlock { get; set; }

}



public static class SkillManage
{

    public static Dictionary<int, JSONNode> skillConfigList;
    public static Dictionary<int, JSONNode> staffSkillConfigList;
    /// <summary>
    /// Template holding a 0 for every configured skill id, copied at the start of each getSkillList
    /// call.
    /// </summary>
    private static Dictionary<int, float> initSkillDic;
    private static List<Json_base_upgrade> roomList;

    static SkillManage()
    {
        skillConfigList = new Dictionary<int, JSONNode>();
        staffSkillConfigList = new Dictionary<int, JSONNode>();
        initSkillDic = new Dictionary<int, float>();
        roomList = new List<Json_base_upgrade>();
        // Dictionary.Add throws if the config repeats an id.
        for (int i = 0; i < ConfigManage.Data["skills"].Count; i++)
        {
            JSONNode skillNode = ConfigManage.Data["skills"][i];
            int id = skillNode["skill_id"].AsInt;
            skillConfigList.Add(id, skillNode);
            initSkillDic.Add(id, 0f);
        }
        for (int i = 0; i < ConfigManage.Data["staff_skill"].Count; i++)
        {
            JSONNode skillNode = ConfigManage.Data["staff_skill"][i];
            int id = skillNode["staff_skill_id"].AsInt;
            staffSkillConfigList.Add(id, skillNode);
        }


        // Rows are read from last to first. This matters because getSkillList keeps only the first
        // qualifying row for each skill_id string.
        for (int i = ConfigManage.Data["base_upgrade"].Count - 1; i >= 0; i--)
        {
            JSONNode baseNode = ConfigManage.Data["base_upgrade"][i];
            Json_base_upgrade roomSkill = new Json_base_upgrade();
            PropertyInfo[] list = roomSkill.GetType().GetProperties();
            foreach (PropertyInfo p in list)
            {
                // Property types drive the conversion: ints and floats are parsed, and everything
                // else is stored as its string form.
                if (p.PropertyType == typeof(int))
                {
                    p.SetValue(roomSkill, baseNode[p.Name].AsInt, null);
                }
                else if (p.PropertyType == typeof(float))
                {
                    p.SetValue(roomSkill, baseNode[p.Name].AsFloat, null);
                }
                else
                {
                    p.SetValue(roomSkill, baseNode[p.Name].ToString(), null);
                }
                roomList.Add(roomSkill);
            }
        }
    }

    public static bool isPercent(int skill_id)
    {
        // Skill 0 answers false without a lookup. Any other id must be in the skills config.
        if (skill_id == 0)
        {
            return false;
        }
        return skillConfigList[skill_id]["percentage"].AsInt == 1;
    }

    //获取最终技能加成
    //specify_attribute 只获取个人习惯技能最终效果
    public static Dictionary<int, float> getSkillList(RoleAttribute specify_attribute = null)
    {
        Stopwatch sWatch = new Stopwatch();
        sWatch.Start();

        //初始化为所有技能
        Dictionary<int, float> baseSkillList = new Dictionary<int, float>(initSkillDic);
        //将所有技能叠加到最后的技能里
        foreach (RoleAttribute staff in ClubController.singleton.staffList)
        {
            bool judgeCondition = true;
            // With a player given, only that player's staff skill counts. Manager and base bonuses
            // are still added.
            if (specify_attribute != null)
            {
                if (staff != specify_attribute)
                {
                    judgeCondition = false;
                }
            }
            if (staff.skillId > 0 && judgeCondition)
            {
                baseSkillList[staff.skillId] += staff.skillValue;
            }
        }

        //获取管理技能加成值
        List<int> managerSkillActiveList = ManagerSkillManage.getManagerSkillActivateList();
        foreach(int activemanager in managerSkillActiveList)
        {
            Json_manager_gift node = ManagerSkillManage.getManagerSkill(activemanager);
            baseSkillList[node.skill_id] += node.p1;
        }

        //基地建造技能

        List<string> upgradeList = new List<string>();

        for (int i = 0; i < roomList.Count; i++)
        {
            Json_base_upgrade skillNode = roomList[i];

            int room_id = skillNode.room_id;
            int room_level = skillNode.upgrade_level;
            // Room 13 never contributes. Other rooms are found at index room_id minus 1 and count
            // once their level reaches the row's level.
            if (room_id == 13)
            {
                continue;
            }
            if (skillNode.skill_id != "0" && RoomManage.roomList[room_id - 1].level >= room_level)
            {
                // Only the first qualifying row for each skill_id string is applied.
                if (upgradeList.Contains(skillNode.skill_id))
                {
                    continue;
                }
                string[] ids = skillNode.skill_id.Split('_');
                string[] numbers = skillNode.p1.Split('_');
                upgradeList.Add(skillNode.skill_id);
                int k = 0;
                foreach (string myStr in ids)
                {
                    float num = float.Parse(numbers[k], CultureInfo.InvariantCulture);
                    // A zero value is stored as 999, except for skill 151, which keeps 0.
                    if (num == 0)
                    {
                        num = 999;
                    }
                    if (int.Parse(myStr) == 151 && num == 999)
                    {
                        num = 0;
                    }
                    baseSkillList[int.Parse(myStr)] += num;
                    k++;
                }
            }


        }
        if (specify_attribute != null)
        {
            foreach (RoleHabit aHabit in specify_attribute.habitList)
            {
                JSONNode habitNode = HabitManage.habitConfigList[aHabit.habitId];

                int type = habitNode["habit_type"].AsInt;

                string habit_skill_id = habitNode["habit_skill_id"].ToString();
                string habit_skill_s = habitNode["habit_skill_s"].ToString();
                // Locked or upgraded habits use the stubborn columns instead.
                if (aHabit.isLock || aHabit.isUpgraded)
                {
                    habit_skill_id = habitNode["stubborn_habit_skill_id"].ToString();
                    habit_skill_s = habitNode["stubborn_habit_skill_s"].ToString();
                }
                if (habit_skill_id != "0" && habit_skill_id != string.Empty)
                {
                    string[] ids = habit_skill_id.Split('_');
                    string[] numbers = habit_skill_s.Split('_');

                    int k = 0;
                    foreach (string myStr in ids)
                    {
                        float num = 0;
                        // A blank value counts as 0 and then becomes 999, with no exception for
                        // skill 151 on this path.
                        if (numbers[k] == string.Empty)
                        {
                            num = 0;
                        }
                        else
                        {
                            num = float.Parse(numbers[k], CultureInfo.InvariantCulture);
                        }
                        if (num == 0)
                        {
                            num = 999;
                        }
                        baseSkillList[int.Parse(myStr)] += num;
                        k++;
                    }
                }
            }
        }
        sWatch.Stop();
        return baseSkillList;
    }
    /// <summary>
    /// Throws if skill_id is not a configured skill.
    /// </summary>
    public static float getSkillValue(int skill_id, RoleAttribute specify_attribute = null)
    {
        Dictionary<int, float> list = getSkillList(specify_attribute);
        return list[skill_id];
    }


}
