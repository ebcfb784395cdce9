/*
 * Keeps the club's inventory as one shared static list of (id, type, count) entries, beside
 * id-keyed config dictionaries filled once from ConfigManage.Data. Adding, reducing, counting and
 * listing all scan that list and match on both id and type, so one id can exist separately as a
 * resource and as equipment. Each player's equipmentList holds one id per slot, and the default
 * mouse, keyboard and headset ids mark an unused slot. Equipment listings merge unequipped stock
 * with worn items, and the file also draws weighted card rewards and rebuilds the random shop's
 * six offers and sale dialogue.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;

public static class ItemManage
{
	/// <summary>
	/// Peripheral config rows keyed by peripheral_id; every equipment lookup indexes this
	/// dictionary, so an unknown id throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<int, JSONNode> equipmentList = new Dictionary<int, JSONNode>();
	public static Dictionary<int, JSONNode> itemList = new Dictionary<int, JSONNode>();
	public static Dictionary<int, JSONNode> staffConfigDic = new Dictionary<int, JSONNode>();
	/// <summary>
	/// Card rows whose weight columns drive the express and gift card draws; this class only reads
	/// it.
	/// </summary>
	public static Dictionary<int, JSONNode> cardConfigDic = new Dictionary<int, JSONNode>();
	
	
	/// <summary>
	/// Default ids in slot order: slot 0 mouse, 1 keyboard, 2 headset; slot i of a role's
	/// equipmentList is compared with initEquipmentList[i].
	/// </summary>
	public static int initMouseId = 1;
	public static int initKeyboardId = 11;
	public static int initHeadsetId = 21;
	
	/// <summary>
	/// addItem ignores equipment with these ids, so a default peripheral is never stocked in the
	/// warehouse.
	/// </summary>
	public static List<int> initEquipmentList = new List<int>();
	
	/// <summary>
	/// Returned by createItemTypeCountList and swapped out by setItemTypeCountList; code holding an
	/// older reference stops seeing changes after a swap.
	/// </summary>
	public static List<itemTypeCount> itemTypeCountList = new List<itemTypeCount>();
	
	
	/// <summary>
	/// True only after a call to checkRefreshRandomShop that refreshed the shop.
	/// </summary>
	public static bool isRandomShopShowChat = false;
	
	/// <summary>
	/// Key 2 or 3 holds the first sale line and key 5 or 6 the second; cleared on every call that
	/// does not refresh.
	/// </summary>
	public static Dictionary<int, string> randomShowSaleDialogueDict = new Dictionary<int, string>(); 
	
	public static int randomShopDialogueId = 13;

	
	/// <summary>
	/// Runs once before the class is first used, so ConfigManage.Data must already hold the
	/// peripheral, item and staff tables; a repeated id makes Dictionary.Add throw and the type
	/// fails to initialize.
	/// </summary>
	static ItemManage()
	{
		initEquipmentList.Add(initMouseId);
		initEquipmentList.Add(initKeyboardId);
		initEquipmentList.Add(initHeadsetId);
		
		//load equipment
		for(int i=0;i<ConfigManage.Data["peripheral"].Count;i++)
		{
			JSONNode node = ConfigManage.Data["peripheral"][i];
			int equipment_id = node["peripheral_id"].AsInt;
			equipmentList.Add(equipment_id, node);
		}
		
		//load item
		for(int i=0;i<ConfigManage.Data["item"].Count;i++)
		{
			JSONNode node = ConfigManage.Data["item"][i];
			int item_id = node["item_id"].AsInt;
			itemList.Add(item_id, node);
		}
		
		//load staff
		for(int i=0;i<ConfigManage.Data["staff"].Count;i++)
		{
			JSONNode node = ConfigManage.Data["staff"][i];
			int staff_id = node["staff_id"].AsInt;
			staffConfigDic.Add(staff_id, node);
		}
	}
	
	
	//===================================================================================
	//					base item
	//===================================================================================
	public static List<itemTypeCount> createItemTypeCountList()
	{
		// Cleared in place, so the returned list is the same object as itemTypeCountList.
		itemTypeCountList.Clear();
		
		itemTypeCount money = new itemTypeCount();
		money.id = 3;
		// Each start amount is a base value from the first "other" row times
		// ClubController.initResMultiple; base_money 500 with a multiple of 2 gives 1000.
		money.count = ConfigManage.Data["other"][0]["base_money"].AsInt * ClubController.initResMultiple;
		money.type = itemType.res;
		itemTypeCountList.Add(money);

		itemTypeCount businessPoint = new itemTypeCount();
		businessPoint.id = 4;
		businessPoint.count = ConfigManage.Data["other"][0]["base_business_points"].AsInt * ClubController.initResMultiple;
		businessPoint.type = itemType.res;
		itemTypeCountList.Add(businessPoint);

		itemTypeCount teachingPoint = new itemTypeCount();
		teachingPoint.id = 5;
		teachingPoint.count = ConfigManage.Data["other"][0]["base_teach_points"].AsInt * ClubController.initResMultiple;
		teachingPoint.type = itemType.res;
		itemTypeCountList.Add(teachingPoint);

		itemTypeCount managementPoint = new itemTypeCount();
		managementPoint.id = 6;
		managementPoint.count = ConfigManage.Data["other"][0]["base_manage_points"].AsInt * ClubController.initResMultiple;
		managementPoint.type = itemType.res;
		itemTypeCountList.Add(managementPoint);

		//测试用
		if (!ClubController.testOpenGuide)
		{
			// addItem finds the four entries just created and adds to them, so money 1000 becomes
			// 11000 rather than a second entry being appended.
			for (int i = 3; i <= 6; i++)
			{
				addItem(i, itemType.res, 10000);
			}
			ClubController.singleton.salaryCap = 10000;

			// Appended directly with count 100, which skips addItem and its red-point notice.
			for (int i = 7; i <= 14; i++)
			{
				itemTypeCount newItemTypeCount = new itemTypeCount();
				newItemTypeCount.id = i;
				newItemTypeCount.count = 100;
				newItemTypeCount.type = itemType.res;
				itemTypeCountList.Add(newItemTypeCount);
			}
			//节日道具
			for (int i = 19; i <= 34; i++)
			{
				itemTypeCount newItemTypeCount = new itemTypeCount();
				newItemTypeCount.id = i;
				newItemTypeCount.count = 100;
				newItemTypeCount.type = itemType.res;
				itemTypeCountList.Add(newItemTypeCount);
			}

			// Equipment ids 1 to 30 bypass addItem's default-id filter, so 1, 11 and 21 do appear
			// in stock here.
			for (int i = 1; i <= 30; i++)
			{
				itemTypeCount eq = new itemTypeCount();
				eq.id = i;
				eq.count = 100;
				eq.type = itemType.equipment;
				itemTypeCountList.Add(eq);
			}
			ClubController.singleton.Fans = 1000;
			ClubController.singleton.Professional = 1000;
			ClubController.singleton.Reputation = 1000;
		}
		return itemTypeCountList;
	}

	/// <summary>
	/// Later calls work on the passed list itself.
	/// </summary>
	public static void setItemTypeCountList(List<itemTypeCount> list)
	{
		itemTypeCountList = list;
	}
	
	
	
	//===================================================================================
	//					equipment
	//===================================================================================
	public static List<wareHouseEquipment> getWarehouseEquipmentList(int equipmentType, bool isShowEquipped=false, int excludeRoleid=0, string sort="asc")
	{
		// Keeps stock with count above zero: all equipment for equipmentType 0, otherwise rows
		// whose peripheral_type equals it, then sorts by id, ascending for "asc" and descending
		// for any other string.
		List<wareHouseEquipment> list = new List<wareHouseEquipment>();
		// peripheral_type 1 to 3 maps to slot 0 to 2; type 0 gives -1, which skips the worn-item
		// section.
		int type = equipmentType-1;
		
		//warehouse
		foreach(itemTypeCount count in itemTypeCountList)
		{
			if(count.type == itemType.equipment && count.count>0)
			{
				bool isAdd = false;
				if(equipmentType == 0)
				{
					isAdd = true;
				}
				else if(equipmentList[count.id]["peripheral_type"].AsInt == equipmentType)
				{
					isAdd = true;
				}
				
				if(isAdd)
				{
					wareHouseEquipment wwe = new wareHouseEquipment();
					wwe.id = count.id;
					wwe.count = count.count;
					wwe.node = equipmentList[count.id];
					list.Add(wwe);
				}
			}
		}
		if (sort == "asc")
		{
			list.Sort((e1, e2) =>
			 { return e1.id.CompareTo(e2.id); });
		}
		else
		{
			list.Sort((e1, e2) =>
			 { return e2.id.CompareTo(e1.id); });
		}
		
		// Worn items are appended after the sort, so they trail the sorted stock; each non-default
		// item in this slot worn by a player other than excludeRoleid becomes a count-1 entry
		// tagged with that roleid.
		if(isShowEquipped && type >= 0)
		{
			//player checked equipment
			foreach(var attribute in ClubController.singleton.playerList)
			{
				if(excludeRoleid > 0 && excludeRoleid == attribute.roleid) continue;
				if(attribute.equipmentList[type] != initEquipmentList[type])
				{
					wareHouseEquipment wwe = new wareHouseEquipment();
					wwe.id = attribute.equipmentList[type];
					wwe.count = 1;
					wwe.node = equipmentList[wwe.id];
					wwe.roleid = attribute.roleid;
					list.Add(wwe);
				}
			}
			// When the role for excludeRoleid wears a non-default item here, one untagged count-1
			// entry for the slot's default id is added.
			if(ClubController.singleton.getRoleAttributeByRoleId(excludeRoleid, RoleType.player).equipmentList[type] != initEquipmentList[type])
			{
				wareHouseEquipment wwe = new wareHouseEquipment();
				wwe.id = initEquipmentList[type];
				wwe.count = 1;
				wwe.node = equipmentList[wwe.id];
				list.Add(wwe);
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// A new list each call, so each role gets its own slots and editing them leaves
	/// initEquipmentList untouched.
	/// </summary>
	public static List<int> createInitEquipmentList()
	{
		List<int> list = new List<int>();
		list.Add(initMouseId);
		list.Add(initKeyboardId);
		list.Add(initHeadsetId);
		return list;
	}
	
	//角色卸下装备
	public static void unloadEquipment(RoleAttribute attribute)
	{
		// Each non-default slot goes back to stock through addItem, which also credits the
		// peripheral aims, and is then reset to its default; default slots are left alone.
		for(int i=0;i<attribute.equipmentList.Count;i++)
		{
			if(attribute.equipmentList[i] != initEquipmentList[i])
			{
				addItem(attribute.equipmentList[i], itemType.equipment, 1);
				attribute.equipmentList[i] = initEquipmentList[i];
			}
		}
	}
	
	public static int getEquipmentStar(int equipment_id)
	{
		return equipmentList[equipment_id]["peripheral_stars"].AsInt;
	}
	public static JSONNode getEquipmentConfig(int equipment_id)
	{
		return equipmentList[equipment_id];
	}
	public static Dictionary<int, float> getEquipmentAddValue(int equipment_id)
	{
		JSONNode node = equipmentList[equipment_id];
		Dictionary<int, float> attributeValue = CommonManage.splitStringToIntFloat(node["peripheral_function"]);
		return attributeValue;
	}
	
	public static wareHouseEquipment createWarehouseEquipmentById(int id, int roleid)
	{
		// A count-1 entry tied to roleid; the id must exist in equipmentList.
		wareHouseEquipment newEquipment = new wareHouseEquipment();
		newEquipment.id = id;
		newEquipment.count = 1;
		newEquipment.node = equipmentList[id];
		newEquipment.roleid = roleid;
		return newEquipment;
	}
	
	//===================================================================================
	//					warehouse
	//===================================================================================
	public static int getItemCount(int itemId, itemType type)
	{
		// Zero both when no entry exists and when the entry sits at zero.
		itemTypeCount itc = getItem(itemId, type);
		if (itc != null)
			return itc.count;
		return 0;
	}
	
	public static itemTypeCount getItem(int itemId, itemType type)
	{
		// Linear scan returning the first entry matching id and type; addItem appends only when
		// this finds none.
		foreach(itemTypeCount itc in itemTypeCountList)
		{
			if(itc.id == itemId && itc.type == type)
				return itc;
		}
		return null;
	}
	
	public static void addItem(int itemId, itemType type, int count)
	{
		if(type == itemType.equipment && initEquipmentList.Contains(itemId)) return;

		itemTypeCount itc = getItem(itemId, type);
		bool isCreateNew = false;
		if (itc != null)
			itc.count += count;
		else
		{
			isCreateNew = true;
			itc = new itemTypeCount();
			itc.id = itemId;
			itc.type = type;
			itc.count = count;
			itemTypeCountList.Add(itc);
		}
		// Each equipment addition credits its count to aim 18, 19 or 20 for peripheral_type 1, 2
		// or 3; other types credit nothing.
		if (type == itemType.equipment)
		{
			JSONNode equipment = getEquipmentConfig(itemId);
			switch (equipment["peripheral_type"].AsInt)
			{
				case 1:
					AimsManage.tryDoneAims(18, count);
					break;
				case 2:
					AimsManage.tryDoneAims(19, count);
					break;
				case 3:
					AimsManage.tryDoneAims(20, count);
					break;
			}
		}
		// The red point fires only when a usable resource id gets its first entry; topping up an
		// existing entry, even one at zero, raises none.
		if (type == itemType.res && isItemCanBeUse(itemId) && isCreateNew)
		{
			RedPointManage.addNewRedPoint(redPointType.NewCanUseItem, itemId);
		}
	}
	
	//返回道具当前数量
	public static int reduceItem(int itemId, itemType type, int count)
	{
		// Subtracts only when the full amount is held: with 5 held, reducing 3 returns 2 and
		// reducing 6 returns -1 and leaves 5. Empty entries stay in the list.
		itemTypeCount itc = getItem(itemId, type);
		if (itc != null && itc.count >= count)
		{
			itc.count -= count;
			return itc.count;
		}
		return -1;
	}
	
	//随机一个card装备
	public static wareHouseEquipment randomEquipment()
	{
		wareHouseEquipment wwe = new wareHouseEquipment();
		// Range's int maximum is exclusive, so this yields 1 to equipmentList.Count and assumes
		// peripheral ids run from 1 without gaps.
		int id = UnityEngine.Random.Range(1, equipmentList.Count+1);
		wwe.id = id;
		wwe.node = equipmentList[id];
		wwe.count = 1;
		return wwe;
	}
	
	//随机一个item
	public static itemConfig randomItem()
	{
		itemConfig ic = new itemConfig();
		// Id 3 to 6 and count 1 to 998, the upper bounds being exclusive.
		int id = UnityEngine.Random.Range(3, 7);
		ic.id = id;
		ic.node = itemList[id];
		ic.count = UnityEngine.Random.Range(1, 999);
		return ic;
	}
	
	//得到装备列表
	public static List<int> getItemList(itemType type)
	{
		List<int> list = new List<int>();
		foreach(itemTypeCount s2 in itemTypeCountList)
		{
			if(s2.type == type && s2.count>0)
			{
				list.Add(s2.id);
			}
		}
		return list;
	}

	//获得入会卡角色列表
	public static List<RoleAttribute> getWarehouseStaffCardList()
	{
		// One newly built staff attribute per staff id in stock, whatever its count.
		List<int> cardList = getItemList(itemType.staff);
		List<RoleAttribute> rList = new List<RoleAttribute>();
		foreach(int id in cardList)
		{
			RoleAttribute attribute = BaseRole.createStaffAttribute(staffConfigDic[id]);
			rList.Add(attribute);
		}
		return rList;
	}
	
	//快递道具：得到卡片列表
	public static List<int> getExpressCardList()
	{
		List<int> rList = new List<int>();
		// Four draws, one per express_cardN_weight column; each rebuilds the weights over all
		// cards, so the same card can be drawn more than once.
		for(int i=1;i<=4;i++)
		{
			List<id_weight> idweightlst = new List<id_weight>();
			foreach(var node in cardConfigDic)
			{
				id_weight idw = new id_weight(node.Key, node.Value["express_card"+i+"_weight"].AsInt);
				idweightlst.Add(idw);
			}
			int cardId = CommonManage.getRandomId(idweightlst);
			rList.Add(cardId);
		}
		return rList;
	}

	//礼包道具：得到卡片列表
	public static List<int> getGiftCardList(int itemId)
	{
		// Gift items 2, 15, 16 and 17 select column set 1 to 4; any other id uses set 1.
		int giftIndex = 1;
		switch(itemId)
		{
		case 2:
			giftIndex = 1;
			break;
		case 15:
			giftIndex = 2;
			break;
		case 16:
			giftIndex = 3;
			break;
		case 17:
			giftIndex = 4;
			break;
		}

		List<int> rList = new List<int>();
		// Three draws; item 16 reads gift3_card1_weight, gift3_card2_weight and
		// gift3_card3_weight.
		for(int i=1;i<=3;i++)
		{
			List<id_weight> idweightlst = new List<id_weight>();
			foreach(var node in cardConfigDic)
			{
				idweightlst.Add(new id_weight(node.Key, node.Value["gift"+giftIndex+"_card"+i+"_weight"].AsInt));
			}
			int cardId = CommonManage.getRandomId(idweightlst);
			rList.Add(cardId);
		}
		return rList;
	}
	
	public static int getItemIdByLeagueMatchLevel(int level)
	{
		// Level 1 to 4 gives gift item 2, 15, 16 or 17, the ids getGiftCardList maps back to sets
		// 1 to 4; other levels give 2.
		int itemId = 2;
		switch(level)
		{
		case 1:
			itemId = 2;
			break;
		case 2:
			itemId = 15;
			break;
		case 3:
			itemId = 16;
			break;
		case 4:
			itemId = 17;
			break;
		}
		return itemId;
	}
	
	//得到礼包个数
	public static int getGiftItemCount()
	{
		return getItemCount(2, itemType.res) + getItemCount(15, itemType.res) + getItemCount(16, itemType.res) + getItemCount(17, itemType.res); 
	}
	
	public static int getMinGiftItemId()
	{
		// Checked in the order 2, 15, 16, 17; 0 means no gift is held.
		if(getItemCount(2, itemType.res) > 0) return 2;
		if(getItemCount(15, itemType.res) > 0) return 15;
		if(getItemCount(16, itemType.res) > 0) return 16;
		if(getItemCount(17, itemType.res) > 0) return 17;
		return 0;
	}
	
	public static List<itemTypeCount> getCanUseItemList()
	{
		List<itemTypeCount> rList = new List<itemTypeCount>();
		foreach(var node in itemTypeCountList)
		{
			if(isItemCanBeUse(node.id) && node.type == itemType.res && node.count > 0)
			{
				rList.Add(node);
			}
		}
		return rList;
	}
	
	public static bool isItemCanBeUse(int id)
	{
		//可以使用的道具
		if ((id >= 7 && id <= 14) || //训练道具
			(id >= 19 && id <= 34)) //节日道具
			return true;
		return false;
	}
	
	public static void useItem(RoleAttribute attribute, int itemId, int count=1)
	{
		// Stays 0 when the effect is applied directly; 1 to 4 selects an attTrainList slot.
		int attrType = 0;
		if(getItemCount(itemId, itemType.res) > 0)
		{
			// The amount is the item row's s1 times count; s1 20 with count 3 gives 60.
			int val = itemList[itemId]["s1"].AsInt * count;
			switch(itemId)
			{
			case 7:
				attribute.addVitality(val, 1);
				break;
			case 8:
				attribute.addSpirit(val, 1);
				break;
			case 9:
				attribute.addPopularity(val);
				break;
			case 10:
				// Experience is Player.eachHourTrainExp times val, rounded to the nearest int.
				float exp = Player.eachHourTrainExp * val;
				attribute.addExp(Mathf.RoundToInt(exp), addExpReason.Item);
				break;
			case 11:
				attrType = 1;
				break;
			case 12:
				attrType = 2;
				break;
			case 13:
				attrType = 3;
				break;
			case 14:
				attrType = 4;
				break;

			// Ids 19 to 26 and 27 to 34 repeat the effects of 7 to 14 in the same order, each
			// using its own s1.
			case 19:
				attribute.addVitality(val, 1);
				break;
			case 20:
				attribute.addSpirit(val, 1);
				break;
			case 21:
				attribute.addPopularity(val);
				break;
			case 22:
				exp = Player.eachHourTrainExp * val;
				attribute.addExp(Mathf.RoundToInt(exp), addExpReason.Item);
				break;
			case 23:
				attrType = 1;
				break;
			case 24:
				attrType = 2;
				break;
			case 25:
				attrType = 3;
				break;
			case 26:
				attrType = 4;
				break;

			case 27:
				attribute.addVitality(val, 1);
				break;
			case 28:
				attribute.addSpirit(val, 1);
				break;
			case 29:
				attribute.addPopularity(val);
				break;
			case 30:
				exp = Player.eachHourTrainExp * val;
				attribute.addExp(Mathf.RoundToInt(exp), addExpReason.Item);
				break;
			case 31:
				attrType = 1;
				break;
			case 32:
				attrType = 2;
				break;
			case 33:
				attrType = 3;
				break;
			case 34:
				attrType = 4;
				break;
			}
			
			if(attrType > 0)
			{
				// Adds val to attTrainList[attrType-1] and then checks achievement 25.
				attribute.attTrainList[attrType-1] += val;
				AchievementManage.checkAchievement(25);
			}
		}
		
		// Consumes count only when that many are held; aim 46 is credited on every call.
		reduceItem(itemId, itemType.res, count);
		
		AimsManage.tryDoneAims(46, 1);
	}
	
	public static List<JSONNode> getUnlockShopEquipmentList(int type=0)
	{
		List<JSONNode> list = new List<JSONNode>();
		foreach(var node in equipmentList)
		{
			JSONNode equipment = node.Value;
			// Rows with peripheral_unlock -1 are always skipped; others need type 0 or a matching
			// peripheral_type, plus a met unlock string or testAllEquipmentUnlock.
			if(equipment["peripheral_unlock"].AsFloat == -1) continue;
			if(type>0 && type != equipment["peripheral_type"].AsInt) continue;
			
			if(UnlockManage.isUnlockedByString(equipment["peripheral_unlock"]) || ClubController.testAllEquipmentUnlock)
			{
				list.Add(node.Value);
			}
		}
		return list;
	}
	
	public static int getHaveEquipmentCountByQuality(int qualityLevel)
	{
		// Stocked copies at the star level plus one per worn slot at that level, default items
		// included.
		int count = 0;
		foreach(itemTypeCount s2 in itemTypeCountList)
		{
			if(s2.type == itemType.equipment && s2.count>0)
			{
				if(getEquipmentStar(s2.id) == qualityLevel)
				{
					count += s2.count;
				}
			}
		}
		//包括player checked equipment
		foreach(var attribute in ClubController.singleton.playerList)
		{
			foreach(int equipId in attribute.equipmentList)
			{
				if(getEquipmentStar(equipId) == qualityLevel)
				{
					count++;
				}
			}
		}
		return count;
	}
	
    public static bool haveIdleEquipment()
    {
        // Only warehouse stock counts; worn items do not.
        foreach(itemTypeCount s2 in itemTypeCountList)
		{
			if(s2.type == itemType.equipment && s2.count>0)
			{
                return true;
            }
        }
        return false;
    }


	//===================================================================================
	//					random shop
	//===================================================================================
	public static bool checkRefreshRandomShop()
	{
		// Needs six or more days since the last refresh and a match found for the previous day; a
		// refresh on day 10 allows day 16 onward.
		if(ClubController.singleton.Day - ClubController.singleton.lastRandomShopDay >= 6 &&
		   CompetitionManage.getMatchInfoByDay(ClubController.singleton.Day-1, 0) != null)
		{
			isRandomShopShowChat = true;
			// A copy, so removing the first pick leaves the config intact and the second pick
			// comes from a different entry; at least two entries are needed.
			List<JSONNode> chatList = new List<JSONNode>(RoleManage.chatDesConfig[randomShopDialogueId]);
			
			int index = Random.Range(0, chatList.Count);
			string saleSentence = chatList[index]["L_chat_des"];
			chatList.RemoveAt(index);
			
			index = Random.Range(0, chatList.Count);
			string saleSentence2 = chatList[index]["L_chat_des"];
			
			randomShowSaleDialogueDict.Clear();
			
			// Each line goes under one of its two keys with even odds.
			if(Random.Range(0f,1f)<0.5f) 
				randomShowSaleDialogueDict.Add(2, saleSentence);
			else 
				randomShowSaleDialogueDict.Add(3, saleSentence);
			
			if(Random.Range(0f,1f)<0.5f) 
				randomShowSaleDialogueDict.Add(5, saleSentence2);
			else 
				randomShowSaleDialogueDict.Add(6, saleSentence2);
			
			// Recorded before the refresh so the six-day wait restarts from today.
			ClubController.singleton.lastRandomShopDay = ClubController.singleton.Day;
			refreshRandomShop();
			return true;
		}
		else
		{
			isRandomShopShowChat = false;
			randomShowSaleDialogueDict.Clear();
			return false;
		}
	}
	
	public static void refreshRandomShop()
	{
		// Always rebuilt with exactly six offers.
		ClubController.singleton.randomShopList.Clear();
		
		JSONNode node = getRandomShopConfig();
		
		for(int i=0;i<6;i++)
		{
			// box_N is a '_' separated list of entries parsed by shopRandomItem; one is chosen by
			// weight, with its position used as the id.
			string box = node["box_"+(i+1)];
			List<id_weight> boxIdWeightList = new List<id_weight>();
			List<shopRandomItem> shopRandomItemList = new List<shopRandomItem>();
			string[] boxContent = box.Split('_');
			int idx = 0;
			foreach(string boxItemStr in boxContent)
			{
				shopRandomItem srm = new shopRandomItem(boxItemStr);
				shopRandomItemList.Add(srm);
				boxIdWeightList.Add(new id_weight(idx, srm.weight));
				idx++;
			}
			int boxIndex = CommonManage.getRandomId(boxIdWeightList);
			shopRandomItem rmItem = shopRandomItemList[boxIndex];
			ClubController.singleton.randomShopList.Add(rmItem);
		}
		
		//随机选择两个item，给出折扣券
		List<int> idlist = new List<int>{0,1,2,3,4,5};
		// Removing the first pick makes the two positions differ: one gets discount 0.5, the other
		// 0.8.
		int r1 = Random.Range(0, idlist.Count);
		int id1 = idlist[r1];
		idlist.RemoveAt(r1);
		int r2 = Random.Range(0, idlist.Count);
		int id2 = idlist[r2];
		ClubController.singleton.randomShopList[id1].discount = 0.5f;
		ClubController.singleton.randomShopList[id2].discount = 0.8f;
	}
	private static JSONNode getRandomShopConfig()
	{
		// Scans from the last store row down and returns the first with a met store_unlock, so
		// later rows take precedence; row 0 is the fallback.
		for(int i=ConfigManage.Data["store"].Count-1;i>=0;i--)
		{
			JSONNode store = ConfigManage.Data["store"][i];
			if(UnlockManage.isUnlockedByString(store["store_unlock"].ToString()))
			{
				Debug.Log("随机商店对应配置:" + (string)store["store_id"]);
				return store;
			}
		}
		return ConfigManage.Data["store"][0];
	}
	
	public static bool isWorkPoint(int itemId)
	{
		// True only for 4, 5 and 6, the business, teaching and management point ids created in
		// createItemTypeCountList.
		if(itemId == 4 || itemId == 5 || itemId == 6) return true;
		return false;
	}
}
