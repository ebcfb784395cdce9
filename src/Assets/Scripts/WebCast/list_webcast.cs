/*
 * Card for one webcast in UI_WebCast. initWithData fills in the name, icon, background and red
 * point from the webcast config. A locked webcast hides its player heads and shows the fans needed
 * to unlock it. updateSelectPlayer redraws a head for every club player assigned to this webcast.
 * A click on an unlocked card opens the owner's player list, except at night.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class list_webcast : UI_Base
{
	public Text nameText;

	public Image bgImage;

	public Transform player_head;

	public Transform icon_transform;

	public GameObject lockTipsGO;

	public Text lockText;

	private night_work_webcast attribute;

	private UI_WebCast ui_webcast;

	/// <summary>
	/// Starts true and is cleared only when the config check in initWithData finds the webcast
	/// locked.
	/// </summary>
	private bool isUnlock = true;

	public void initWithData(UI_WebCast _ui_webcast, int id)
	{
		ui_webcast = _ui_webcast;
		attribute = NightWorkManage.getWebcastConfig(id);
		nameText.text = CommonManage.getLanguageByID(attribute.nameId);
		switch (attribute.id)
		{
		// Ids 2 and 4 get their own name colours; other ids keep the prefab colour.
		case 2:
			nameText.color = new Color32(250, 240, 2, byte.MaxValue);
			break;
		case 4:
			nameText.color = new Color32(byte.MaxValue, 0, 126, byte.MaxValue);
			break;
		}
		ResManage.showAddEffectImage(icon_transform, attribute.AddLevel, new Color32(0, 118, byte.MaxValue, byte.MaxValue));
		bgImage.sprite = uiController.webcastSprites[attribute.id - 1];
		if (!NightWorkManage.isUnlockWebcast(attribute.id))
		{
			isUnlock = false;
			player_head.gameObject.SetActive(false);
			lockTipsGO.SetActive(true);
			lockText.text = CommonManage.getLanguageByIDAndReplace("UI_words_156", attribute.unlockFans.ToString());
		}
		RedPointManage.checkGORedPoint(base.transform, redPointType.UnlockWebcast, new Vector3(76f, 168f, 0f), id);
	}

	public void updateSelectPlayer()
	{
		// Old heads are removed first, so repeated calls don't stack duplicates.
		CommonManage.removeAllChild(player_head.gameObject);
		foreach (RoleAttribute player in clubController.playerList)
		{
			if (player.webcastId == attribute.id)
			{
				UIController.createHeadImage(player, player_head);
			}
		}
	}

	public void onClick()
	{
		if (isUnlock)
		{
			// At night a tip is shown and the player list is not opened.
			if (clubController.isNightTime())
			{
				TipsManage.showDisappearTips(36, string.Empty, string.Empty, true);
				return;
			}
			ui_webcast.showPlayerList(attribute.id);
			RedPointManage.setVisileRedPoint(base.transform, false);
		}
	}
}
