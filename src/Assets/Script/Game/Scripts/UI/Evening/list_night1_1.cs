/*
 * One player row of the evening plan, where a night job is picked for that player. Button 0
 * chooses no job, button 1 opens the webcast picker and later buttons open an activity picker.
 * UI_EveningPlan calls back into selectItem with the choice. selectItem keeps each activity's
 * selectPeopleList and each webcast's currentRoleId in step with this row's current choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_night1_1 : UI_Base {
	public RoleAnimation role;
	public Text nicknameText;
	public Text posText;
	public Text levelText;
	public Image talentImage;
	public Transform headImage;
	public Image vitalityBarImage;
	public Image spiritBarImage;
	public GameObject rootObject;
	public Button[] buttonList;

	public night_work_config activity_config;
	public night_work_webcast webcast;

	private UI_EveningPlan ui_EveningPlan;
	public nightWorkItem currentSelect;

	public void initWithData(RoleAnimation _role, UI_EveningPlan _ui, float delayShow = 0) {
		ui_EveningPlan = _ui;
		role = _role;
		RoleAttribute ra = role.roleInfo.attribute;
		nicknameText.text = ra.nickname;
		levelText.text = CommonManage.getLevelString(ra.level);
		posText.text = ra.battlePosId;
		talentImage.sprite = ResManage.getLevelSprite(ra.talentLevel);
		UIController.createHeadImage(ra, headImage);
		vitalityBarImage.fillAmount = ra.vitality / 100f;
		spiritBarImage.fillAmount = ra.spirit / 100f;
		// The row is hidden until the delay ends. The coroutine runs on the parent UI because an
		// inactive object cannot start coroutines; it uses unscaled time, so it still runs while
		// the game is paused.
		gameObject.SetActive(false);
		Animator animator = rootObject.GetComponent<Animator>();
		ui_EveningPlan.StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
			gameObject.SetActive(true);
			animator.Play("PopUp7", 0, 0);
		}, delayShow));
	}

	public void onClick(int num) {
		if (num == 0) {
			selectItem(num);
		} else if (num == 1) {
			// A nonzero value of skill 82 on this role blocks webcasting.
			if (SkillManage.getSkillValue(82, role.roleInfo.attribute) != 0) {
				TipsManage.showDisappearTips("患上了习惯闭关练习，无法直播");
				return;
			}

			ui_EveningPlan.showSelectWebcast(this);
		} else {
			// Later buttons are offset by one when they are passed to the activity picker.
			ui_EveningPlan.showSelectItem(this, num - 1);
		}
	}

	/// <summary>
	/// Removes the role from its previous activity's list before adding it to the new one, so the
	/// role never appears in two lists. Releasing the old webcast by setting currentRoleId to 0
	/// marks it free for list_webcast_old.
	/// </summary>
	public void selectItem(int num, night_work_config _activity_config = null, night_work_webcast _webcast = null) {
		currentSelect = (nightWorkItem) num;
		//上一个去掉
		if (activity_config != null) {
			for (int i = 0; i < activity_config.selectPeopleList.Count; i++) {
				if (activity_config.selectPeopleList[i] == role) {
					activity_config.selectPeopleList.RemoveAt(i);
					break;
				}
			}
		}
		//设置新的
		activity_config = _activity_config;
		if (activity_config != null) {
			activity_config.selectPeopleList.Add(role);
		}

		//上一个去掉
		if (webcast != null) {
			webcast.currentRoleId = 0;
		}
		webcast = _webcast;
		if (webcast != null) {
			webcast.currentRoleId = role.roleInfo.attribute.roleid;
		}

		//改变按钮状态
		for (int i = 0; i < buttonList.Length; i++) {
			Button button = buttonList[i];
			if (i == num) {
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Button19_2");
				button.transform.Find("Text1").gameObject.SetActive(true);
				button.transform.Find("Text2").gameObject.SetActive(false);
			} else {
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Button19_1");
				button.transform.Find("Text1").gameObject.SetActive(false);
				button.transform.Find("Text2").gameObject.SetActive(true);
			}
		}
	}
}
