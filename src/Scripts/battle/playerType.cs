/// <summary>
/// 角色种类
/// </summary>
public enum playerType
{
	hero,			//英雄
	soldier,		//小兵
	jungleMonster,	//野怪
	tower,			//防御塔
	crystal,		//争霸水晶(兵营)
	stronghold		//基地水晶
}
