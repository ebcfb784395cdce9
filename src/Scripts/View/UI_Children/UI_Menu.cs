/*
 * Drives the main-screen menu: two slide-up panels of feature buttons opened by button1 and
 * button2, a work button, a map button and a row of status icons. Start fits the layout to the
 * screen, parks both panels low and shows or hides buttons by guide progress. clickMenu toggles
 * the panels with DOTween moves and tracks the open one in shownPanel (0 none, 1 or 2); the first
 * time a button's unlock condition holds, that button is revealed. Each panel tween ends in
 * animationComplete, which deactivates a menu whose panel has reached its closed height. Feature
 * handlers open a UI node through uiController and then collapse the panels with shrinkUp.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Menu : UI_Base {
	public UnityEngine.UI.Button dayWorkButton;


	public GameObject menu1;
	public GameObject menu2;
	public GameObject panel1;
	public GameObject panel2;
	public GameObject button1;
	public GameObject button2;
	
	public GameObject buttonWork;
	public GameObject buttonMap;

	public GameObject menu_button_competition;
	public GameObject menu_button_room;
	public GameObject menu_button_role;
	public GameObject menu_button_webcast;
	public GameObject menu_button_heropool;
	public GameObject menu_button_shop;
	public GameObject menu_button_aims;
	public GameObject menu_button_hero;
	public GameObject menu_button_setting;
	public GameObject menu_button_item;
	public GameObject menu_button_teach;
	public Transform teamLogoTransform;


	/// <summary>
	/// Background behind menu2; updateMenu2Pos moves it up 90 units for each stacked button.
	/// setMenuBG plays the same role for menu1 and is moved in clickMenu.
	/// </summary>
	public UnityEngine.UI.Image manageMenuBG;
	public UnityEngine.UI.Image setMenuBG;

	//----动态图标-----
	public icon_letter iconLetter;
	public icon_report iconReport;
	public icon_leagueMatch iconLeagueMatch;
	public icon_RandomEvent iconRandomEvent;
	public icon_RandomShop iconRandomShop;
	//-----------



	int shownPanel;

	/// <summary>
	/// Number of entries shown in menu1. It starts at 4 and rises by one when the shop or aims
	/// button unlocks; setMenuBG's height is derived from it.
	/// </summary>
	int menu1_opent_count = 4;
	int menu2_opent_count = 1;

	/// <summary>
	/// Set once a button has been revealed, so its unlock check and count increment run at most
	/// once for this menu instance.
	/// </summary>
	bool defaultOpenShop;
	bool defaultOpenAims;

	bool defaultOpenRoom;
	bool defaultOpenCompetition;
	bool defaultOpenWebcast;
	bool defaultOpenHeroPool;
	/// <summary>
	/// Resting heights of root and rootLeft, captured in Start; setVisile uses them as the shown
	/// position and 300 below them as the hidden one.
	/// </summary>
	float rootLocalY;
	float rootLeftLocalY;

	/// <summary>
	/// Closed and open heights of panel2. animationComplete treats panel2 as closed when its y is
	/// within 1 unit of panel2CloseY.
	/// </summary>
	float panel2CloseY = -784;
	float panel2OpenY = -282;

	/// <summary>
	/// When CommonManage.isScreenLonger is true, the menu takes the adaptive width at design
	/// height, sits at the origin and the CanvasScaler matches height (1). Otherwise it keeps the
	/// design size, is shifted down by the screen height offset and the scaler matches width (0).
	/// </summary>
	public void updateAdaptation()
	{
		if(CommonManage.isScreenLonger())
		{
			this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(CommonManage.getScreenAdaptiveLength(), CommonManage.UIDesignSize.y);
			this.transform.localPosition = new Vector3(0, 0, 0);
			uiController.canvas.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 1;
		}
		else
		{
			this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(CommonManage.UIDesignSize.x, CommonManage.UIDesignSize.y);
			this.transform.localPosition = new Vector3(0, -CommonManage.getScreenHeightOffset(), 0);
			uiController.canvas.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 0;
		}
	}

	public override void Start () {
		base.Start ();
		updateAdaptation ();
		// Captured once; setVisile reads these values, so it must not run before Start.
		rootLocalY = this.transform.Find ("root").localPosition.y;
		rootLeftLocalY = this.transform.Find ("rootLeft").localPosition.y;
		// Both panels start at y -600, below panel1's closed threshold of -529 in
		// animationComplete.
		panel1.transform.localPosition = new Vector3 (panel1.transform.localPosition.x, -600, panel1.transform.localPosition.z);
		panel2.transform.localPosition = new Vector3 (panel2.transform.localPosition.x, -600, panel2.transform.localPosition.z);

		if (TipsManage.isHaveUnlockLetter ()) {
			iconLetter.receiveNewLetter ();
		}

		if (ReportManage.isHaveReport ()) {
			iconReport.receiveNewReport ();
		}

		iconLeagueMatch.updateNewLeagueMatch();

		// checkGuide reactivates button2 in the PlayerStart case and buttonWork in the GetCoach
		// case.
		if (GuideManage.isNotDoneGuide (2)) {
			button2.gameObject.SetActive(false);
		}
		if (GuideManage.isNotDoneGuide (3)) {
			buttonWork.gameObject.SetActive(false);
		}

		if (GuideManage.isDoneGuide (10)) {
			buttonMap.gameObject.SetActive(true);
		} else {
			buttonMap.gameObject.SetActive(false);
		}


		// Must follow the buttonMap visibility choice because updateButtonPos reads
		// buttonMap.activeSelf.
		updateButtonPos ();

		initButtonMoveShowText ();
	}


	/// <summary>
	/// Hooks pointer enter and exit on each feature button, so hovering shows the button's "name"
	/// child and leaving hides it again.
	/// </summary>
	void initButtonMoveShowText()
	{
		EventTriggerListener.Get(menu_button_competition.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_competition.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_room.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_room.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_role.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_role.gameObject).onExit =unShowButtonText;


		EventTriggerListener.Get(menu_button_teach.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_teach.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_webcast.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_webcast.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_heropool.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_heropool.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_shop.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_shop.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_aims.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_aims.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_hero.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_hero.gameObject).onExit =unShowButtonText;
		EventTriggerListener.Get(menu_button_setting.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_setting.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_item.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_item.gameObject).onExit =unShowButtonText;

		EventTriggerListener.Get(menu_button_teach.gameObject).onEnter =showButtonText;
		EventTriggerListener.Get(menu_button_teach.gameObject).onExit =unShowButtonText;
	}

	/// <summary>
	/// Every hooked button needs a child named "name". Without one, Find returns null and SetActive
	/// throws.
	/// </summary>
	public void showButtonText(GameObject go,UnityEngine.EventSystems.PointerEventData eventData)
	{
		AudioCenter.playSound ("tap2");
		go.transform.Find ("name").gameObject.SetActive (true);
	}
	public void unShowButtonText(GameObject go,UnityEngine.EventSystems.PointerEventData eventData)
	{
		go.transform.Find ("name").gameObject.SetActive (false);
	}

	/// <summary>
	/// Places buttonWork on the root/p4 anchor when the map button is visible, otherwise on
	/// root/p3. Call it again whenever buttonMap is toggled.
	/// </summary>
	void updateButtonPos()
	{
		if (buttonMap.gameObject.activeSelf) {
			buttonWork.transform.localPosition = this.transform.Find ("root/p4").localPosition;
		} else {
			buttonWork.transform.localPosition = this.transform.Find ("root/p3").localPosition;
		}
	}


	/// <summary>
	/// The feature handlers share one pattern: open the node, then collapse any open panel.
	/// </summary>
	public void clickMatch()
	{
		uiController.showNode (UI_NODE.UI_CompetitionMap);
		shrinkUp();
	}

	public void clickBase()
	{
		uiController.showNode (UI_NODE.UI_BaseConstruction);
		shrinkUp();
	}
	
	public void clickWebcast()
	{
		
		uiController.showNode (UI_NODE.UI_WebCast);
		shrinkUp();
	}

	/// <summary>
	/// Unlike the other handlers, this one leaves the panels as they are.
	/// </summary>
	public void clickDayWork()
	{
		uiController.showNode (UI_NODE.UI_Day);
	}
	
	public void clickManagerSkill()
	{
		uiController.showNode (UI_NODE.UI_ManagerSkill);
		shrinkUp();
	}
	
	public void clickTeamInformation()
	{
		uiController.showNode (UI_NODE.UI_TeamInformation);
		shrinkUp();
	}
	
	public void clickExpressDelivery()
	{
		uiController.showNode (UI_NODE.UI_ShopEquipment);
		shrinkUp();
	}
	
	public void clickWarehouse()
	{
		uiController.showNode (UI_NODE.UI_Warehouse);
		shrinkUp();
	}

	public void clickRoleManage()
	{
		
		uiController.showNode (UI_NODE.UI_TeamInformation);
		shrinkUp();
	}
	
	public void clickTutorial()
	{
		
		uiController.showNode (UI_NODE.UI_Tutorial);
		shrinkUp();
	}

	public void clickAims()
	{
		uiController.showNode (UI_NODE.UI_AIMS);
		shrinkUp();
	}

	public void clickSetup()
	{
		uiController.showNode (UI_NODE.UI_SetUpPC);
		shrinkUp();
	}

	public void clickHero()
	{
		uiController.showNode (UI_NODE.UI_Hero);
		shrinkUp();
	}

	public void clickHeroPool()
	{
		uiController.showNode (UI_NODE.UI_HeroPool);
		shrinkUp();
	}

	/// <summary>
	/// Toggles a panel. Tapping the shown panel's button slides it closed, shows its red point and
	/// sets shownPanel to 0. Any other number opens that panel and closes the other one if it was
	/// open. A num other than 1 is handled as 2.
	/// </summary>
	public void clickMenu(int num)
	{
		if(shownPanel == num)
		{
			if(num == 1)
			{
				// Stops any running tween on this panel first, so a fast second tap restarts the
				// move instead of stacking a competing tween. SetUpdate(true) lets the move run
				// while Time.timeScale is 0.
				panel1.transform.DOKill();
				panel1.transform.DOLocalMoveY(-670,0.5f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);
				RedPointManage.setVisileRedPoint(button1.transform,true);

				audioPlaySound(AudioSoundType.button4);
			}
			else
			{
				panel2.transform.DOKill();
				panel2.transform.DOLocalMoveY(panel2CloseY,0.5f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);
				RedPointManage.setVisileRedPoint(button2.transform,true);
				audioPlaySound(AudioSoundType.button4);
			}

			shownPanel = 0;
		}
		else
		{
			if(num == 1)
			{
				menu1.gameObject.SetActive(true);
				panel1.transform.DOKill();
				panel1.transform.DOLocalMoveY(-74,0.5f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);

				RedPointManage.setVisileRedPoint(button1.transform,false);

				audioPlaySound(AudioSoundType.button3);

				// setMenuBG y is -470 + 90 * menu1_opent_count. With 4 entries it is -110; one
				// unlock gives -20, both give 70.
				float offsetY = -470;
				if(shownPanel == 2)
				{
					panel2.transform.DOLocalMoveY(panel2CloseY,0.5f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);
					audioPlaySound(AudioSoundType.button4);

				}

				// The shop needs the peripheral shop to be open plus either 2 or more league-match
				// results from getLeagueMatchTimes(1,0) or guide 27 completed.
				if(defaultOpenShop == false && ClubController.isOpenPeripheralShop == true)
				{
					if(CompetitionManage.getLeagueMatchTimes(1,0) >= 2 ||  GuideManage.isDoneGuide(27) )
					{
						menu1_opent_count++;
						defaultOpenShop = true;
						menu_button_shop.SetActive(true);
						setMenuBG.transform.localPosition = new Vector3(0,offsetY + 90*menu1_opent_count,0);
					}
				}

				if(defaultOpenAims == false)
				{

					//董事部函件以及引导来判断
					if(TipsManage.isReadLetter(unlockType.DirectorateEmail,1) || GuideManage.isDoneGuide(GuideEvent.UnlockAimsSystem))
					{
						menu1_opent_count++;
						defaultOpenAims = true;
						menu_button_aims.SetActive(true);
						setMenuBG.transform.localPosition = new Vector3(0,offsetY + 90*menu1_opent_count,0);
					}
				}

				// The guide finger points at the shop while guide 27 is pending, even if the
				// shop's unlock condition is not yet met.
				if(GuideManage.isNotDoneGuide(27) && ClubController.isOpenPeripheralShop)
				{
					showGuideFinger(menu_button_shop,0.5f,true);
				}

				if(GuideManage.isNotDoneGuide(GuideEvent.UnlockAimsSystem))
				{
					showGuideFinger(menu_button_aims,0.5f,true);
				}

			}
			else
			{
				menu2.gameObject.SetActive(true);
				panel2.transform.DOKill();
				// Opens panel2 from panel2CloseY to panel2OpenY, a 502-unit rise.
				panel2.transform.DOLocalMoveY(panel2OpenY,0.5f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);

				RedPointManage.setVisileRedPoint(button2.transform,false);

				audioPlaySound(AudioSoundType.button3);

				if(shownPanel == 1)
				{
					panel1.transform.DOLocalMoveY(-670,0.5f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);
					audioPlaySound(AudioSoundType.button4);
				}

				// Menu2 unlocks: room after a signed sponsor or guide 7, competition when the
				// manager-skill guide is done or unlocked, webcast after an unlocked webcast or
				// guide 13, hero pool at room 1 level 2 or guide 49.
				if(defaultOpenRoom == false)
				{
					if(SponsorManage.getSignSponsorCount() > 0 ||  GuideManage.isDoneGuide(7))
					{
						defaultOpenRoom = true;
						menu_button_room.gameObject.SetActive(true);
					}
				}

				if(defaultOpenCompetition == false)
				{
					if(GuideManage.isDoneGuide(GuideEvent.UnlockManagerSkill) || GuideManage.isUnlockGuide(GuideEvent.UnlockManagerSkill))
					{
						defaultOpenCompetition = true;
						menu_button_competition.SetActive(true);
					}
				}

				if(defaultOpenWebcast == false)
				{
					if(NightWorkManage.getUnlockWebcastList().Count > 0 || GuideManage.isDoneGuide(13))
					{
						defaultOpenWebcast = true;
						menu_button_webcast.SetActive(true);
					}
				}

				if(defaultOpenHeroPool == false)
				{
					if(RoomManage.getRoomLevel(1) >= 2 || GuideManage.isDoneGuide(49))
					{
						defaultOpenHeroPool = true;
						menu_button_heropool.SetActive(true);
					}
				}

				// Runs after the unlock checks so that buttons revealed just now get stacked.
				updateMenu2Pos();

				// Only one finger is shown, in priority order: role while any of those guides is
				// pending, then room, competition, webcast and hero pool.
				if(GuideManage.isNotDoneGuide(2) || GuideManage.isNotDoneGuide(4) || GuideManage.isNotDoneGuide(6) || GuideManage.isNotDoneGuide(11) || GuideManage.isNotDoneGuide(25) || GuideManage.isNotDoneGuide(28) || GuideManage.isNotDoneGuide(52))
				{
					print(GuideManage.isNotDoneGuide(2) + "," + GuideManage.isNotDoneGuide(4) + "," + GuideManage.isNotDoneGuide(6) + "," + GuideManage.isNotDoneGuide(11) +"," +GuideManage.isNotDoneGuide(25) +"," +GuideManage.isNotDoneGuide(28) );
					showGuideFinger(menu_button_role,0.5f,true);
				}
				else if(GuideManage.isNotDoneGuide(7))
				{
					showGuideFinger(menu_button_room,0.5f,true);
				}
				else if(GuideManage.isNotDoneGuide(GuideEvent.UnlockManagerSkill))
				{
					showGuideFinger(menu_button_competition,0.5f,true);
				}
				else if(GuideManage.isNotDoneGuide(13))
				{
					showGuideFinger(menu_button_webcast,0.5f,true);
				}
				else if(GuideManage.isNotDoneGuide(49))
				{
					showGuideFinger(menu_button_heropool,0.5f,true);
				}
			}

			shownPanel = num;
		}
	}

	//关闭所有面板
	public void shrinkUp()
	{
		// Slides whichever panel is open to its closed height. Unlike clickMenu, it plays no sound
		// and leaves the red points unchanged.
		if(shownPanel == 1)
		{
				panel1.transform.DOLocalMoveY(-670,0.5f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);
		}

		if(shownPanel == 2)
		{
			panel2.transform.DOLocalMoveY(panel2CloseY,0.5f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);
		}
		shownPanel = 0;
	}

	/// <summary>
	/// Same as shrinkUp but with zero-duration tweens, so the panels jump closed. animationComplete
	/// still runs on completion to deactivate the menus.
	/// </summary>
	public void menuHide()
	{
		if(shownPanel == 1)
		{
			panel1.transform.DOLocalMoveY(-670,0f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);
		}
		
		if(shownPanel == 2)
		{
			panel2.transform.DOLocalMoveY(panel2CloseY,0f).SetUpdate(true).OnComplete(animationComplete).SetEase (Ease.OutQuint);
		}

		shownPanel = 0;
	}

	/// <summary>
	/// Checks both panels whichever tween finished. Panel1 counts as closed at or below -529,
	/// between its open height of -74 and its closed height of -670. Panel2 counts as closed within
	/// 1 unit of panel2CloseY.
	/// </summary>
	public void animationComplete()
	{
		if (panel1.transform.localPosition.y <= -529) {
			menu1.gameObject.SetActive (false);
		}
		if (panel2.transform.localPosition.y <= panel2CloseY + 1) {
			menu2.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The day-work button is hidden during night and shown again by gotoDay.
	/// </summary>
	public  void gotoNight()
	{
		dayWorkButton.gameObject.SetActive (false);
	}

	public  void gotoDay()
	{
		dayWorkButton.gameObject.SetActive (true);
	}

	/// <summary>
	/// Reacts to the current guide step. Most cases close the panels instantly and point a finger
	/// at the button that leads to the next step. PlayerStart and GetCoach first reactivate the
	/// buttons hidden in Start and replay their "menu1" animation from time 0. Ids that are not
	/// listed do nothing.
	/// </summary>
	public void checkGuide()
	{
		GuideEvent id = (GuideEvent)GuideManage.guide_id;
		switch (id) {
		case GuideEvent.PlayerStart:
			button2.gameObject.SetActive(true);
			button2.GetComponent<Animator>().Play("menu1",0,0f);
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.GetCoach:
			buttonWork.gameObject.SetActive(true);
			buttonWork.GetComponent<Animator>().Play("menu1",0,0f);
			showGuideFinger(buttonWork.gameObject,0.8f,false);
			break;
		case GuideEvent.FinishSpecialTraining: 
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.GetLeader:
			showGuideFinger(buttonWork.gameObject,0.8f,false);
			break;
		case GuideEvent.TeamContact:
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.UpgradeRoom: 
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.WorkLifeGuidance: 
			showGuideFinger(buttonWork.gameObject,0.8f,false);
			break;
		case GuideEvent.ReceiveMatchInvite:
			// The map button becomes visible here, so the work button is moved to the p4 anchor by
			// updateButtonPos.
			menuHide(); 
			buttonMap.gameObject.SetActive(true);
			uiController.uitop.showCompetitionTop(true);
			updateButtonPos();
			showGuideFinger(buttonMap.gameObject,0.8f,false);
			break;
		case GuideEvent.GetFirstAssistant:
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.WorkBusinessActivities:
			showGuideFinger(this.dayWorkButton.gameObject,0.8f,false);
			break;
			case GuideEvent.UnlockWebcast:
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.WorkSponsor:
			showGuideFinger(this.dayWorkButton.gameObject,0.8f,false);
			break;
		case GuideEvent.WorkTactics:
			showGuideFinger(this.dayWorkButton.gameObject,0.8f,false);
			break;
		case GuideEvent.GetTactic:
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.LeagueMatch1TwoTimes:
			menuHide();
			showGuideFinger(button1.gameObject,0.8f,false);
			break;
		case GuideEvent.GetEquipment:
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.SecondDay10AM:
			menuHide();
			// Queues an unlock letter before pointing at the letter icon.
			TipsManage.addUnlockLetter(unlockType.Match,5,0);
			showGuideFinger(iconLetter.gameObject,0.8f,false);
			break;
		case GuideEvent.UnlockAimsSystem:
			menuHide();
			showGuideFinger(button1.gameObject,0.8f,false);
			break;
		case GuideEvent.UnlockManagerSkill:
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.HeroPool:
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		case GuideEvent.UnlockStaffSkill:
			menuHide();
			showGuideFinger(button2.gameObject,0.8f,false);
			break;
		default:
			break;
		}	
	}

	/// <summary>
	/// After delayTime, run as a coroutine on clubController, lays the active status icons out left
	/// to right from x -596 in 124-unit steps, in the order shop, letter, report, league match,
	/// random event. Inactive icons are skipped and keep their position. Example: with only the
	/// letter and league icons active, they move to -596 and -472.
	/// </summary>
	public void updateLetterIconPos(float delayTime = 0)
	{
		clubController.StartCoroutine(CommonManage.DelayToInvokeDo (() => {
			int offsetX = -596;
			if(iconRandomShop.gameObject.activeSelf)
			{
				iconRandomShop.transform.DOLocalMoveX(offsetX,0.1f);
				offsetX += 124;
			}

			if(iconLetter.gameObject.activeSelf)
			{
				iconLetter.transform.DOLocalMoveX(offsetX,0.1f);
				offsetX += 124;
			}
			if(iconReport.gameObject.activeSelf)
			{
				iconReport.transform.DOLocalMoveX(offsetX,0.1f);
				offsetX += 124;
			}
			if(iconLeagueMatch.gameObject.activeSelf)
			{
				iconLeagueMatch.transform.DOLocalMoveX(offsetX,0.1f);
				offsetX += 124;
			}
			if(iconRandomEvent.gameObject.activeSelf)
			{
				iconRandomEvent.transform.DOLocalMoveX(offsetX,0.1f);
			}
		},delayTime));
	}

	/// <summary>
	/// Stacks the active menu2 buttons above a base of 75, 90 units apart. Slot 1 is not assigned
	/// here, so the first active button lands at 165, the next at 255. The background sits at -172
	/// + 90 * (num - 1): -172 with no extra buttons, 188 with all four.
	/// </summary>
	public void updateMenu2Pos()
	{
		int offsetY = 75;
		int offsetY2 = 90;
		int num = 1;
		if(menu_button_room.gameObject.activeSelf)
		{
			num++;
			menu_button_room.transform.localPosition = new Vector3(0,offsetY+(num-1)*offsetY2,0);
		}
		if(menu_button_competition.gameObject.activeSelf)
		{
			num++;
			menu_button_competition.transform.localPosition = new Vector3(0,offsetY+(num-1)*offsetY2,0);
		}
		if(menu_button_webcast.gameObject.activeSelf)
		{
			num++;
			menu_button_webcast.transform.localPosition = new Vector3(0,offsetY+(num-1)*offsetY2,0);
		}
		if(menu_button_heropool.gameObject.activeSelf)
		{
			num++;
			menu_button_heropool.transform.localPosition = new Vector3(0,offsetY+(num-1)*offsetY2,0);
		}
		manageMenuBG.transform.localPosition = new Vector3(0,-172 + offsetY2*(num-1),0);
	}
	
	/// <summary>
	/// Hiding slides root and rootLeft 300 units below their captured heights and collapses any
	/// open panel. Showing returns them to the heights captured in Start over moveTime.
	/// </summary>
	public void setVisile(bool flag,float moveTime = 0.5f)
	{
		if(!flag)
		{
			this.transform.Find("root").transform.DOLocalMoveY(rootLocalY - 300,moveTime);
			this.transform.Find("rootLeft").transform.DOLocalMoveY(rootLeftLocalY - 300,moveTime);
			shrinkUp();
		}
		else
		{
			this.transform.Find("root").transform.DOLocalMoveY(rootLocalY,moveTime);
			this.transform.Find("rootLeft").transform.DOLocalMoveY(rootLeftLocalY,moveTime);
		}
	}
}
