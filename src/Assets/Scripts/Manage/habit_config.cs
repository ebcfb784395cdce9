using UnityEngine;

/// <summary>
/// 习惯在生活指导里的显示和消耗（HabitManage.getHabitConfig生成）
/// </summary>
public class habit_config
{
    public int id;
    public string nameId;
    public string effectDec;
    public bool isGood;
    public bool isLock;
    public bool isUpgraded;
    public int consume_manage_count;
    public float consume_time;
    public float consume_strength;
    public Sprite file_icon;
    public Sprite file_icon1;

    public string getShowName()
    {
        return CommonManage.getLanguageByID(nameId);
    }
}
