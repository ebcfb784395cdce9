/// <summary>
/// 解锁信的种类；Match_开头的几个是比赛相关的解锁id（unlock表unlock_id，UnlockManage里按值记录比赛/队伍id）
/// </summary>
public enum unlockType
{
    Webcast = 1,                //直播间
    Player = 2,                 //选手
    Staff = 3,                  //职员
    Match = 4,                  //比赛
    Sponor = 5,                 //赞助商
    BusinessActivities = 6,     //商务活动
    DirectorateEmail = 7,       //董事会邮件

    Match_unlockMatchJJS = 11,  //晋级赛：打进第二联赛的联赛id
    unlock_friLeagueCup = 15,   //赢过的比赛id
    Match_unlockMatchWin = 19,  //获得冠军的联赛id
    Match_cup = 44,             //获得冠军的杯赛id（20是BaseRole.recruitStaff记下的职员id）
    Match_unlockTeamLose = 21   //战胜过的队伍id
}
