/*
 * Reads special-training definitions from ConfigManage.Data["training"] into
 * specialTraining_config objects and shows one definition as a selectable row. The static helpers
 * either look up one entry by id or collect every unlocked entry, and both hand the parsing to
 * createSpecialTrainingConfig, which also applies a skill modifier to time. A row's initWithData
 * shows the name, up to three reward icons, the scaled work-point cost and its type icon. When
 * canSelected is true, a click records lastSpecialTrainingId and calls the screen's
 * unShowSpecialTrainingList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class specialTraining_config
{
	public int id;
	public string nameId;
	public int consume_type;
	public int consume_count;
	public int consume_player_strength;
	public float consume_time;
	public bool isUnlocked;
	
	public string[] rewardList;

	public Text currentStrengthText;

	public string file_icon;
	
}

public class list_specialTraining : UI_Base
{
	public specialTraining_config attribute;
	
	public Image iconImage;

	public Image consumeTypemage;
	
	public Text nameText;

	public attribute_icon[] rewardIcon;

	public Text consumeGuideCountText;
	UI_SpecialTraining ui_SpecialTraining;

	public bool canSelected = true;

	public static specialTraining_config getSpecialTrainingConfig(int id)
	{
		specialTraining_config config = new specialTraining_config();

		// The scan has no early exit, so when ids repeat the last match wins. With no match, a
		// default config is returned instead of null.
		for(int i=0;i<ConfigManage.Data["training"].Count;i++)
		{
			
			JSONNode oneData = ConfigManage.Data["training"][i];
			
			if(id == oneData["training_id"].AsInt)
			{
				config = createSpecialTrainingConfig(oneData);
			}
		}

		return config;

	}
	public static List<specialTraining_config> getUnlockSpecialTrainingList()
	{
		List<specialTraining_config> list = new List<specialTraining_config>();

		for(int i=0;i<ConfigManage.Data["training"].Count;i++)
		{
			
			JSONNode oneData = ConfigManage.Data["training"][i];
			
			specialTraining_config config = createSpecialTrainingConfig(oneData);

			if(config.isUnlocked)
			{
				list.Add(config);
			}
		}
		
		return list;
	}
	
	public static specialTraining_config createSpecialTrainingConfig(JSONNode node)
	{
		specialTraining_config config = new specialTraining_config();

		config.id = node["training_id"].AsInt;
		config.nameId = (string)node["L_training_name"];
		
		// workpoints_expend is split at '-': the first part is the type and the second is the
		// count; for example 1-30 gives type 1 and count 30.
		string [] guide_cost_array = node["workpoints_expend"].ToString().Split(new char[] {'-'});
		config.consume_type = int.Parse(guide_cost_array[0]);
		config.consume_count = int.Parse(guide_cost_array[1]);
		config.consume_player_strength = node["energy_expend"].AsInt;
		// The skill 25 value is added to the hours before the product is taken; for example 4
		// hours with a value of -1 gives 3 * eachHourTime.
		config.consume_time = (node["time_expend"].AsFloat + SkillManage.getSkillValue(25))*ClubController.eachHourTime;
		
		// Each '_'-separated reward has the form id-amount and is parsed later by
		// showOneAttribute.
		config.rewardList = node["training_effect"].ToString().Split(new char[] {'_'});

		// The test flag makes every training count as unlocked.
		config.isUnlocked = UnlockManage.isUnlockedByString((string)node["training_unlock"]) || ClubController.testAllSpecialTrainingUnlock;
		return config;
	}
	
	public void initWithData(int _id,UI_SpecialTraining _ui)
	{
		specialTraining_config config = list_specialTraining.getSpecialTrainingConfig(_id);

		initWithData(config,_ui);
	}
	
	public void initWithData(specialTraining_config _attribute,UI_SpecialTraining _ui)
	{

		ui_SpecialTraining = _ui;
		attribute = _attribute;
		
		nameText.text = CommonManage.getLanguageByID(attribute.nameId);

		
		// The first reward is always shown, the second and third only when present, and any later
		// ones are ignored; rewardIcon needs three slots.
		showOneAttribute(rewardIcon[0], attribute.rewardList[0]);
		
		if(attribute.rewardList.Length >= 2)
		{
			rewardIcon[1].gameObject.SetActive(true);
			
			showOneAttribute(rewardIcon[1], attribute.rewardList[1]);
		}else{
			rewardIcon[1].gameObject.SetActive(false);
		}
		
		if(attribute.rewardList.Length >= 3)
		{
			rewardIcon[2].gameObject.SetActive(true);
			
			showOneAttribute(rewardIcon[2], attribute.rewardList[2]);
		}else{
			rewardIcon[2].gameObject.SetActive(false);
		}

		// Only the displayed cost is scaled, by 1 plus the value of skill 109, then rounded; for
		// example 30 with 0.2 shows 36, while consume_count keeps 30.
		consumeGuideCountText.text = Mathf.RoundToInt(attribute.consume_count*(1f+SkillManage.getSkillValue(109,ClubController.singleton.getWillWorkStaff().roleInfo.attribute))).ToString();

		// Type 1 uses sprite 0 and type 3 uses sprite 2; any other type leaves the previous sprite
		// in place.
		if(attribute.consume_type == 1)
		{
			consumeTypemage.sprite = uiController.workPointIconSprites[0];
			
		}else if(attribute.consume_type == 3)
		{
			consumeTypemage.sprite = uiController.workPointIconSprites[2];
		}

		// Training id 1 maps to sprite index 0.
		iconImage.sprite = UIController.singleton.specialTrainIconSprites[attribute.id -1] ;
	}
	
	public void showOneAttribute(attribute_icon icon,string str)
	{
		
		string [] sa = str.Split(new char[] {'-'});
		// sa[1] is the amount passed to the effect image and sa[0] is the attribute id.
		ResManage.showAddEffectImage(icon.transform,int.Parse(sa[1]),new Color32(255, 255, 255,255));
		
		
		icon.initWithData(int.Parse(sa[0]));
	}
	
	public void onClick()
	{
		if(canSelected)
		{
			clubController.lastSpecialTrainingId = attribute.id;
			ui_SpecialTraining.unShowSpecialTrainingList(null,null);
		}
		
	}
	
	
	public void checkRedPoint(int id = 0)
	{
		// Only the marker offset differs between the branches; the given id is passed to
		// checkGORedPoint either way.
		if(id>0)
		{
			RedPointManage.checkGORedPoint(transform,redPointType.UnlockSpecialTraining,new Vector3(352f,22f,0f),id,0.8f);
		}else{
			RedPointManage.checkGORedPoint(transform,redPointType.UnlockSpecialTraining,new Vector3(349f,30f,0f),id,0.8f);
		}
	}
	
}
