/*
 * One row in a role's equipment picker. initWithData fills name, icon, star background and up to
 * three bonuses from the equipment's config node, and shows the row as unequipped, worn by another
 * player, or worn by this role. Clicking equips an unequipped item in exchange for the role's
 * current one or swaps with the other wearer, then reports aims and achievements.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_equipment : UI_Base
{
	public Text nameText;
	
	public Image iconBG;
	public Image iconImage;
	
	public attribute_icon[] attributeIconList;
	public Text[] attributeTextList;
	
	public GameObject selfObject;
	public GameObject emptyObject;
	public GameObject otherObject;
	
	public Transform otherHead;
	public Text otherName;
	
	private wareHouseEquipment equipment;
	
	private RoleAttribute roleAttrubite;
	
	private UI_Equipment ui_Equipment;
	
	private int equipment_pos_id;
	
	public void initWithData(wareHouseEquipment _equipment ,RoleAttribute _attribute ,UI_Equipment _ui)
	{
		ui_Equipment = _ui;
		roleAttrubite = _attribute;
		equipment = _equipment;

		// peripheral_type is one-based; minus one gives the slot index in equipmentList, e.g. type
		// 2 uses slot 1.
		equipment_pos_id = equipment.node["peripheral_type"].AsInt - 1;

		nameText.text = CommonManage.getLanguageByID(equipment.node["L_peripheral"]);
		iconImage.sprite = ResManage.getEquipmentSprite(equipment.node);
		iconBG.sprite = ResManage.equipmentBGSpriteDic[equipment.node["peripheral_stars"].AsInt];

		var attributes = CommonManage.splitStringToIntFloat(equipment.node["peripheral_function"]);

		int i = 0;
		// Each parsed bonus fills the next icon and text pair; slots after the last bonus, up to
		// three, are hidden.
		foreach (var item in attributes)
		{
			attributeIconList[i].initWithData(item.Key);
			attributeTextList[i].text = "+" + item.Value;
			
			i ++;
		}
		
		for(int j = i ;j < 3 ;j++)
		{
			attributeIconList[j].gameObject.SetActive(false);
			attributeTextList[j].gameObject.SetActive(false);
		}

		// Roleid 0 takes the empty state and shows the guide finger while guide 28 is unfinished.
		if(equipment.roleid == 0)
		{
			emptyObject.SetActive(true);
			selfObject.SetActive(false);
			otherObject.SetActive(false);
			
			if(GuideManage.isNotDoneGuide(28))
			{
				showGuideFinger(this.gameObject ,0.5f ,true);
			}
		}
		else if(equipment.roleid > 0 && roleAttrubite.roleid != equipment.roleid)
		{
			emptyObject.SetActive(false);
			selfObject.SetActive(false);
			otherObject.SetActive(true);

			RoleAttribute otherRoleAttribute = clubController.getRoleAttributeByRoleId(equipment.roleid ,RoleType.player);

			UIController.createHeadImage(otherRoleAttribute ,otherHead);

			otherName.text = otherRoleAttribute.nickname;

		}
		else
		{
			emptyObject.SetActive(false);
			selfObject.SetActive(true);
			otherObject.SetActive(false);
		}
	}

	public void onClick()
	{
		if(equipment.roleid == 0)
		{
			// The role's current item in that slot returns to inventory before the chosen one is
			// taken out, then the slot takes the chosen id.
			ItemManage.addItem(roleAttrubite.equipmentList[equipment_pos_id] ,itemType.equipment ,1);
			ItemManage.reduceItem(equipment.id,itemType.equipment ,1);
			
			roleAttrubite.equipmentList[equipment_pos_id] = equipment.id;
			
			ui_Equipment.onClose();
		}
		else if(equipment.roleid > 0 && roleAttrubite.roleid != equipment.roleid)
		{
			var otherRoleAttribute = clubController.getRoleAttributeByRoleId(equipment.roleid ,RoleType.player);
			
			// Swap: the other player gets this role's current item and this role gets the chosen
			// one; inventory counts stay the same.
			otherRoleAttribute.equipmentList[equipment_pos_id] = roleAttrubite.equipmentList[equipment_pos_id];
			roleAttrubite.equipmentList[equipment_pos_id] = equipment.id;
			ui_Equipment.onClose();
		}
		
		// Aims 24, 25 and 26 match peripheral types 1, 2 and 3.
		switch (equipment.node["peripheral_type"].AsInt)
		{
			case 1:
				AimsManage.tryDoneAims(24,1);
				break;
			case 2:
				AimsManage.tryDoneAims(25,1);
				break;
			case 3:
				AimsManage.tryDoneAims(26,1);
				break;
		}
		
		AchievementManage.checkAchievement(25);
	}
}
