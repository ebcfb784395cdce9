/// <summary>
/// 新手引导事件，数值就是被它触发的引导id（guide表的guide_id）
/// </summary>
public enum GuideEvent
{
	DayStart = 1,               //第一天开始：欢迎
	PlayerStart = 2,            //招募教练
	GetCoach = 3,               //教练：特训
	FinishSpecialTraining = 4,  //特训完成：招募领队
	GetLeader = 5,              //领队：转会谈判
	TeamContact = 6,            //转会谈妥：签约选手
	UpgradeRoom = 7,            //房间升级
	IntoNight = 8,              //第一次入夜
	WorkLifeGuidance = 9,       //领队：生活指导
	ReceiveMatchInvite = 10,    //收到杯赛邀请
	GetFirstAssistant = 11,     //招募助理
	WorkBusinessActivities = 12,//助理：商务活动
	UnlockWebcast = 13,         //直播解锁
	SecondDay10AM = 14,         //第一天下午：邀请函
	UnlockLeagueMatch1 = 15,    //联赛解锁
	TipsLeagueMatchRequire = 16,//联赛报名条件
	OpenTask = 17,              //打开目标
	OpenWarehouse = 18,         //打开仓库
	WorkSponsor = 19,           //助理：赞助商
	UnlockAimsSystem = 20,      //目标系统
	UpgradeTalent = 21,         //天赋提升
	UnlockManagerSkill = 22,    //经理技能
	WorkTactics = 24,           //教练：战术研究
	GetTactic = 25,             //获得战术点
	LeagueMatch1TwoTimes = 27,  //周边商店
	GetEquipment = 28,          //获得外设
	IntoMatch = 32,             //第一次比赛
	IntoMatchSelectPlayer = 33, //选择上场选手
	ChangeBattlePlayer = 34,    //替换选手
	IntoMatchBattle = 35,       //进入对战
	SettleMatchPlayer = 36,     //选手结算
	SettleMatchTeam = 37,       //战队结算
	HeroPool = 49,              //英雄池
	RandomShop = 50,            //神秘商人
	GoodHabitLock = 51,         //好习惯
	UnlockStaffSkill = 52       //职员技能
}
