/*
 * Renders one player row that can be picked either for a business-activity lineup or for a webcast
 * slot, depending on which screen wired it. initWithData fills the labels and must run first,
 * because it finds the Image_select child that onClick, showSelectStatus and isSelected all rely
 * on. setUI_Webcast then binds the webcast screen. A selected row shows the select image with a
 * white nickname, and an unselected row hides it with a blue nickname. In business mode onClick
 * keeps the screen's select_player_count at no more than 3; in webcast mode it clears every other
 * row in the screen's playerList.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class list_player_1 : UI_Base
{
	public Transform player_head;
	
	public Text  nicknameText;
	
	public Image posImage;
	
	public Text levelText;
	
	public Text currentStrengthText;

	public Text strengthText;

	public Text popularityText;
	
	public Image talentImage;
	
	public Image webcastIcon;
	
	public RoleAttribute attribute;
	
	
	/// <summary>
	/// The active state of the "Image_select" child is the row's selection flag, read by isSelected
	/// and onClick.
	/// </summary>
	GameObject isSelectObj;
	UI_BusinessActivities ui_BusinessActivities;
	UI_WebCast ui_Webcast;
	
	int from_webcast_id;
	
	public void initWithData(UI_BusinessActivities _ui_BusinessActivities,RoleAttribute _attribute)
	{
		ui_BusinessActivities = _ui_BusinessActivities;
		attribute = _attribute;
		nicknameText.text = attribute.nickname;
		levelText.text = CommonManage.getLevelString(attribute.level);
		
		ResManage.setBattlePosImage(attribute.battlePosId,posImage);
		
		talentImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
		
		isSelectObj = transform.Find("Image_select").gameObject;
		isSelectObj.SetActive(false);
		
		nicknameText.color = new Color32(0, 108,255,255);
		// Rows whose roleid is in clubController.businessActivitiesRoleList start selected, but
		// only when a business screen was passed; select_player_count is left as it is.
		if(ui_BusinessActivities != null)
		{
			
			foreach(int roleid in clubController.businessActivitiesRoleList)
			{
				if(attribute.roleid == roleid)
				{
					isSelectObj.SetActive(true);
					nicknameText.color = new Color32(255, 255, 255, 255);
				}
			}
			
			
		
		}

		popularityText.text = attribute.popularity.ToString();
		
		UIController.createHeadImage(attribute,player_head);
	}
	
	public void setUI_Webcast(UI_WebCast _ui_WebCast, int webcast_id)
	{
		from_webcast_id = webcast_id;
		ui_Webcast = _ui_WebCast;
		// The row starts highlighted when the player's webcastId already equals the slot being
		// edited.
		if(attribute.webcastId == webcast_id)
		{
			showSelectStatus(true);

		}
	}
	
	public void updateWebcastIcon()
	{
		if(attribute.webcastId > 0)
		{
			webcastIcon.gameObject.SetActive(true);
			
			// webcastId 1 maps to sprite index 0, 2 to index 1 and so on; a webcastId of 0 or less
			// hides the icon.
			webcastIcon.sprite = uiController.webcastIconSprites[attribute.webcastId - 1];
		}else{
			webcastIcon.gameObject.SetActive(false);
		}
	}
	
	
	public void onClick()
	{
		if(ui_BusinessActivities != null)
		{
			if(isSelectObj.activeSelf == true)
			{
				ui_BusinessActivities.select_player_count--;
				isSelectObj.SetActive(false);
				nicknameText.color = new Color32(0, 108,255,255);
			}else{
				// When 3 rows are already selected, a click on an unselected row changes nothing
				// and only refreshes the screen.
				if(ui_BusinessActivities.select_player_count < 3)
				{
					ui_BusinessActivities.select_player_count++;
					isSelectObj.SetActive(true);
					nicknameText.color = new Color32(255, 255, 255, 255);
				}
			}
			
			
			ui_BusinessActivities.showSelectPlayerImmediately();
		}else if(ui_Webcast != null)
		{
			// If a different row held this slot, its player's webcastId is reset to 0 so the slot
			// is released before this row toggles.
			list_player_1 lastCurrentPlayer = ui_Webcast.getPlayerByWebcastId(from_webcast_id);
			if(lastCurrentPlayer != null)
			{
				if(lastCurrentPlayer != this)
				{
					lastCurrentPlayer.attribute.webcastId = 0;
					lastCurrentPlayer.showSelectStatus(false);
				}
			}
			
			
			// This row toggles, then the loop unselects every other row, so at most one row stays
			// selected.
			showSelectStatus(!isSelectObj.activeSelf);
			foreach(list_player_1 lp in ui_Webcast.playerList)
			{
				if(lp != this)
				{
					lp.showSelectStatus(false);
				}
			}		
			
			
		}
	}
	
	public void showSelectStatus(bool flag)
	{
		if(flag)
		{
			isSelectObj.SetActive(true);
			nicknameText.color = new Color32(255, 255, 255, 255);
		}else{
			isSelectObj.SetActive(false);
			nicknameText.color = new Color32(0, 108,255,255);
		}
		
	}
	
	public bool isSelected()
	{
		return isSelectObj.activeSelf;
	}
	
	public int getRoleid()
	{
		return attribute.roleid;
	}
}
