/*
 * Shows one player row on the special-training screen with name, level, position, talent and
 * animated battle-attribute bars. The user can toggle the row into a selection capped at 2 through
 * the screen's select_player_count. initWithData must run before onClick or isSelected, because it
 * locates the Image_select child whose active state is the selection flag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class list_player_2 : UI_Base
{
	public RoleAnimation role;
	
	GameObject isSelectObj;
	
	UI_SpecialTraining ui_SpecialTraining;

	public Text levelText;


	public Image posImage;

	public Image talentImage;

	public Text[] battleAttributeList;
	
	public Image[] battleAttributeImageList;

	public Text currentStrengthText;


	public void initWithData(UI_SpecialTraining _ui,RoleAnimation _role)
	{
		ui_SpecialTraining = _ui;
		role = _role;
		
		RoleAttribute attribute = role.roleInfo.attribute;
		
		
		Text name = transform.Find("Text_name").gameObject.GetComponent<Text>();
		
		name.text = attribute.nickname;
		
		isSelectObj = transform.Find("Image_select").gameObject;
		isSelectObj.SetActive(false);
		
		
		// Rows for roles in clubController.lastSpecialTrainingRoleList start selected without
		// changing select_player_count.
		foreach(int roleid in clubController.lastSpecialTrainingRoleList)
		{
			if(attribute.roleid == roleid)
			{
				isSelectObj.SetActive(true);
			}
		}

		levelText.text = CommonManage.getLevelString(attribute.level);
		
		ResManage.setBattlePosImage(attribute.battlePosId,posImage);
		
		talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
		
		// The Text array drives the loop, so rList and battleAttributeImageList need at least as
		// many entries. Each bar tweens to value / attributeMax over 0.5 s, and SetUpdate(true)
		// ignores Time.timeScale; for example 60 with a max of 100 fills 0.6 and the label shows
		// the truncated 60.
		List<float> rList= attribute.getRealBattleAttributeList(0);
		int j = 0;
		foreach(Text text in battleAttributeList)
		{
			battleAttributeImageList[j].DOFillAmount(rList[j]/ClubController.attributeMax,0.5f).SetUpdate(true);
			text.text = ((int)rList[j]).ToString();
			
			j++;
		}
		
		UIController.replaceHeadImage(attribute,transform,transform.Find("player_head"));
		
	}
	
	public void onClick()
	{
		if(isSelectObj.activeSelf == true)
		{
			ui_SpecialTraining.select_player_count--;
			isSelectObj.SetActive(false);
		}else{
			// When 2 rows are already selected, a click on an unselected row only refreshes the
			// screen.
			if(ui_SpecialTraining.select_player_count < 2)
			{
				ui_SpecialTraining.select_player_count++;
				isSelectObj.SetActive(true);
			}
		}
		
		ui_SpecialTraining.showSelectPlayerImmediately();
	}
	
	public bool isSelected()
	{
		return isSelectObj.activeSelf;
	}
	
	public int getRoleid()
	{
		return role.roleInfo.attribute.roleid;
	}
}
