/// <summary>
/// 野怪种类 ((int)-1 为 battle_monster_base 行, monster_id 同值; >=5 的大型野怪死亡后留残骸图)
/// </summary>
public enum monsterType
{
	blueBuff = 5,		//蓝BUFF
	redBuff = 6,		//红BUFF
	smallDragon = 7,	//小龙 暴君
	bigDragon = 8		//大龙 主宰 (monster8)
}
