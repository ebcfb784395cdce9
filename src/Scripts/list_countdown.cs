/*
 * One countdown bar for a role's ongoing work. Update adds frame time to the role's work_time
 * unless the club clock is stopped and fills the bar from the role's work-time percentage. When
 * the bar is full it marks itself completed, has UI_CountDown refresh its list, and opens the
 * matching work screen in its completed state; clicking opens the same screen without completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class list_countdown : UI_Base
{
	private RoleAnimation role;
	private RoleAttribute attribute;
	
	public Image percentImage;
	public Image bgImage;
	
	public Text titleText;
	
	private UI_CountDown ui_CountDown;

	private bool completed = false;
	
	private void Update()
	{
		// Once completed, the row stops advancing so the completion steps run once.
		if(completed)
			return;
		
		if(ClubController.timeStop)
		{
			return;
		}

		// Scaled frame time is added to the role's work_time, which getWorkTimePercent then turns
		// into the fill amount.
		attribute.work_time += Time.deltaTime;
		percentImage.fillAmount = role.roleInfo.getWorkTimePercent();
		
		// Unity clamps fillAmount to 0 to 1, so this fires once the percentage reaches full.
		if(percentImage.fillAmount >= 1)
		{
			completed = true;
			ui_CountDown.refreshList();
			showComplete();
		}
	}

	public void initWithData(RoleAnimation _role ,UI_CountDown _ui)
	{
		role = _role;
		ui_CountDown = _ui;
		
		attribute = role.roleInfo.attribute;
		
		bgImage.sprite = ResManage.getWorkTypeSprite(attribute.work_type ,attribute.work_id);

		titleText.text = CommonManage.getWorkTypeString(attribute.work_type);

		// Campaign work replaces the generic title with the name of the campaign whose unlock_id
		// matches work_id; with no match the generic title stays.
		if(attribute.work_type == workType.Campaign)
		{
			for(int i = 0; i < ConfigManage.Data["campaign"].Count ; i++)
			{
				if(ConfigManage.Data["campaign"][i]["unlock_id"].AsInt == attribute.work_id)
				{
					titleText.text = CommonManage.getLanguageByID(ConfigManage.Data["campaign"][i]["L_campaign"]);
					break;
				}
			}
		}
	}
	
	public bool isCompleted()
	{
		return completed;
	}
	
	private void showComplete()
	{
		// Records CDBar as the work screen's origin before any screen is opened.
		UIController.uiDayWorkFrom = UiDayWorkFrom.CDBar;
		
		GameObject g = null;
		
		switch (attribute.work_type)
		{
			case workType.BusinessActivity:
				g = uiController.showNode(UI_NODE.UI_BusinessActivities);
				g.GetComponent<UI_BusinessActivities>().showComplete();
				break;
			case workType.Sponsor:
				g = uiController.showNode(UI_NODE.UI_Sponsor);
				g.GetComponent<UI_Sponsor>().showComplete();
				break;
			// Special training opens without a completion call, and campaign opens no screen.
			case workType.SpecialTraining:
				g = uiController.showNode(UI_NODE.UI_SpecialTraining);
				break;
			case workType.TacticalResearch:
				g = uiController.showNode(UI_NODE.UI_TacticalResearch);
				g.GetComponent<UI_TacticalResearch>().showComplete();
				break;
			case workType.LifeGuidance:
				g = uiController.showNode(UI_NODE.UI_LifeGuidance);
				g.GetComponent<UI_LifeGuidance>().showComplete();
				break;
			case workType.TeamContact:
				g = uiController.showNode(UI_NODE.UI_TeamContact);
				g.GetComponent<UI_TeamContact>().showComplete();
				break;
			case workType.UpgradeTalent:
				g = uiController.showNode(UI_NODE.UI_UpgradeTalent);
				g.GetComponent<UI_UpgradeTalent>().showComplete();
				break;
			case workType.Campaign:
				
				break;
		}
		
		// The menu is hidden after every completion, campaign included.
		uiController.uimenu.menuHide();
	}
	
	public void onClick()
	{
		UIController.uiDayWorkFrom = UiDayWorkFrom.CDBar;

		switch (attribute.work_type)
		{
			case workType.BusinessActivity:
				uiController.showNode(UI_NODE.UI_BusinessActivities);
				break;
			case workType.Sponsor:
				uiController.showNode(UI_NODE.UI_Sponsor);
				break;
			case workType.SpecialTraining:
				uiController.showNode(UI_NODE.UI_SpecialTraining);
				break;
			case workType.TacticalResearch:
				uiController.showNode(UI_NODE.UI_TacticalResearch);
				break;
			case workType.LifeGuidance:
				uiController.showNode(UI_NODE.UI_LifeGuidance);
				break;
			case workType.TeamContact:
				uiController.showNode(UI_NODE.UI_TeamContact);
				break;
			case workType.UpgradeTalent:
				uiController.showNode(UI_NODE.UI_UpgradeTalent);
				break;
			case workType.Campaign:
				break;
		}
	}

	private void stopItemAnimation()
	{
		// Clears track 0 of the punching bag or dartboard animation with a 0.2 s blend, depending
		// on the role's current work.
		if(role.currentWork == workType.PunchingBag)
		{
			ClubController.sandbagsObject.AnimationState.SetEmptyAnimation(0,0.2f);
		}
		else if(role.currentWork == workType.Dartboard)
		{
			ClubController.dartsObject.AnimationState.SetEmptyAnimation(0,0.2f);
		}
		
	}
}
