/*
 * Gacha card that has a back and a front. Start spawns the back and plays the intro animation.
 * initWithData reads the card config, spawns the matching front prefab, fills it in and adds the
 * reward to the inventory. turnCard and showCardClickEffect play reveal animations. Both they and
 * changeCard change sibling order, which decides which child draws on top in the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class card : UI_Base
{
	public GameObject card_back_prefab;

	public GameObject card_item_prefab;

	public GameObject staff_item_prefab;

	public GameObject equipment_item_prefab;

	private GameObject card_back;

	public GameObject card_front;

	private LitJson.JSONNode cardNode;

	private int card_type;

	private int item_id;

	private int item_count;

	private int card_star;

	private void Start()
	{
		base.Start();
		card_back = UnityEngine.Object.Instantiate(card_back_prefab);
		card_back.transform.SetParent(base.transform);
		card_back.transform.localPosition = Vector3.zero;
		card_back.transform.localRotation = Quaternion.identity;
		card_back.transform.localScale = Vector3.one;
		GetComponent<Animator>().Play("Card5");
		// As the last sibling, Quad draws above the back and front until the card is turned.
		base.transform.Find("Quad").SetAsLastSibling();
	}

	private itemType cardType2ItemType(int card_type)
	{
		itemType itemType = itemType.other;
		switch (card_type)
		{
		case 1:
			itemType = itemType.res;
			break;
		case 2:
			itemType = itemType.equipment;
			break;
		default:
			itemType = itemType.other;
			break;
		}
		return itemType;
	}

	public void initWithData(int card_id)
	{
		cardNode = ItemManage.cardConfigDic[card_id];
		// card_item has the form type-id-count. For example, "1-1001-5" gives type 1, item 1001,
		// count 5.
		string[] array = cardNode["card_item"].ToString().Split('-');
		card_type = int.Parse(array[0]);
		item_id = int.Parse(array[1]);
		item_count = int.Parse(array[2]);
		card_star = cardNode["card_stars"].AsInt;
		itemType itemType = cardType2ItemType(card_type);
		GameObject gameObject = null;
		switch (itemType)
		{
		case itemType.res:
			gameObject = card_item_prefab;
			break;
		case itemType.staff:
			gameObject = staff_item_prefab;
			break;
		case itemType.equipment:
			gameObject = equipment_item_prefab;
			break;
		}
		card_front = UnityEngine.Object.Instantiate(gameObject);
		card_front.transform.SetParent(base.transform);
		card_front.transform.localPosition = Vector3.zero;
		card_front.transform.localRotation = Quaternion.identity;
		card_front.transform.localScale = Vector3.one;
		switch (itemType)
		{
		case itemType.res:
			card_front.GetComponent<card_item>().initWithData(item_id, item_count, card_star);
			// The reward is added here, when the card is set up, not when it is turned.
			ItemManage.addItem(item_id, itemType, item_count);
			break;
		case itemType.staff:
		{
			List<RoleAttribute> staffCardList = BaseRole.getStaffCardList();
			// Picks a uniformly random entry; Random.Range with ints excludes the upper bound, so
			// every index is valid.
			RoleAttribute roleAttributeWithoutPlayerRoleID = staffCardList[UnityEngine.Random.Range(0, staffCardList.Count)];
			card_front.GetComponent<card_staff>().initWithData(roleAttributeWithoutPlayerRoleID);
			ItemManage.addItem(roleAttributeWithoutPlayerRoleID.roleid, itemType, 1);
			break;
		}
		case itemType.equipment:
		{
			wareHouseEquipment wareHouseEquipment = new wareHouseEquipment();
			wareHouseEquipment.id = item_id;
			wareHouseEquipment.node = ItemManage.equipmentList[item_id];
			wareHouseEquipment.count = 1;
			card_front.GetComponent<card_equipment>().initWithData(wareHouseEquipment);
			// Equipment always adds exactly one piece, whatever count the config gives.
			ItemManage.addItem(item_id, itemType, 1);
			break;
		}
		}
		if (gameObject == staff_item_prefab)
		{
			// Removing the Button makes the staff front non-clickable.
			UnityEngine.Object.Destroy(card_front.GetComponent<Button>());
		}
	}

	public void turnCard()
	{
		AudioCenter.playSound("box2");
		// Quad moves behind the other children before the turn animation plays.
		base.transform.Find("Quad").SetAsFirstSibling();
		GetComponent<Animator>().Play("Card4");
	}

	public void showCardClickEffect()
	{
		base.transform.Find("Quad").SetAsFirstSibling();
		GetComponent<Animator>().Play("Card3");
	}

	public void changeCard()
	{
		// Putting the back first draws it beneath the front.
		card_back.transform.SetAsFirstSibling();
	}
}
