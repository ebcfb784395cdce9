/// <summary>
/// 活动（领奖记录存的是它的值）
/// </summary>
public enum activityType
{
    yugou = 1   //预购DLC
}
