/// <summary>
/// 战斗调试日志分类（BattleTools.debugLog）
/// </summary>
public enum logType
{
    Default,
    BattleFight,
    BattleGank,
    BattleSupport,
    BattleTacticSkill
}
