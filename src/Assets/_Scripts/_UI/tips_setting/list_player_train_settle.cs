/*
 * battleAttributeIdValue pairs an attribute id with a gain amount. list_player_train_settle takes
 * a list of these pairs to fill up to three "+N" gain badges under a player, then animates four
 * battle-attribute bars to the player's current values.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class battleAttributeIdValue{
	
	public int id;
	
	public float value;
	
	public battleAttributeIdValue(int _id,float _value)
	{
		id = _id;
		
		value = _value;
	}
	
}

public class list_player_train_settle : UI_Base
{
	
	public Transform player_head;
	
	public Text nicknameText;
	
	public Image talentImage;
	
	public RoleAnimation role;
	
	public Text[] battleAttributeTextList;
	
	public Image[] battleAttributeImageList;
	
	public Transform[] battleAttributeAddList;
	
	
	public void initWithData(RoleAnimation _role,List<battleAttributeIdValue> attributeList )
	{
		
		role = _role;
		
		RoleAttribute attribute = role.roleInfo.attribute;
		
		
		nicknameText.text = attribute.nickname;
		
		
		talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
		
		UIController.createHeadImage(attribute,player_head);
		
		
		int j = 0;
		
		// Gains fill badge slots in list order, so the list must not be longer than
		// battleAttributeAddList. Values are truncated; for example 2.7 shows "+2".
		foreach(battleAttributeIdValue ba in attributeList)
		{
			Transform tr = battleAttributeAddList[j].transform;
			
			
			tr.Find("Text_add").GetComponent<Text>().text = "+" + ((int)ba.value).ToString();
			
			tr.Find("attribute_icon").GetComponent<attribute_icon>().initWithData(ba.id);
			
			j ++;
		}
		
		// Badges from the list's count up to 3 are hidden; for example one gain leaves slots 1 and
		// 2 hidden.
		for(int i = j; i < 3; i ++ )
		{
			battleAttributeAddList[i].gameObject.SetActive(false);
		}
		
		List<float> rList= attribute.getRealBattleAttributeList(0);
		int k = 0;
		// Each bar is reset to 0 so the tween always grows from empty, then fills over 0.5 s after
		// a 1.1 s delay, ignoring time scale. rList needs at least four entries.
		for(int i = 0;i<4;i++)
		{
			
			battleAttributeImageList[i].fillAmount = 0f;
			
			battleAttributeImageList[i].DOFillAmount(rList[k]/ClubController.attributeMax,0.5f).SetUpdate(true).SetDelay(1.1f);
			battleAttributeTextList[i].text = ((int)rList[k]).ToString();
			k++;
		}
		
		
	}
	
	
	public void onClick()
	{
		
		
	}
}
