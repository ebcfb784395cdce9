/// <summary>
/// 选手获得经验的来源（道具和平时训练升级时弹通知）
/// </summary>
public enum addExpReason
{
    Free,
    Item,
    Match,
    Skill_141
}
