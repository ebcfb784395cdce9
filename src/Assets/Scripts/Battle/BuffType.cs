/// <summary>
/// BUFF类型 (值 = buff 表的 buff_id, lineup 表的 lineup_effcet_type 与英雄熟练度 type 存的就是这个值)
/// _p 百分比  _v 数值
/// </summary>
public enum BuffType
{
    APM = 1,                        //操作
    REACTION = 2,                   //反应
    EXQUISITE = 3,                  //精准
    SENSE = 4,                      //意识
    AttackLevel_v = 5,              //攻击力 数值
    AttackLevel_p = 6,              //攻击力 百分比
    AttackSpeed = 7,                //攻击速度
    MoveSpeed = 8,                  //移动速度
    AttackRange_v = 9,              //攻击范围 码
    HeroDamage_p = 10,              //对英雄伤害
    HeroPokeDamage_p = 11,          //消耗伤害
    Crit_p = 12,                    //暴击率
    HeroBearDamage_p = 13,          //承受英雄伤害 (正值为坏, 界面上显示红色)
    HeroBearPoke_p = 14,            //消耗减伤
    CritDamage_p = 15,              //暴击伤害
    BearCrit_p = 16,                //暴击减伤
    MinionDamage_p = 17,            //对小兵伤害
    MonsterDamage_p = 18,           //对野怪伤害
    HeroDodge_p = 19,               //闪避率
    Hit_p = 20,                     //命中率
    EscapeReduceSpeed_p = 21,       //使撤退的敌人减速
    BearEscapeReduceSpeed_p = 22,   //撤退时减速抵抗
    BloodRecover_p = 23,            //回血速度
    SuckBlood_p = 24,               //吸血
    RangeReduceDamage_p = 25,       //周围队友减伤
    NextSureCrit = 26,              //下一次必定暴击
    CanNotDodge = 27,               //无法闪避
    Halo = 28                       //光环 (大龙BUFF)
}
