/*
 * One row of the aims list. initWithData fills parallel underway and complete views from the aim's
 * config node and progress and picks which one shows. Clicking a completed row grants the reward
 * and swaps in a new aim; changeAims also serves the paid refresh, which spends
 * clubController.refreshAimsCount and tells the parent UI_AIMS to recheck refresh availability.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class list_aims : UI_Base
{
	public aims_config attribute;
	
	public Text nameText;
	public Text descText;
	public Text rewardText;
	public Image_res iconImage;

	public Text complete_nameText;
	public Text complete_descText;
	public Text complete_rewardText;
	public Image_res complete_iconImage;
	
	public Image closeImage;
	public GameObject completeObject;
	public GameObject underwayObject;
	public Image percentImage;
	public Text percentText;

	public Animator changeAnimator;
	public Animator changeCompeleteAnimator;
	
	private bool isComplete;

	private UI_AIMS ui_aims;

	private JSONNode node;
	
	public void initWithData(aims_config _attribute ,UI_AIMS _ui)
	{
		ui_aims = _ui;
		attribute = _attribute;
		node = AimsManage.getAimConfig(attribute.id);
		int doneNum = node["target_time"].AsInt;
		
		// Progress ratio for the fill bar, e.g. doneCount 3 of target_time 5 gives 0.6; the float
		// cast avoids integer division to zero.
		float scale = (float)attribute.doneCount / doneNum;
		
		nameText.text = CommonManage.getLanguageByID(node["L_target_name"]);
		
		descText.text = CommonManage.getLanguageByID(node["L_target_des"]).Replace("%d",doneNum.ToString());
		
		rewardText.text = attribute.rewardCount.ToString();
		
		if(attribute.rewardType == 1 && attribute.rewardId == 3) //cost
		{
			rewardText.text = rewardText.text + CommonManage.quantifier;
		}
		
		iconImage.initWithData(attribute.rewardType ,attribute.rewardId);
		
		complete_nameText.text = CommonManage.getLanguageByID(node["L_target_name"]);
		
		complete_descText.text = CommonManage.getLanguageByID(node["L_target_des"]).Replace("%d",doneNum.ToString());
		
		complete_rewardText.text = attribute.rewardCount.ToString();
		
		if(attribute.rewardType == 1 && attribute.rewardId == 3) //cost
		{
			complete_rewardText.text = complete_rewardText.text + CommonManage.quantifier;
		}
		
		complete_iconImage.initWithData(attribute.rewardType ,attribute.rewardId);
		
		// Reaching or passing target_time counts as complete; the fill bar and counter are only
		// updated for unfinished aims.
		if(attribute.doneCount < doneNum)
		{
			isComplete = false;
			percentImage.fillAmount = scale;
			percentText.text = attribute.doneCount + "/" + doneNum;
			completeObject.gameObject.SetActive(false);
			underwayObject.gameObject.SetActive(true);
		}
		else
		{
			isComplete = true;
			completeObject.gameObject.SetActive(true);
			underwayObject.gameObject.SetActive(false);
		}
		
		checkRefreshCount();
	}
	
	public void checkRefreshCount()
	{
		// The close image is shown only while refreshes remain.
		if(clubController.refreshAimsCount <= 0)
		{
			closeImage.gameObject.SetActive(false);
		}
		else
		{
			closeImage.gameObject.SetActive(true);
		}
	}
	
	public void changeAims(bool isReduceCount)
	{
		isComplete = false;
		AudioCenter.playSound("button5");
		
		// addDoneAim runs before the new aim is loaded, so node still holds the replaced aim's
		// config.
		addDoneAim();
		
		float time = 0.65f / 3f;
		if(isReduceCount)
		{
			//进行切换动画
			changeAnimator.Play("List_aims1_out",0,0);
			time = 0.65f / 3f;
		}
		else
		{
			//进行切换动画
			changeAnimator.Play("List_aims2_out",0,0);
			changeCompeleteAnimator.Play("List_aims2_out",0,0);
			time = 1f;
		}
		
		//切换数据
		var _attribute = AimsManage.getNewAims();
		attribute.id = _attribute.id;
		attribute.rewardType = _attribute.rewardType;
		attribute.rewardId = _attribute.rewardId;
		attribute.rewardCount = _attribute.rewardCount;
		attribute.doneCount = 0;

		StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => 
		{
			//刷新内容
			initWithData(attribute ,ui_aims);
			//进入的动画
			changeAnimator.Play("List_aims1_in",0,0);
			},time));
		
		// Only the refresh path spends a refresh count.
		if(isReduceCount)
		{
			clubController.refreshAimsCount --;
		}
		
		ui_aims.checkRefreshCount();
	}

	public void onClick()
	{
		if(isComplete)
		{
			doReward();
			changeAims(false);
		}
		else
		{
			
		}
	}
	
	public void doReward()
	{
		AudioCenter.playSound("perfect1");
		
		// Reward type 1 adds a resource and type 2 equipment; other types grant nothing.
		switch (attribute.rewardType)
		{
			case 1:
				ItemManage.addItem(attribute.rewardId,itemType.res,attribute.rewardCount);
				break;
			case 2:
				ItemManage.addItem(attribute.rewardId,itemType.equipment,attribute.rewardCount);
				break;
		}
		
		uiController.uitop.updateAttributeShow();
		
		// Equipment rewards flag the parent to start the equipment guide while it is still undone.
		if(attribute.rewardType == 2 && GuideManage.isNotDoneGuide(GuideEvent.GetEquipment))
		{
			ui_aims.triggerEquipmentGuide = true;
		}
	}
	
	public void addDoneAim()
	{
		// Only aims with target_type 1 count toward doneAims1Count.
		if(node["target_type"].AsInt == 1)
		{
			clubController.doneAims1Count++;
		}
	}
}
