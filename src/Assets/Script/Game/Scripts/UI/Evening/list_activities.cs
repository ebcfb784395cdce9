/*
 * Fills one evening-activity row from a night_work_config. It shows the reward icon and amount by
 * type, then either the people assigned to the activity or a lock hint from config. Last, it shows
 * the equipment's endurance and any reward loss that comes from damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_activities : UI_Base {
	public Text nameText;
	public Text rewardText;
	public Image bgImage;
	public Image activityImage;
	public Image rewardImage;
	public Transform[] player_head_list;
	public GameObject unlockObj;
	public GameObject lockObj;
	public Text enduranceText;
	public Image repairImage;
	public Sprite repairBlueSprite;
	public Sprite repairRedSprite;
	public Image damageImage;
	public Text damageText;
	public Text unlockDescText;

	private bool isUnLock;
	private UI_EveningPlan ui_EveningPlan;
	private night_work_config attribute;

	public void initWithData(night_work_config _attribute, UI_EveningPlan _ui) {
		ui_EveningPlan = _ui;
		attribute = _attribute;
		nameText.text = CommonManage.getLanguageByID(attribute.nameId);
		rewardImage.sprite = Resources.Load<Sprite>(attribute.img1String);
		activityImage.sprite = Resources.Load<Sprite>(attribute.img1String);
		// Keeps the reward amount for the damage line at the end; it stays 0 for types other than
		// 1 and 2.
		int i = 0;
		if (attribute.type == 1) {
			rewardImage.sprite = Resources.Load<Sprite>("UI/Icon3_2");
			i = attribute.vitalityAdd;
			rewardText.text = "+" + i.ToString();
		} else if (attribute.type == 2) {
			rewardImage.sprite = Resources.Load<Sprite>("UI/Icon3_3");
			i = attribute.spiritAdd;
			rewardText.text = "+" + i.ToString();
		}

		// An unlock string of "0" means the activity has no unlock requirement.
		if (attribute.unlockString == "0" || UnlockManage.isUnlockedByString(attribute.unlockString)) {
			isUnLock = true;
		}
		if (isUnLock) {
			lockObj.SetActive(false);
			unlockObj.SetActive(true);
			activityImage.color = new Color32(255, 255, 255, 255);
			// Both head slots are cleared first, so that calling this again does not stack head
			// images.
			CommonManage.removeAllChild(player_head_list[0].gameObject);
			CommonManage.removeAllChild(player_head_list[1].gameObject);
			for (int i1 = 0; i1 < attribute.selectPeopleList.Count; i1++) {
				RoleAttribute ra = attribute.selectPeopleList[i1].roleInfo.attribute;
				UIController.createHeadImage(ra, player_head_list[i1]);
			}

			// A one-person activity centres the first slot and hides the second.
			if (attribute.allPeople == 1) {
				player_head_list[0].localPosition = new Vector3(0, -96.4f, 0);
				player_head_list[1].gameObject.SetActive(false);
			}
		}
		else {
			lockObj.SetActive(true);
			unlockObj.SetActive(false);
			activityImage.color = new Color32(0, 0, 0, 255);
			// The config "leisure" table is indexed from 0 while activity ids start at 1.
			unlockDescText.text = (string)ConfigManage.Data["leisure"][attribute.id - 1]["unlock_tips"];
		}

		//耐久度计算
		int endurance = NightWorkManage.getActivityEquipmentEndurance(attribute.id);
		float damagePer = NightWorkManage.getActivityEquipmentEnduranceDamage(endurance);
		enduranceText.text = endurance + "%";
		// A negative damagePer means worn equipment cuts the reward; with reward 10 and damagePer
		// -0.2, the text reads "(  2)".
		if (damagePer < 0) {
			damageImage.gameObject.SetActive(true);
			damageText.gameObject.SetActive(true);
			repairImage.sprite = repairRedSprite;
			damageText.text = "(  " + i * (-damagePer) + ")";
		}
		else {
			repairImage.sprite = repairBlueSprite;
			damageImage.gameObject.SetActive(false);
			damageText.gameObject.SetActive(false);
		}
	}

	public void onClick() {
		
	}
}
