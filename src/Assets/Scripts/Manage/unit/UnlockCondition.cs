/// <summary>
/// 按名字取用的解锁条件，值为unlock表unlock_id
/// </summary>
public enum UnlockCondition
{
    unLockMatch = 1 //联赛等级
}
