/// <summary>
/// 小兵种类 (值 = battle_minion_wave 中的 minion_type_id, (int)-1 为 battle_minion_base 行)
/// </summary>
public enum soldierType
{
	melee = 1,	//近战兵
	remote = 2,	//炮兵 (兵营被摧毁后由超级兵替代)
	super = 3	//超级兵
}
