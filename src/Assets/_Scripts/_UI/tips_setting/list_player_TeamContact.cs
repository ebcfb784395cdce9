/*
 * Shows one candidate player on the team-contact screen with signing price, contact degree and
 * negotiation cost. A click on the row stores the roleid in lastTeamContactPlayerId and refreshes
 * the screen's selected-player panel. A click on the optional button opens the role detail screen.
 * posImage, worthText and button may be left unassigned and are checked before use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;


public class list_player_TeamContact : UI_Base
{
	public RoleAttribute attribute;
	UI_TeamContact ui_TeamContact;
	public Text nameText;
	public Text levelText;
	public Text worthText;
	public Image posImage;
	public Image talentLevelImage;

	public Text degreeText;
	public Text consumeText;

	public player_head player_head;
	public Button button;
	public GameObject selectBG;

	public void initWithData(UI_TeamContact _ui,RoleAttribute _attribute)
	{
		ui_TeamContact = _ui;
		attribute = _attribute;

		nameText.text = attribute.nickname;

		levelText.text = CommonManage.getLevelString(attribute.level);
		if(posImage)
		{
			ResManage.setBattlePosImage(attribute.battlePosId,posImage);
		}
		if(worthText)
		{
			worthText.text = attribute.signingPrice.ToString() + CommonManage.quantifier;
		}

		talentLevelImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);

		degreeText.text = attribute.contactDegree+"%";

		// The cost is negotiatePoints scaled by 1 plus the value of skill 47 for the staff member
		// from getWillWorkStaff, then rounded; for example 20 points with a value of 0.1 gives 22,
		// and with -0.25 gives 15.
		int realValue = Mathf.RoundToInt(attribute.negotiatePoints*(1f+SkillManage.getSkillValue(47,clubController.getWillWorkStaff().roleInfo.attribute)));

		consumeText.text = realValue.ToString();



		UIController.replaceHeadImage(attribute,player_head.transform.parent,player_head.transform);

		if(button)
		{
			// The handler is assigned with =, so calling initWithData again replaces it instead of
			// adding a second one.
			EventTriggerListener.Get(button.gameObject).onClick = showRoleInfo;
		}
		RedPointManage.checkGORedPoint(transform,redPointType.UnlockPlayer,new Vector3(352f,22f,0f),attribute.roleid,0.8f);

	}
	
	public void onClick()
	{
		AudioCenter.playSound("tap");
		clubController.lastTeamContactPlayerId = attribute.roleid;

		ui_TeamContact.showSelectedPlayerInfo(false);

	}

	public void showSelectStatus(bool flag)
	{
		selectBG.SetActive(flag);
	}

	public void showRoleInfo(GameObject go,PointerEventData eventData)
	{
		GameObject  go2 = uiController.showNode(UI_NODE.UI_Role);
		go2.GetComponent<UI_Role>().initData(attribute);
	}
	
}
