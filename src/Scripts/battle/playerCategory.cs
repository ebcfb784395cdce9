/// <summary>
/// 玩家种类 (预设体/场景上设置; 野怪不属于以下三类, 保持默认值0)
/// </summary>
public enum playerCategory
{
	hero = 1,		//英雄
	minion = 2,		//小兵
	structure = 3	//建筑物
}
