/// <summary>
/// 晚间活动大类（RoleAnimation随机时按0~3的序号转换）
/// </summary>
public enum nightWorkItem
{
    train = 0,   //训练
    webCast = 1, //直播
    fitness = 2, //健身：哑铃 跑步机 沙袋
    leisure = 3, //休闲：电视游戏 台球 飞镖
    Null = 4     //未选择
}
