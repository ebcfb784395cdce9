/// <summary>
/// 按名字取用的目标种类，值为target表target_kind
/// </summary>
public enum aimsType
{
    DailyStart = 1,     //开展商务活动
    teamContact = 6,    //开始转会洽谈
    recruit = 41        //洽谈完成，选手可签约
}
