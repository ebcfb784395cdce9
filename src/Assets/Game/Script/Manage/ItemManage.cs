/*
 * Plain data holders for items, warehouse equipment and item config rows. shopRandomItem builds a
 * shop entry from a dash-separated config string and prices it from ItemManage config rows.
 */
using UnityEngine;
using LitJson;
using System;
[Serializable]
public class itemTypeCount
{
	public int id;
	public itemType type;
	public int count;
}

[Serializable]
public class shopRandomItem
{
	public int id;
	public itemType type;
	public int count;
	public float discount = 1f;
	public bool isSold;
	public int weight;

	public shopRandomItem(string str)
	{
		// Expects "type-id-min-max-weight"; for example, "2-15-1-3-10" gives equipment 15, a count
		// from 1 to 3 and weight 10. Type codes other than 1 or 2 leave type at its default.
		string[] strs = str.Split('-');
		switch (int.Parse(strs[0])) 
		{
		case 1:
			type = itemType.res;
			break;
		case 2:
			type = itemType.equipment;
			break;
		}
		id = int.Parse(strs[1]);
		int min = int.Parse(strs[2]);
		int max = int.Parse(strs[3]);
		weight = int.Parse(strs[4]);
		count = UnityEngine.Random.Range(min,max+1);
	}

	public int totalPrice
	{
		get
		{
			// Price is buy_price × count × discount × (1 + skill 108 value), rounded. For example,
			// 100 × 3 × 0.8 × 1.1 = 264.
			if(type == itemType.res)
				return Mathf.RoundToInt(ItemManage.itemList[id]["buy_price"].AsInt* count * discount * (1f + SkillManage.getSkillValue(108)));
			else if(type == itemType.equipment)
				return Mathf.RoundToInt(ItemManage.equipmentList[id]["buy_price"].AsInt * count * discount * (1f + SkillManage.getSkillValue(108)));
			else
				return 0;
		}
	}

	public int quality
	{
		get
		{
			// Resource items use item_quality, equipment uses peripheral_stars, and anything else
			// counts as 1.
			if(type == itemType.res)
				return ItemManage.itemList[id]["item_quality"].AsInt;
			else if(type == itemType.equipment)
				return ItemManage.equipmentList[id]["peripheral_stars"].AsInt;
			else
				return 1;
		}
	}
}

public class wareHouseEquipment
{
	public int id;
	public JSONNode node;
	public int count;
	public int roleid;
}

public class itemConfig
{
	public int id;
	public JSONNode node;
	public int count; 
}
