//用于计算概率的类
class id_weightInterval
{
	public int id;
	/// <summary>
	/// Bounds of this id's slice within getRandomId's running total.
	/// </summary>
	public float weight_left;
	public float weight_right;
}
