/// <summary>
/// 角色当前的工作
/// </summary>
public enum workType
{
    Free,               //空闲：选手自动训练，职员自动办公
    BusinessActivity,   //商务活动
    Sponsor,            //赞助洽谈
    SpecialTraining,    //特训
    TacticalResearch,   //战术研究
    LifeGuidance,       //生活指导
    TeamContact,        //转会洽谈
    UpgradeTalent,      //天赋传承
    Webcast,            //直播
    Match,              //比赛
    Campaign,           //活动
    Sleep,              //睡觉
    leave,              //离开俱乐部
    Dumbbell,           //哑铃 leisure_id 1
    Treadmill,          //跑步机 leisure_id 2
    PunchingBag,        //沙袋 leisure_id 3
    PoolTable,          //台球 leisure_id 4
    TVGame,             //电视游戏 leisure_id 5
    Dartboard           //飞镖 leisure_id 6
}
