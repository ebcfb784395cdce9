/*
 * Two-step screen for assigning players to webcasts. Start builds the list of shown webcasts,
 * instantiates a card for each and a two-column list for every club player, then shows step one
 * (ui_seq1). Picking a webcast calls showPlayerList, which switches to step two and marks the
 * players already on it. Calling showWebCastList again writes the selections back to each player's
 * webcastId and refreshes the heads on every card.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UI_WebCast : UI_Base
{
	public Image list_bg;

	public GameObject webcastPrefab;

	public GameObject playerPrefab;

	public Transform scroll_view_content_player;

	public GameObject ui_seq1;

	public GameObject ui_seq2;

	private List<night_work_webcast> webcastConfigList;

	private List<list_webcast> webcastList;

	public List<list_player_1> playerList;

	public Image current_select_webcast_image;

	public Text current_select_webcast_text;

	private int current_webcast_id;

	public override void Start()
	{
		base.Start();
		showGrayFloor();
		initData();
		showWebCastList();
	}

	private void initData()
	{
		int fans = ClubController.singleton.Fans;
		bool flag = false;
		webcastConfigList = new List<night_work_webcast>();
		webcastList = new List<list_webcast>();
		playerList = new List<list_player_1>();
		// Adds each unlocked entry until the second locked one. The first locked entry is kept so
		// the next unlock is shown, and the loop stops at the second.
		foreach (night_work_webcast webcast in NightWorkManage.webcastList)
		{
			if (NightWorkManage.isUnlockWebcast(webcast.id))
			{
				webcastConfigList.Add(webcast);
			}
			else if (!flag)
			{
				flag = true;
				webcastConfigList.Add(webcast);
			}
			else
			{
				break;
			}
		}
		initWebCastList();
		initPlayerList();
		RedPointManage.clearRedPoint(redPointType.UnlockWebcast);
	}

	public void initWebCastList()
	{
		int count = webcastConfigList.Count;
		int num = 0;
		// This centers the row on x = 0 with 260 units between cards. For 3 cards: -260, 0, 260.
		int num2 = -130 * (count - 1);
		foreach (night_work_webcast webcastConfig in webcastConfigList)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(webcastPrefab);
			gameObject.transform.SetParent(ui_seq1.transform, false);
			gameObject.transform.localPosition = new Vector3(num2 + num * 260, -23f, 0f);
			list_webcast component = gameObject.GetComponent<list_webcast>();
			component.initWithData(this, webcastConfig.id);
			webcastList.Add(component);
			num++;
		}
		// The background grows by 260 for each card beyond two. For 3 cards the width is 805.
		list_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(545 + (count - 2) * 260, 441f);
		if (GuideManage.isNotDoneGuide(13))
		{
			showGuideFinger(webcastList[0].gameObject);
		}
	}

	public void initPlayerList()
	{
		float height = playerPrefab.GetComponent<RectTransform>().rect.height;
		float num = playerPrefab.GetComponent<RectTransform>().rect.width + 5f;
		int count = clubController.playerList.Count;
		float num2 = 5f;
		float num3 = 5f;
		// Content height covers one row per two players. For 5 players with height 100 it is 3 ×
		// 105 = 315.
		float num4 = Mathf.Ceil((float)count / 2f) * (height + num2);
		Vector2 sizeDelta = scroll_view_content_player.GetComponent<RectTransform>().sizeDelta;
		scroll_view_content_player.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, num4);
		int num5 = 0;
		foreach (RoleAttribute player in clubController.playerList)
		{
			list_player_1 component = UnityEngine.Object.Instantiate(playerPrefab).GetComponent<list_player_1>();
			component.transform.SetParent(scroll_view_content_player.transform, false);
			// Even indices go in the left column and odd ones in the right, with row = index / 2
			// counted down from the top edge. Example: index 4 with height 100 and content 315
			// gives y = 157.5 - 50 - 210 = -102.5.
			if (num5 % 2 == 0)
			{
				component.transform.localPosition = new Vector3(0f - num / 2f, num4 / 2f - height / 2f - Mathf.Floor((float)num5 / 2f) * (height + num2), 0f);
			}
			else
			{
				component.transform.localPosition = new Vector3(num / 2f + num3, num4 / 2f - height / 2f - Mathf.Floor((float)num5 / 2f) * (height + num2), 0f);
			}
			component.initWithData(null, player);
			playerList.Add(component);
			num5++;
		}
	}

	public void showWebCastList()
	{
		ui_seq1.gameObject.SetActive(true);
		ui_seq2.gameObject.SetActive(false);
		// Id 0 means no webcast has been opened yet, so there is nothing to write back. Clearing
		// comes before assigning, so players deselected on this webcast end up with id 0.
		if (current_webcast_id > 0)
		{
			foreach (list_player_1 player in playerList)
			{
				if (player.attribute.webcastId == current_webcast_id)
				{
					player.attribute.webcastId = 0;
				}
			}
			foreach (list_player_1 player2 in playerList)
			{
				if (player2.isSelected())
				{
					player2.attribute.webcastId = current_webcast_id;
				}
			}
		}
		ui_seq1.GetComponent<Animator>().Play("PopUp6");
		foreach (list_webcast webcast in webcastList)
		{
			webcast.updateSelectPlayer();
		}
	}

	public void showPlayerList(int webcast_id)
	{
		current_webcast_id = webcast_id;
		ui_seq1.gameObject.SetActive(false);
		ui_seq2.gameObject.SetActive(true);
		ui_seq2.GetComponent<Animator>().Play("PopUp6");
		foreach (list_player_1 player in playerList)
		{
			player.setUI_Webcast(this, webcast_id);
			player.updateWebcastIcon();
			player.showSelectStatus(player.attribute.webcastId == webcast_id);
		}
		// The icon array is indexed by id - 1, so webcast ids start at 1.
		current_select_webcast_image.sprite = uiController.webcastIconSprites[current_webcast_id - 1];
		current_select_webcast_text.text = CommonManage.getLanguageByID(NightWorkManage.getWebcastConfig(current_webcast_id).nameId);
	}

	/// <summary>
	/// Returns the first list entry assigned to the given webcast, or null if none is.
	/// </summary>
	public list_player_1 getPlayerByWebcastId(int id)
	{
		foreach (list_player_1 player in playerList)
		{
			if (player.attribute.webcastId == id)
			{
				return player;
			}
		}
		return null;
	}
}
