/*
 * Shows one sponsor row: logo or name, salary cap, current percent, work-point cost and up to two
 * per-match rewards, all read from the sponsor's config node. A click records lastSponsorId and
 * calls the screen's unShowSponsorList, unless canClick is false or the percent has reached 100.
 * showAddPercent animates the completion bar from an old percent to a new one and switches to the
 * complete view when it reaches 100.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class list_sponsor : UI_Base
{
	public sponsor_config attribute;
	
	public Text nameText;

	public Text salaryCapText;         // 薪资总额上限

	public Text currentPercentText;
	public Text consumeManageCountText;

	public int consume_points;
	public Image iconImage;	

	public Transform newTransform;
	

	public GameObject infoObject;
	public GameObject barObject;
	public GameObject completeObject;
	public Image completePercentBarImage;
	public Text completePercentText;
	public Image[] rewardImageList;
	public Text[] rewardTextList;



	UI_Sponsor ui_Sponsor;

	JSONNode node;

	public bool canClick = true;

	public void initWithData(sponsor_config _attribute,UI_Sponsor _ui_Sponsor)
	{

		ui_Sponsor = _ui_Sponsor;
		attribute = _attribute;

		node = SponsorManage.getSponsorNode(attribute.id);


		// Only the count after '-' in workpoints_expend is used. It is scaled further down by 1
		// plus the value of skill 29 and rounded; for example 40 with 0.25 gives 50.
		consume_points = int.Parse(node["workpoints_expend"].ToString().Split(new char[] {'-'})[1]);
		int money = node["unlock_sponsorship_fee"].AsInt;
		string abilityStr = (string)node["unlock_sponsor_ability"];

		nameText.text = CommonManage.getLanguageByID((string)node["L_sponsor"]);
		salaryCapText.text = ((string)node["unlock_salary_cap"])+CommonManage.quantifier;
		currentPercentText.text = attribute.percent +"%";
		
		consume_points = Mathf.RoundToInt(consume_points*(1f+SkillManage.getSkillValue(29,clubController.getWillWorkStaff().roleInfo.attribute)));
		consumeManageCountText.text = consume_points.ToString();



		// realID counts the reward slots filled so far. A positive money reward takes slot 0, and
		// each entry of the ability string takes the next slot.
		int realID = 0;
		if(money>0)
		{
			realID++;
			rewardTextList[0].text = "+" + money+CommonManage.quantifier+" "+CommonManage.getLanguage("每场比赛");
		}

		// "0" means no ability reward. Otherwise splitString gives points-type to amount pairs,
		// and each pair gets that type's icon.
		if(abilityStr!="0")
		{
			Dictionary<int,int> configDic = CommonManage.splitString(abilityStr);

			foreach(KeyValuePair<int,int> obj in configDic)
			{
				rewardImageList[realID].sprite = CommonManage.getIconSpriteByPointsType(obj.Key);
				rewardTextList[realID].text = "+" + obj.Value+" "+CommonManage.getLanguage("每场比赛");
				realID++;
			}
		}

		// Only the first unused slot is hidden; for example with one reward, slot 1 is hidden.
		if(realID < 2)
		{
			rewardImageList[realID].gameObject.SetActive(false);
			rewardTextList[realID].gameObject.SetActive(false);
		}


		// A fully completed sponsor hides its info, percent and cost.
		if(attribute.percent == 100)
		{
			infoObject.SetActive(false);
			currentPercentText.gameObject.SetActive(false);
			consumeManageCountText.gameObject.SetActive(false);
		}

		RedPointManage.checkGORedPoint(transform,redPointType.UnlockSponsor,new Vector3(0f,180f,0f),attribute.id,1f);

		// An inserted sponsor shown in Chinese uses the picture name with a "1" suffix and hides
		// the text name; every other case uses the plain picture name.
		if(SponsorManage.isInsertSponsor(attribute.id))
		{
			if(ConfigManage.isChineseLanguage())
			{
				nameText.gameObject.SetActive(false);
				iconImage.sprite = Resources.Load<Sprite>("UI/sponsor/"+(string)node["sponsor_pic"]+"1");
			}else{
				iconImage.sprite = Resources.Load<Sprite>("UI/sponsor/"+(string)node["sponsor_pic"]);
			}
		}else{
			iconImage.sprite = Resources.Load<Sprite>("UI/sponsor/"+(string)node["sponsor_pic"]);
		}
		
		

	}
	
	public void showAddPercent(int oldDegree,int newDegree)
	{
		infoObject.SetActive(false);
		barObject.SetActive(true);
		
		completePercentText.text = oldDegree+"%";
		// Percents become fractions and the target is clamped to 1; for example 80 to 120 animates
		// from 0.8 to 1.0. The tween drives the local expPercent1 captured by the lambdas and
		// starts after 0.5 s.
		float expPercent1 = oldDegree/100f;
		float expPercent2 = newDegree/100f;

		if(expPercent2 > 1)
		{
			expPercent2 = 1f;
		}

		completePercentBarImage.fillAmount = expPercent1;
		DOTween.To(() => expPercent1, x => expPercent1 = x, expPercent2, 1f).SetUpdate(true).OnUpdate(()=>{
			setPencent(expPercent1);
		}).SetDelay(0.5f);
		
	}
	
	void setPencent(float percent)
	{
		completePercentBarImage.fillAmount = percent;
		completePercentText.text = (Mathf.RoundToInt(percent*100f) ).ToString()+"%";
		// This runs only when the value equals 1 exactly, which needs newDegree of at least 100.
		if(percent == 1f)
		{
			AudioCenter.playSound("perfect");
			barObject.SetActive(false);
			completeObject.SetActive(true);
		}
		
	}
	
	
	
	public void onClick()
	{
		if(!canClick )return;


		if(attribute.percent >= 100)return;


		clubController.lastSponsorId = attribute.id;
		ui_Sponsor.unShowSponsorList(gameObject, null);
		
	}
	
	
}
