/// <summary>
/// 按名字取用的技能，值为skills表skill_id
/// </summary>
public enum SkillType
{
    NegotiationRequireAbilityReduce = 39,   //转会洽谈所需管理点减少
    TeamContactHourAdd = 140                //转会洽谈每次增加的工作时长
}
