/*
 * Holds one reward entry (type, id, count range, weight) and rolls its final count once, when the
 * entry is built either from explicit values or from a dash-separated string.
 */
using UnityEngine;

public class randomItem
{
    public int type;//道具类型 1，道具，2，装备，3，金钱
    public int id;//道具id
    public int minCount;//最少量
    public int maxCount;//最大量
    public int weight;//权重
    public int finalCount;//最终数量
	public int itemQuality;//道具/装备 品质

    public randomItem(int type, int id, int minCount, int maxCount, int weight) {
        this.type = type;
        this.id = id;
        this.minCount = minCount;
        this.maxCount = maxCount;
        this.weight = weight;
        // Random.Range with int arguments excludes the upper bound, so the +1 makes maxCount
        // reachable; for example min 1 and max 3 gives 1, 2 or 3.
        this.finalCount = UnityEngine.Random.Range(minCount, maxCount + 1);
    }

    public randomItem(string str) {
        // Expects "type-id-min-max-weight"; fewer than five parts or a non-numeric part throws
        // before the count is rolled.
        string[] strs = str.Split('-');
        type = int.Parse(strs[0]);
        id = int.Parse(strs[1]);
        minCount = int.Parse(strs[2]);
        maxCount = int.Parse(strs[3]);
        weight = int.Parse(strs[4]);
        this.finalCount = UnityEngine.Random.Range(minCount, maxCount + 1);
    }
}
