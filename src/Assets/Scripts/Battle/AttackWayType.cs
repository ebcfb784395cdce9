/// <summary>
/// 推线方式: 与 BattlePlayer.attack_way_type (wayType) 比较的常量
/// </summary>
public static class AttackWayType
{
    //没有进攻兵线 (打野/强制推线时不更换)
    public const wayType attackWayNone = wayType.none;
}
