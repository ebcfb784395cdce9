/*
 * Reads rows from the "campaign" config table and turns the one matching an unlock id and level
 * into a business_activities_config, then shows it on one activity list entry. initWithData picks
 * the id and looks up its level. It builds the config with getActivityConfig, then fills in the
 * name, progress bar, point cost and up to three reward icons. onClick passes the chosen unlock_id
 * on and closes the list through the owning UI_BusinessActivities.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Globalization;

public class business_activities_config{
	public int  id;
	public int level;
	public string nameId;
	public int consume_points;
	public int consume_player_strength;
	public float rewardReputation;
	public float rewardProfessional;
	public float rewardFans;
	public int rewardReputationEffect;
	public int rewardProfessionalEffect;
	public int rewardFansEffect;
	public Sprite rewardReputationSprite;
	public Sprite rewardProfessionalSprite;
	public Sprite rewardFansSpritet;
	public float consume_time;
	public int upExp;
	public int provideExp;
	public int exp;
	public int unlock_id;
	public string need_unlock_string;
	public string levelup_unlock;
	public string levelup_unlock_id;
	public string file_level; //商业活动等级2d图标
	public string file_icon;
}
public class business_activities : UI_Base {

	public business_activities_config attribute;
	public Text nameText;
	public Text consumeManageCountText;
	public Image levelImage;
	public Image iconImage;
	public List<Image> rewardImageList;
	public List<Text> rewardTextList;
	public Image consumeManageCountImage;
	public Image consumePlayerStrengthImage;
	public Image percentImage;
	public Text percentText;
	UI_BusinessActivities ui_BusinessActivities;
	public int consumePoints;
	public bool canSelected = true;
	//根据工作室等级获得的配置
	public static business_activities_config getActivityConfig(int id,int level){
		// Scans the rows and returns on the first one whose unlock_id and campaign_level both
		// match. With no match, the returned config is empty: numbers 0 and strings null.
		business_activities_config c = new business_activities_config ();
		unlockConfig unlockConf = UnlockManage.getUnlock (id);
		for (int i = 0; i < ConfigManage.Data ["campaign"].Count; i++) {
			LitJson.JSONNode json = ConfigManage.Data ["campaign"] [i];
			if (json ["unlock_id"].AsInt != id || json ["campaign_level"].AsInt != level) {
				continue;
			}
			string[] array;
			c.id = id;
			c.level = json ["campaign_level"].AsInt;
			c.nameId = (string) json ["L_campaign"];
			// Only the part after the first '-' is read, so "3-10" gives consume_points 10.
			array = json ["workpoints_expend"].ToString ().Split('-');
			c.consume_points = int.Parse (array [1]);
			c.consume_player_strength = json ["energy_expend"].AsInt;
			c.exp = unlockConf.exp;
			c.upExp = json ["campaign_levelup_exp"].AsInt;
			c.provideExp = json ["campaign_exp_get"].AsInt;
			c.unlock_id = json ["unlock_id"].AsInt;
			c.need_unlock_string = (string) json ["campaign_unlock"];
			c.levelup_unlock = json ["levelup_unlock"].ToString ();
			c.levelup_unlock_id = json ["L_campaign_unlock"].ToString ();
			// Effects are '_'-separated entries of type-effect-amount. For example,
			// "1-5-0.2_3-2-1.5" sets reputation (effect 5, amount 0.2) and fans (effect 2, amount
			// 1.5), and leaves professional at 0. Types other than 1 to 3 are ignored, and amounts
			// parse with the invariant culture so '.' is the decimal point.
			array = json ["campaign_effect_coefficient"].ToString ().Split('_');
			foreach (string a in array) {
				string[]  array1 = a.Split ('-');
				if(array1[0] == "1"){
					c.rewardReputation = float.Parse(array1[2], CultureInfo.InvariantCulture);
					c.rewardReputationEffect = int.Parse(array1[1]);
					c.rewardReputationSprite = ResManage.getRewardSprite(int.Parse(array1[0]));
				}else if(array1[0] == "2"){
					c.rewardProfessional = float.Parse(array1[2], CultureInfo.InvariantCulture);
					c.rewardProfessionalEffect = int.Parse(array1[1]);
					c.rewardProfessionalSprite = ResManage.getRewardSprite(int.Parse(array1[0]));					
				}else if(array1[0] == "3"){
					c.rewardFans = float.Parse(array1[2], CultureInfo.InvariantCulture);
					c.rewardFansEffect = int.Parse(array1[1]);
					c.rewardFansSpritet = ResManage.getRewardSprite(int.Parse(array1[0]));	
				}
			}
			// time_expend counts hours, scaled into game time by ClubController.eachHourTime.
			c.consume_time = json ["time_expend"].AsInt * ClubController.eachHourTime;
			return c;
		}
		return c;
	}
	//初始化数据
	public void initWithData(int id,UI_BusinessActivities _ui_BusinessActivities){
		ui_BusinessActivities = _ui_BusinessActivities;
		// An id of 0 takes the first unlocked business activity, or 7 when none are unlocked.
		if (id == 0) {
			List<unlockConfig> list = UnlockManage.getUnlcokBusinessList ();
			if (list.Count > 0) {
				id = list [0].id;
			} else {
				id = 7;
			}
		}
		int level = UnlockManage.getUnlockLevel (id);
		attribute = getActivityConfig (id,level);
		nameText.text = CommonManage.getLanguageByID (attribute.nameId, string.Empty);
		// Below the max level the bar shows exp/upExp: exp 30 of 120 gives fill 0.25 and "25%",
		// and FloorToInt keeps 119 of 120 at "99%". At the max level the bar is shown full.
		if (attribute.level < UnlockManage.maxBusinessLevel) {
			percentImage.fillAmount = attribute.exp * 1.0f / attribute.upExp;
			percentText.text = Mathf.FloorToInt (attribute.exp * 100.0f / attribute.upExp).ToString () + "%";
		} else {
			percentImage.fillAmount = 1;
			percentText.text = "100%";
		}
		RoleAttribute role = ClubController.singleton.getWillWorkStaff ().roleInfo.attribute;
		// The point cost is scaled by skill 105 of the staff about to work: 10 points with a skill
		// value of 0.2 gives RoundToInt(12) = 12.
		consumePoints = Mathf.RoundToInt (attribute.consume_points * (1 + SkillManage.getSkillValue (105, role)));
		consumeManageCountText.text = consumePoints.ToString ();
		// Rewards with a positive amount fill slots from the left, in the order reputation,
		// professional, fans. index counts the filled slots, and slots from index up to 2 are
		// hidden.
		int index = 0;
		if (attribute.rewardReputation > 0) {
			rewardImageList [index].sprite = attribute.rewardReputationSprite;			
			ResManage.showAddEffectImage (rewardImageList [index].transform, attribute.rewardReputationEffect, new Color32 (255, 255, 255, 255));
			index++;
		}
		if (attribute.rewardProfessional > 0) {
			rewardImageList [index].sprite = attribute.rewardProfessionalSprite;			
			ResManage.showAddEffectImage (rewardImageList [index].transform, attribute.rewardProfessionalEffect, new Color32 (255, 255, 255, 255));
			index++;
		}
		if (attribute.rewardFans > 0) {
			rewardImageList [index].sprite = attribute.rewardFansSpritet;			
			ResManage.showAddEffectImage (rewardImageList [index].transform, attribute.rewardFansEffect, new Color32 (255, 255, 255, 255));
			index++;
		}
		for (int i = index; i < 3; i++) {
			rewardImageList [i].gameObject.SetActive (false);
			rewardTextList [i].gameObject.SetActive (false);
		}
		// Level sprites are zero-based, so level 1 uses activityLevelSprites[0].
		levelImage.sprite = UIController.singleton.activityLevelSprites [attribute.level - 1];
	}
	public void onClick(){
		// When canSelected is false, the list stays open and nothing is chosen.
		if (!canSelected) {
			return;
		}
		clubController.businessActivityId = attribute.unlock_id;
		ui_BusinessActivities.unShowActivityList (null,null);
	}
	public void checkRedPoint(int id = 0){
		// A positive id uses offset (352, 22); otherwise the offset is (349, 30).
		if (id > 0) {
			RedPointManage.checkGORedPoint (transform ,redPointType.UnlockBusinessActivities, new Vector3(352, 22, 0),id,0.8f);
		} else {
			Transform t = RedPointManage.checkGORedPoint (transform ,redPointType.UnlockBusinessActivities, new Vector3(349, 30, 0),id,0.8f);
		}
	}
}
