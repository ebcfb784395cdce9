/*
 * Runs a personnel screen with four pages: owned players, market players, owned staff and hireable
 * staff. A left menu button picks a page from the number in its name, activates that page's panel
 * and rebuilds its list. Each list builder clears its scroll content, sizes it to fit the rows
 * plus a 10 unit gap, and places one instantiated widget per entry. Every widget receives clearUI
 * as a callback, and that callback closes the whole screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LitJson;
using System;

public class UI_PersonnelManagement : UI_Base {

	public Text playerPeopleText;
	public Text playerBuyPeopleText;
	public Text staffPeopleText;
	public Text staffBuyPeopleText;
	public Image selectImage;
	public Button[] leftButtonList;
	public GameObject[] panelList;
	public Button closeButton;
	public GameObject scrollViewMyPlayer;
	public GameObject scrollViewBuyPlayer;
	public GameObject scrollViewMyStaff;
	public GameObject scrollViewBuyStaff;
	public GameObject widgetPlayer;
	public GameObject widgetPlayerBuy;
	public GameObject widgetStaff;
	public GameObject widgetStaffBuy;


	public override void Start () {
		base.Start ();
		showGrayFloor (0);

		// 按钮绑定
		EventTriggerListener.Get (closeButton.gameObject).onClick = onClose;
		foreach (Button button in leftButtonList) {
			EventTriggerListener.Get (button.gameObject).onClick = clickLeftMenu;
		}

		// Only page 0 is built on open. Panel visibility stays as set in the scene until a menu
		// button is clicked.
		showMyPlayerList ();
	}

	public void clickLeftMenu(GameObject go, PointerEventData eventData){
		selectImage.transform.position = go.transform.position;
		// A button name must carry a 1-based page number after its first underscore; for example,
		// "Left_2" gives page 1. A name without one throws in Parse or in the index.
		string[] str = go.name.Split ('_');
		int pageNum = int.Parse (str [1]) - 1;
		// Only the chosen panel stays active, and a page number outside the array hides them all.
		for (int i = 0; i < panelList.Length; i++) {
			if (i == pageNum) {
				panelList [i].SetActive (true);
			} else {
				panelList [i].SetActive (false);
			}
		}
		// The page is rebuilt from current data on every visit.
		refreshList (pageNum);
	}

	public void refreshList(int pageNum){
		// An unknown page number rebuilds nothing.
		switch (pageNum){
		case 0:
			showMyPlayerList ();
			break;
		case 1:
			showPlayerBuyList ();
			break;
		case 2:
			showMyStaffList ();
			break;
		case 3:
			showStaffBuyList ();
			break;
		}
	}

	/// <summary>
	/// pageNum is ignored: any row that calls back closes the whole screen.
	/// </summary>
	public void clearUI(int pageNum){
		DestroyUI ();
	}

	// 左边界面
	public void showMyPlayerList(){
		// Old rows are removed first, so repeated visits do not stack duplicates.
		CommonManage.removeAllChild (scrollViewMyPlayer);
		playerPeopleText.text = clubController.playerList.Count + "/" + clubController.maxPlayerCount;
		Vector2 scroll_size = scrollViewMyStaff.GetComponent<RectTransform>().sizeDelta;
		int j = 0;
		float prefab_height = widgetPlayer.GetComponent<RectTransform>().rect.height;
		float t = 10;
		// Content height is the larger of the view height and (row height + 10) × count, so short
		// lists still fill the view. For example, 5 rows of 100 need 550.
		float scroll_height = Mathf.Max (scroll_size.y, (prefab_height + t) * clubController.playerList.Count);
		scrollViewMyPlayer.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll_size.x, scroll_height);
		// Shifted down by half its height; for example, a height of 550 gives y -275.
		scrollViewMyPlayer.transform.localPosition = new Vector3 (0,-scroll_height/2,0);

		foreach (RoleAnimation roleAnimaion in clubController.roleList) {
			if (roleAnimaion.roleInfo.attribute.type == RoleType.player) {
				GameObject prefab = Instantiate (widgetPlayer);
				prefab.GetComponent<list_player_3> ().initWithData (roleAnimaion, clearUI);
				// Rows stack downward from -h/2 with a 10 unit gap. With h 100, rows sit at -50,
				// -160 and -270.
				prefab.transform.localPosition = new Vector3 (0, -prefab_height/2 - j * (prefab_height + t), 0);
				prefab.transform.SetParent (scrollViewMyPlayer.transform, false);
				j++;
			}
		}
	}

	public void showPlayerBuyList(){
		
		CommonManage.removeAllChild (scrollViewBuyPlayer);
		int j = 0;

		// The list is fetched once and used both for the counter and for the rows.
		List<RoleAttribute> playerList = NegotiateManage.getFullPercentageMarketPlayerList ();
		playerBuyPeopleText.text = playerList.Count.ToString();

		Vector2 scroll_size = scrollViewMyStaff.GetComponent<RectTransform>().sizeDelta;

		float prefab_height = widgetPlayerBuy.GetComponent<RectTransform>().rect.height;
		float t = 10;
		float scroll_height = Mathf.Max (scroll_size.y, (prefab_height + t) * playerList.Count);
		scrollViewBuyPlayer.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll_size.x, scroll_height);
		scrollViewBuyPlayer.transform.localPosition = new Vector3 (0,-scroll_height/2,0);
		foreach (RoleAttribute attribute in playerList) {
				GameObject prefab = Instantiate (widgetPlayerBuy);
				prefab.GetComponent<RectTransform>().anchorMin = new Vector2 (0.5f, 1);
				prefab.GetComponent<RectTransform>().anchorMax = new Vector2 (0.5f, 1);
				prefab.GetComponent<list_player_4> ().initWithData (attribute, clearUI);
				prefab.transform.localPosition = new Vector3 (0, -prefab_height/2 - j * (prefab_height + t), 0);
				prefab.transform.SetParent (scrollViewBuyPlayer.transform, false);
				j++;
		}
	}


	public void showMyStaffList(){
		CommonManage.removeAllChild (scrollViewMyStaff);
		int j = 0;

		// Staff count is shown against the number of desks.
		staffPeopleText.text = clubController.staffList.Count + "/" + clubController.deskList.Count;

		Vector2 scroll_size = scrollViewMyStaff.GetComponent<RectTransform>().sizeDelta;

		float prefab_height = widgetPlayerBuy.GetComponent<RectTransform>().rect.height;
		float t = 10;
		float scroll_height = Mathf.Max (scroll_size.y, (prefab_height + t) * clubController.staffList.Count);
		scrollViewMyStaff.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll_size.x, scroll_height);
		scrollViewMyStaff.transform.localPosition = new Vector3 (0,-scroll_height/2,0);
		foreach (RoleAnimation role in clubController.roleList) {
			if (role.roleInfo.attribute.type == RoleType.staff) {
				GameObject prefab = Instantiate (widgetStaff);
				prefab.GetComponent<list_staff_1> ().initWithData (role, clearUI);
				prefab.transform.localPosition = new Vector3 (0, -prefab_height/2 - j * (prefab_height + t), 0);
				prefab.transform.SetParent (scrollViewMyStaff.transform, false);
				j++;
			}
		}
	}

	public void showStaffBuyList(){
		CommonManage.removeAllChild (scrollViewBuyStaff);

		List<RoleAttribute> staffList = NegotiateManage.getUnlockStaffList ();

		int j = 0;
		staffBuyPeopleText.text = staffList.Count.ToString();


		Vector2 scroll_size = scrollViewBuyStaff.GetComponent<RectTransform>().sizeDelta;


		float prefab_width = widgetStaffBuy.GetComponent<RectTransform>().rect.width;
		float t = 10;
		// This list runs horizontally: width is the larger of the view width and (card width + 10)
		// × count. For example, 4 cards of 200 need 840.
		float scroll_width = Mathf.Max (scroll_size.x, (prefab_width + t) * staffList.Count);
		scrollViewBuyStaff.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll_width, scroll_size.y);
		// The content is shifted right by half its width, the horizontal mirror of the vertical
		// lists.
		scrollViewBuyStaff.transform.localPosition = new Vector3 (scroll_width/2,0,0);
		foreach (RoleAttribute attribute in staffList) {
			GameObject prefab = Instantiate (widgetStaffBuy);
			prefab.GetComponent<RectTransform>().anchorMin = new Vector2 (0, 0.5f);
			prefab.GetComponent<RectTransform>().anchorMax = new Vector2 (0, 0.5f);

			prefab.GetComponent<card_staff> ().initWithData (attribute, clearUI, false);
			// Cards start at x = w/2 and each follows the last by a 10 unit gap. With w 200, they
			// sit at 100, 310 and 520.
			prefab.transform.localPosition = new Vector3 (prefab_width/2 + j * (prefab_width + t), 0, 0);
			prefab.transform.SetParent (scrollViewBuyStaff.transform, false);
			j++;
		}
	}
}
