/*
 * Fills one player row on the life-guidance screen, listing the player's habits in fixed text
 * slots with a lock icon where a habit is locked. A click stores the player's roleid in
 * clubController.lastCommunicatePlayerId and then asks the screen to show its life-training list.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class list_player_LifeGuidance : UI_Base
{
	public RoleAnimation role;
	UI_LifeGuidance ui_LifeGuidance;
	public Text[] habitsTextList;
	public Text nicknameText;

	public Image posImage;
	
	public Text levelText;
	
	public Text currentStrengthText;
	public Text consumeStrengthText;
	public Image talentImage;
	
	public void initWithData(UI_LifeGuidance _ui, RoleAnimation _role)
	{
		ui_LifeGuidance = _ui;
		role = _role;
		RoleAttribute attribute = role.roleInfo.attribute;

		nicknameText.text = attribute.nickname; 
		levelText.text = CommonManage.getLevelString(attribute.level); 

		talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);

		ResManage.setBattlePosImage(attribute.battlePosId,posImage);

		UIController.replaceHeadImage(attribute,transform,transform.Find("player_head"));

		// Every slot and lock icon is hidden first, so slots this player does not use stay hidden.
		foreach(Text text in habitsTextList)
		{
			text.gameObject.SetActive(false);
			text.transform.Find("Icon").gameObject.SetActive(false);
		}

		int badId = 0;
		int goodId = 0;


		foreach(RoleHabit habit in attribute.habitList)
		{

			// The locked good-habit count depends only on the whole list, yet it is recomputed for
			// each habit and passed to getHabitConfig.
			int count = HabitManage.getGoodHabitLockedCount(attribute.habitList);
			
			habit_config config = HabitManage.getHabitConfig(habit, count);

			Text cur_text = null;

			// Bad habits fill slots 0, 1, 2 upward and good habits fill slots from index 3 upward;
			// for example two bad habits and one good habit use slots 0, 1 and 3.
			if(config.isGood)
			{
				cur_text = habitsTextList[3 + goodId];
				goodId ++;
			}else{
				cur_text = habitsTextList[badId];
				badId ++;
			}

			if(config.isLock)
			{
				cur_text.transform.Find("Icon").gameObject.SetActive(true);
			}

			cur_text.gameObject.SetActive(true);

			cur_text.text = config.getShowName();
		}
		
	}
	
	public void onClick()
	{
		clubController.lastCommunicatePlayerId = role.roleInfo.attribute.roleid;
		ui_LifeGuidance.showLifeTrainingList(null, null);
	}
}
