/*
 * Shows one candidate master player on the talent-upgrade screen, judged against the player
 * already chosen there. The screen's currentSelectPlayerAttribute must be set before initWithData,
 * because the percentage and the eligibility check both read it. The row shows the upgrade
 * percentage between the two players, the costs from getMasterConsume and the icon of the first
 * tactic with hover tips. canUpgrade decides whether onClick hands this row to the screen's
 * showSelectMaster.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;


public class list_player_UpgradeTalent : UI_Base
{

	public RoleAttribute attribute;
	UI_UpgradeTalent ui_UpgradeTalent;
	public Text nameText;
	public Text worthText;
	public Image posImage;
	public Text levelText;
	public Image talentLevelImage;

	public Text degreeText;

	public player_head player_head;
	public Image talentImage;
	public Button button;
	public GameObject selectBG;
	
	public GameObject canUpGo;
	public GameObject canNotUpGo;
	
	public Text canNotUpText;
	
	public Text zhidaoPointText;
	public Text guanliPointText;
	public Text moneyText;
	
	
	public Text upgradeTipsText;

	/// <summary>
	/// These costs are copied from getMasterConsume during initWithData and stay readable on the
	/// row after it is handed to the screen.
	/// </summary>
	public int zhidaoPoints;
	public int guanliPoints;
	public int consumeMoney;

	public bool canUpgrade;
	
	public void initWithData(UI_UpgradeTalent _ui,RoleAttribute _attribute)
	{
		ui_UpgradeTalent = _ui;
		attribute = _attribute;
		
		nameText.text = attribute.nickname;
		
		if(levelText)
		{
			levelText.text = CommonManage.getLevelString(attribute.level);
		}

		if(posImage)
		{
			ResManage.setBattlePosImage(attribute.battlePosId,posImage);
		}

		talentLevelImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
		
		degreeText.text = UpgradeTalentManage.getUpgradeTalentPercent(ui_UpgradeTalent.currentSelectPlayerAttribute.roleid,attribute.roleid) +"%";

		MasterConsumeConfig config = attribute.getMasterConsume();
		zhidaoPoints = config.wp2;
		guanliPoints = config.wp3;
		consumeMoney = config.money;

		zhidaoPointText.text = zhidaoPoints.ToString();
		guanliPointText.text = guanliPoints.ToString();
		moneyText.text = consumeMoney.ToString() + CommonManage.quantifier;

		// tacticsList needs at least one entry. The icon object's name is set to that tactic id,
		// and the hover handlers are attached to the same object.
		talentImage.sprite = ResManage.getTacticImage(TacticManage.getTacticNode(attribute.tacticsList[0])["tactic_icon"].AsInt);
		talentImage.name = attribute.tacticsList[0].ToString();

		EventTriggerListener.Get(talentImage.gameObject).onEnter = ui_UpgradeTalent.showListTalentTacticsTips;
		EventTriggerListener.Get(talentImage.gameObject).onExit = ui_UpgradeTalent.unShowListTalentTacticsTips;


		UIController.replaceHeadImage(attribute,player_head.transform.parent,player_head.transform);
		
		
		if(button)
		{
			EventTriggerListener.Get(button.gameObject).onClick = showRoleInfo;

		}
		
		// The selected player's talent level indexes upgradeTalentConfig and gives the list of
		// talent levels that may serve as master. This row is upgradable only when its own level
		// is in that list.
		List<int> rList = CommonManage.upgradeTalentConfig[ui_UpgradeTalent.currentSelectPlayerAttribute.talentLevel];
		
		if(rList.Contains(attribute.talentLevel))
		{
			canUpgrade = true;

			canUpGo.SetActive(true);
			canNotUpGo.SetActive(false);
		}
		else{
			
			// The last entry is treated as the top level, and the message depends on which side
			// this row falls; for example, with the list {2,3}, level 5 gets UI_words_569 and
			// level 1 gets UI_words_568.
			int maxTalent = rList[rList.Count-1];
			if(attribute.talentLevel > maxTalent)
			{
				canUpgrade = false;
				canNotUpText.text = CommonManage.getLanguageByID("UI_words_569");
			}else{
				canUpgrade = false;
				canNotUpText.text = CommonManage.getLanguageByID("UI_words_568");
			}

			canUpGo.SetActive(false);
			canNotUpGo.SetActive(true);
		}
		

		
	}
	
	public void onClick()
	{
		// Clicks on rows that are not upgradable are ignored.
		if(canUpgrade)
		{
			ui_UpgradeTalent.showSelectMaster(this);
		}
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
