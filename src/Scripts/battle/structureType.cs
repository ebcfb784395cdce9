/// <summary>
/// 建筑物类型 ((int)-1 为 battle_structure_base 行)
/// </summary>
public enum structureType
{
	outerTower = 1,		//一塔 外塔
	midTower = 2,		//二塔
	highlandTower = 3,	//高地塔
	barrack = 4,		//争霸水晶 兵营
	incisorTower = 5,	//门牙塔 护城河
	stronghold = 6,		//基地水晶
	spring = 7			//泉水
}
