//用于计算概率的类
public class id_weight
{
	public int id;
	/// <summary>
	/// getRandomId picks this id in proportion to its share of the summed weights.
	/// </summary>
	public float weight;

	public id_weight ( int _id, float _weight )
	{
		id = _id;
		weight = _weight;
	}

}
