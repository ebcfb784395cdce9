/*
 * One entry in the webcast picker. It shows the webcast's name, background and add-level effect,
 * plus the head of the player already assigned to it. A free entry, when clicked, is assigned to
 * the player row that is currently selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_webcast_old : UI_Base {
	public Text nameText;
	public Image bgImage;
	public Transform player_head;
	public Transform icon_transform;

	private UI_EveningPlan ui_EveningPlan;
	private night_work_webcast attribute;

	public void initWithData(night_work_webcast _attribute, UI_EveningPlan _ui) {
		ui_EveningPlan = _ui;
		attribute = _attribute;
		nameText.text = CommonManage.getLanguageByID(attribute.nameId);
		switch (attribute.id) {
			case 2:
				nameText.color = new Color32(250, 240, 2, 255);
				break;
			case 4:
				nameText.color = new Color32(255, 0, 126, 255);
				break;
			default:
				break;
		}
		ResManage.showAddEffectImage(icon_transform,attribute.AddLevel,new Color32(0,118,255,255));
		// Background sprites are indexed from 0 while webcast ids start at 1.
		bgImage.sprite = uiController.webcastSprites[attribute.id - 1];
		CommonManage.removeAllChild(player_head.gameObject);
		// A currentRoleId above 0 means a player already holds this webcast.
		if (attribute.currentRoleId > 0) {
			RoleAttribute ra = clubController.getRoleAttributeByRoleId(attribute.currentRoleId, RoleType.player);
			UIController.createHeadImage(ra, player_head);
		}

	}

	public void onClick() {
		if (attribute.currentRoleId > 0) {
			return;
		}
		// Index 1 is the webcast button in list_night1_1, and passing this webcast makes that row
		// claim it.
		ui_EveningPlan.currentSelectPlayer.selectItem(1, null, attribute);
		ui_EveningPlan.unShowSelectWebcast();
	}
}
