/// <summary>
/// 按名字取用的通知，值为notice表notice_id
/// </summary>
public enum NoticeType
{
    LevelUp = 41    //选手升级
}
