/// <summary>
/// 职员技能给选手加的临时状态，与staff_buff表staff_buff_id一致
/// </summary>
public enum staffSkillBuff
{
    APM = 1,                    //操作
    Reflexes = 2,               //反应
    Accuracy = 3,               //精准
    Intuition = 4,              //意识
    VitalityExpend = 5,         //体力消耗
    HotStreakTime = 6,          //爆发时长
    ChampionProficiency = 7,    //英雄熟练度
    SpiritConsume = 8,          //精神消耗
    SpiritRecovery = 9,         //精神恢复
    HotStreakAtStart = 10       //开场爆发
}
