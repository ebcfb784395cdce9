/// <summary>
/// 选手的晚间计划（UI_Role.clickSetEveningPlan在0~3之间循环）；
/// 0为未安排，晚上随机活动（UI_words_78）
/// </summary>
public enum eveningPlanType
{
    train = 1,   //训练，有直播合约时直播
    leisure = 2, //健身，恢复体力
    yule = 3     //娱乐，恢复精神
}
