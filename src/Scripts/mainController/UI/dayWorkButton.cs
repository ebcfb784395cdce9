/*
 * Builds and runs the work-assignment button for one staff member. initWithData reads the staff
 * type and game progress to decide how many work slots (up to three) are unlocked. It maps each
 * work type of that staff type to a slot index, then shows either the selectable slots or a
 * progress clock for work already under way. showButton opens and closes the slot panel, records
 * the role as the staff about to work, and asks the day view to close the other buttons. Each
 * slot's click handler opens the matching work screen, either through UI_Day or through
 * uiController after destroying UI_Staff. initWithData must run before any other method, because
 * it fills role, staffType, buttonCount and the slot indices that the other methods read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class dayWorkButton : UI_Base
{
    /// <summary>
    /// The staff member this button assigns work to. It is read for its staff type, its current
    /// work and its work-time progress, and it is handed to clubController.setWillWorkStaff when
    /// the panel opens.
    /// </summary>
    private RoleAnimation role;
	/// <summary>
	/// True while the slot panel is shown. showButton flips it and unShowButton only clears it, so
	/// the show and hide animations alternate and are never replayed twice in a row.
	/// </summary>
	private bool isButtonOpen = false;
    private RoleStaffType staffType;
    /// <summary>
    /// When ui_day is null, the show* handlers call ui_staff.DestroyUI, so one of the two must be
    /// set by initWithData.
    /// </summary>
    private UI_Day ui_day;
    private UI_Staff ui_staff;

    //--------------工作状态
    public Image buttonImage;
    /// <summary>
    /// Placeholder sprites and colours. initWithData replaces garySprite and garyOutlineColor, and
    /// showCanWork replaces buttonSprite and both type colours.
    /// </summary>
    private Sprite garySprite = new Sprite();
    private Sprite buttonSprite = new Sprite();
    private Color32 buttonOutlineColor = new Color32();
    private Color32 thingButtonColor = new Color32();
    private Color32 garyOutlineColor = new Color32();
    public Button buttonHiden;
    public Text[] buttonTextList;

    //--------------按钮状态
    public GameObject twoThingsGameObject;
    public Button[] twoThingsButtons;
    public Text[] twoThingsTexts;

    //--------------按钮数量
    private int buttonCount;
    /// <summary>
    /// buttonCount is how many slots are unlocked, and it stays 0 when the club has no staff of
    /// this type. buttonIndex1..3 are the positions in twoThingsButtons and twoThingsTexts that the
    /// first, second and third work type land in. initWithData recomputes them, except buttonIndex3
    /// for non-leaders.
    /// </summary>
    private int buttonIndex1 = 0;
    private int buttonIndex2 = 1;
    private int buttonIndex3 = 2;
    /// <summary>
    /// These are the Animator states for opening and closing the slot panel. A leader with three
    /// slots switches to the _1 variants.
    /// </summary>
    private string buttonShowAnimatorName = "DayWork1";
    private string buttonUnShowAnimatorName = "DayWorkDown1";
    /// <summary>
    /// redPointPos1 places the summary red point on this button, and redPointPos2 places the red
    /// point on each slot label.
    /// </summary>
    private Vector3 redPointPos1 = new Vector3(52,-58,0);
    private Vector3 redPointPos2 = new Vector3(62,33,0);

    //--------------倒计时状态
    public GameObject loadingGameObject;
    public Text loadingText;
    public Animator loadingAnimator;
    public Image loadingBarImage;

    /// <summary>
    /// This is the panel background that matches the number of visible slots, and showCanWork picks
    /// it.
    /// </summary>
    public Image bgImage;
    public Sprite oneBgSprite;
    public Sprite twoBgSprite;
    public Sprite threeBgSprite;

    /// <summary>
    /// Fills every field the other methods read, then renders the button once. The default nulls
    /// let one component serve both the day view and the staff view.
    /// </summary>
    public void initWithData(RoleAnimation _role, UI_Day _ui_day = null,UI_Staff ui_staff = null)
    {
        garySprite = Resources.Load<Sprite>("UI/Panel52_9");
        garyOutlineColor = new Color32(87,87,87,135);

        this.ui_day = _ui_day;
        this.ui_staff = ui_staff;

        role = _role;
        staffType = role.roleInfo.attribute.staffType;

        // The slot count grows with game progress, and testOpenGuide == false unlocks every slot
        // for the type. For a leader, having staff gives 1 and day 2 gives 2. Once the letter for
        // the second player is read the count is 3, even on day 1, because the checks are
        // independent.
        switch(staffType)
        {
        case RoleStaffType.coach:
            if (clubController.getStaffCount(RoleStaffType.coach) > 0)
            {
                buttonCount = 1;
                if (CompetitionManage.isChampionOfMatch(1) || ClubController.testOpenGuide == false)
                {
                    buttonCount = 2;
                }
            }
            // Points a guide finger at the main button while either of this type's guide steps is
            // unfinished. showButton later moves the finger to a slot.
            if (GuideManage.isNotDoneGuide(3) || GuideManage.isNotDoneGuide(24))
            {
                showGuideFinger(buttonHiden.gameObject, 0.5f);
            }
            break;
        case RoleStaffType.leader:
            if (clubController.getStaffCount(RoleStaffType.leader) > 0)
            {
                buttonCount = 1;              
                if (clubController.Day > 1 || ClubController.testOpenGuide == false)
                {
                    buttonCount = 2;
                }
                if (TipsManage.isReadLetter(unlockType.Player, RoleManage.getSecondPlayerId()) || ClubController.testOpenGuide == false)
                {
                    buttonCount = 3;
                }
            }
            if (GuideManage.isNotDoneGuide(5) || GuideManage.isNotDoneGuide(9))
            {
                showGuideFinger(buttonHiden.gameObject, 0.5f);
            }
            break;
        case RoleStaffType.assistant:
                if (clubController.getStaffCount(RoleStaffType.assistant) > 0)
                {
                    buttonCount = 1;

                    // The second assistant slot needs entry 1 in unlock 15 and the current day to
                    // be past the sign-up day of match 1.
                    if (UnlockManage.getUnlock(15).unLockList.Contains(1) || ClubController.testOpenGuide == false)
                    {
                        int day = CompetitionManage.getMatchSignUpDay(1);
                        if (ClubController.singleton.Day > day || ClubController.testOpenGuide == false)
                        {
                            buttonCount = 2;
                        }
                    }
                }

                if (GuideManage.isNotDoneGuide(12) || GuideManage.isNotDoneGuide(19))
                {
                    showGuideFinger(buttonHiden.gameObject, 0.5f);
                }
               break;
           
        }

        // Puts the first work type on the highest visible slot. With buttonCount 1, showCanWork
        // shows only slot 1, so buttonIndex1 = 1 and buttonIndex2 = 0, which is a hidden slot.
        // With 2, buttonIndex1 = 0 and buttonIndex2 = 1. Coach uses these values, while assistant
        // uses slots 0 and 1 directly.
        buttonIndex1 = 2 - buttonCount;
        buttonIndex2 = buttonCount - 1;

        // Leader overrides the formula, and TeamContact stays on slot 1 in every case. With one or
        // two slots LifeGuidance takes slot 0. With three slots UpgradeTalent moves to slot 0 and
        // LifeGuidance to slot 2. checkButtonRedPoints relies on TeamContact being at slot 1.
        if(staffType == RoleStaffType.leader)
        {
            if (buttonCount == 1)
            {
                buttonIndex1 = 1;
                buttonIndex2 = 0;
                buttonIndex3 = 2;
            }
            else if (buttonCount == 2)
            {
                buttonIndex1 = 1;
                buttonIndex2 = 0;
                buttonIndex3 = 2;
            }
            else if (buttonCount == 3)
            {
                buttonIndex1 = 1;
                buttonIndex2 = 2;
                buttonIndex3 = 0;
                buttonShowAnimatorName = "DayWork1_1";
                buttonUnShowAnimatorName = "DayWorkDown1_1";
            }
        }
        
        
		// Free staff get the selectable slots, while busy staff get the progress clock in place of
		// the button.
		if(role.currentWork == workType.Free)
		{
			showCanWork();
		}
		else
		{
            showWorkProgress();
		}
        checkButtonRedPoints();
    }

    /// <summary>
    /// Hides the main button and shows the name of the running work with a clock. The clock's fill
    /// is the role's elapsed work-time fraction, read once per call.
    /// </summary>
    public void showWorkProgress()
    {
        buttonHiden.gameObject.SetActive(false);
        loadingText.text = CommonManage.getWorkTypeString(role.currentWork);
        buttonImage.gameObject.SetActive(false);
        loadingGameObject.SetActive(true);
        loadingAnimator.Play("Clock");
        loadingBarImage.fillAmount = role.roleInfo.getWorkTimePercent();
    }

	public void showCanWork()
	{
        // Hides the slots beyond buttonCount. One slot leaves only slot 1 visible, two leave slots
        // 0 and 1, and three show all of them.
        if (buttonCount == 1)
        {
            twoThingsButtons[0].gameObject.SetActive(false);
            twoThingsButtons[2].gameObject.SetActive(false);
            bgImage.sprite = oneBgSprite;
        }
        else if (buttonCount == 2)
        {
            twoThingsButtons[2].gameObject.SetActive(false);
            bgImage.sprite = twoBgSprite;
        }
        else if (buttonCount == 3)
        {
            bgImage.sprite = threeBgSprite;
        }

        // The colours must be set before setButtonStatus, because it reads buttonOutlineColor and
        // thingButtonColor. A listener is added only when the work type is free, so a taken slot
        // does nothing on click. AddListener appends rather than replaces, so each call of this
        // method adds one more handler to every free slot.
        switch(staffType)
        {
            case RoleStaffType.assistant:
                buttonSprite = Resources.Load<Sprite>("UI/Panel52_3");
                buttonOutlineColor = new Color32(182, 81, 26,255);
                thingButtonColor = new Color32(227, 102, 34, 255);
                twoThingsTexts[0].text = CommonManage.getWorkTypeString(workType.BusinessActivity);
                twoThingsTexts[1].text = CommonManage.getWorkTypeString(workType.Sponsor);
                if (setButtonStatus(workType.BusinessActivity, 0) == true)
                {
                    twoThingsButtons[0].onClick.AddListener(() => showBusinessActivities());
                }
                if (setButtonStatus(workType.Sponsor, 1) == true)
                {
                    twoThingsButtons[1].onClick.AddListener(() => showSponsor());
                }
                break;
            case RoleStaffType.coach:
                buttonSprite = Resources.Load<Sprite>("UI/Panel52_2");
                buttonOutlineColor = new Color32(19, 135, 218,128);
                thingButtonColor = new Color32(50, 171, 255, 255);
                twoThingsTexts[buttonIndex1].text = CommonManage.getWorkTypeString(workType.SpecialTraining);
                twoThingsTexts[buttonIndex2].text = CommonManage.getWorkTypeString(workType.TacticalResearch);
                if (setButtonStatus(workType.SpecialTraining, buttonIndex1) == true)
                {
                    twoThingsButtons[buttonIndex1].onClick.AddListener(() => showSpecialTraining());
                }
                if (setButtonStatus(workType.TacticalResearch, buttonIndex2) == true)
                {
                    twoThingsButtons[buttonIndex2].onClick.AddListener(() => showTacticalResearch());
                }
                break;
            case RoleStaffType.leader:
                buttonSprite = Resources.Load<Sprite>("UI/Panel52_4");
                buttonOutlineColor = new Color32(221, 31, 71,255);
                thingButtonColor = new Color32(255, 92, 107, 255);
                twoThingsTexts[buttonIndex2].text = CommonManage.getWorkTypeString(workType.LifeGuidance);
                twoThingsTexts[buttonIndex1].text = CommonManage.getWorkTypeString(workType.TeamContact);
                twoThingsTexts[buttonIndex3].text = CommonManage.getWorkTypeString(workType.UpgradeTalent);
                if (setButtonStatus(workType.LifeGuidance, buttonIndex2) == true)
                {
                    twoThingsButtons[buttonIndex2].onClick.AddListener(() => showLifeGuidance());
                }
                if (setButtonStatus(workType.TeamContact, buttonIndex1) == true)
                {
                    twoThingsButtons[buttonIndex1].onClick.AddListener(() => showTeamContact());
                }
                if (setButtonStatus(workType.UpgradeTalent, buttonIndex3) == true)
                {
                    twoThingsButtons[buttonIndex3].onClick.AddListener(() => showUpgradeTalent());
                }
                break;
        }
        buttonImage.sprite = buttonSprite;

        // Each label gets the staff type name in the day view and a fixed text in the staff view.
        // Only the first label's outline takes the type colour.
        foreach(Text text in buttonTextList)
        {
            if(ui_day)
            {
                StaffTypeConfig staffTypeConfig = CommonManage.getStaffTypeConfig(staffType);
                text.text = CommonManage.getLanguageByID(staffTypeConfig.typeNameId);
            }
            else
            {
                text.text = CommonManage.getLanguageByID("UI_words_23");
            }
        }
        buttonTextList[0].GetComponent<CircleOutline>().effectColor = buttonOutlineColor;
	}

    /// <summary>
    /// When some staff is already doing this work, it greys the slot and returns false: grey
    /// sprite, text alpha 135 and grey outline. Otherwise it tints the slot with the type colour
    /// and returns true, which tells showCanWork to wire the click.
    /// </summary>
    public bool setButtonStatus(workType work, int button_num)
    {
        bool result = true;
        RoleAnimation unit = clubController.getStaffByWorkType(work);
        if(unit != null)
        {
            result = false;
            twoThingsButtons[button_num].image.sprite = garySprite;
            twoThingsTexts[button_num].color = new Color32(255, 255, 255, 135);
            twoThingsTexts[button_num].GetComponent<CircleOutline>().effectColor = garyOutlineColor;
        }
        else
        {
            twoThingsButtons[button_num].image.color = thingButtonColor;
            twoThingsTexts[button_num].GetComponent<CircleOutline>().effectColor = buttonOutlineColor;
        }
        return result;
    }

    /// <summary>
    /// Toggles the slot panel. Closing only plays the down animation and leaves the panel object
    /// active.
    /// </summary>
    public void showButton()
    {
		if(isButtonOpen == false)
		{
			isButtonOpen = true;
            twoThingsGameObject.SetActive(true);
			twoThingsGameObject.GetComponent<Animator>().Play(buttonShowAnimatorName);
            // Records this role as the staff about to work. The list rows opened next for life
            // guidance and tactical research read it back through getWillWorkStaff to compute
            // their costs.
            clubController.setWillWorkStaff(role);

            if (ui_day)
            {
                ui_day.unShowOtherButton(this);
            }

            // Only the first unfinished guide step in this chain gets a finger, and the finger
            // moves from the main button to that step's slot.
            if (role.roleInfo.attribute.staffType == RoleStaffType.coach && GuideManage.isNotDoneGuide(3))
            {
                showGuideFinger(twoThingsButtons[buttonIndex1].gameObject, 0.5f);
            }
            else if (role.roleInfo.attribute.staffType == RoleStaffType.coach && GuideManage.isNotDoneGuide(24))
            {
                showGuideFinger(twoThingsButtons[buttonIndex2].gameObject, 0.5f);
            }
            else if (role.roleInfo.attribute.staffType == RoleStaffType.leader && GuideManage.isNotDoneGuide(5))
            {
                showGuideFinger(twoThingsButtons[buttonIndex1].gameObject, 0.5f);
            }
            else if (role.roleInfo.attribute.staffType == RoleStaffType.leader && GuideManage.isNotDoneGuide(9))
            {
                showGuideFinger(twoThingsButtons[buttonIndex2].gameObject, 0.5f);
            }
            else if(role.roleInfo.attribute.staffType == RoleStaffType.assistant && GuideManage.isNotDoneGuide(12))
            {
                showGuideFinger(twoThingsButtons[buttonIndex1].gameObject, 0.5f);
            }
            else if (role.roleInfo.attribute.staffType == RoleStaffType.assistant && GuideManage.isNotDoneGuide(19))
            {
                showGuideFinger(twoThingsButtons[buttonIndex1].gameObject, 0.5f);
            }

            // The button's red point is hidden while the panel is open and shown again when it
            // closes.
            RedPointManage.setVisileRedPoint(transform, false);
		}
		else
		{
			isButtonOpen = false;
			twoThingsGameObject.GetComponent<Animator>().Play(buttonUnShowAnimatorName);
            RedPointManage.setVisileRedPoint(transform, true);
        }
    }

    /// <summary>
    /// Closes the panel only if it is open, and leaves the red point as it is.
    /// </summary>
    public void unShowButton()
    {
        if(isButtonOpen == true)
        {
            isButtonOpen = false;
            twoThingsGameObject.GetComponent<Animator>().Play(buttonUnShowAnimatorName);
        }
    }

    /// <summary>
    /// The main button's red point covers both unlock types of the staff type, while each slot
    /// label gets its own red point. The leader's UnlockPlayer uses slot 1, which is TeamContact's
    /// slot in every leader layout. The assistant uses fixed slots 0 and 1, like showCanWork.
    /// </summary>
    public void checkButtonRedPoints()
    {
        List<redPointType> showList = new List<redPointType>();
        switch (staffType)
        {
            case RoleStaffType.assistant:
                showList.Add(redPointType.UnlockBusinessActivities);
                showList.Add(redPointType.UnlockSponsor);
                RedPointManage.checkGORedPoint(transform, showList,redPointPos1);
                RedPointManage.checkGORedPoint(twoThingsTexts[0].transform, redPointType.UnlockBusinessActivities,redPointPos2,0,1f);
                RedPointManage.checkGORedPoint(twoThingsTexts[1].transform, redPointType.UnlockSponsor,redPointPos2, 0, 1f);
                break;
            case RoleStaffType.coach:
                showList.Add(redPointType.UnlockSpecialTraining);
                showList.Add(redPointType.UnlockTactics);
                RedPointManage.checkGORedPoint(transform, showList, redPointPos1);
                RedPointManage.checkGORedPoint(twoThingsTexts[buttonIndex1].transform, redPointType.UnlockSpecialTraining, redPointPos2, 0, 1f);
                RedPointManage.checkGORedPoint(twoThingsTexts[buttonIndex2].transform, redPointType.UnlockTactics, redPointPos2, 0, 1f);
                break;
            case RoleStaffType.leader:
                showList.Add(redPointType.UnlockPlayer);
                showList.Add(redPointType.NewUnlockUpgradeTalent);
                RedPointManage.checkGORedPoint(transform, showList, redPointPos1);
                RedPointManage.checkGORedPoint(twoThingsTexts[1].transform, redPointType.UnlockPlayer, redPointPos2, 0, 1f);
                RedPointManage.checkGORedPoint(twoThingsTexts[buttonIndex3].transform, redPointType.NewUnlockUpgradeTalent, redPointPos2, 0, 1f);
                break;
        }
    }

    /// <summary>
    /// Every show* handler follows one pattern. From the day view it records WorkManage in the
    /// static UIController.uiDayWorkFrom and lets UI_Day open the screen. From the staff view it
    /// first destroys UI_Staff, then records Staff and opens the matching UI_NODE.
    /// </summary>
    public void showBusinessActivities()
    {
        // Unity's object-to-bool test treats a destroyed UI_Day as absent, so this check is false
        // in that case.
        if(ui_day)
        {
            UIController.uiDayWorkFrom = UiDayWorkFrom.WorkManage;
            ui_day.showBusinessActivities();
        }
        else
        {
            ui_staff.DestroyUI();
            UIController.uiDayWorkFrom = UiDayWorkFrom.Staff;
            uiController.showNode(UI_NODE.UI_BusinessActivities);
        }
    }

    public void showSponsor()
    {
        
        if (ui_day)
        {
            UIController.uiDayWorkFrom = UiDayWorkFrom.WorkManage;
            ui_day.showSponsor();
        }
        else
        {
            ui_staff.DestroyUI();
            UIController.uiDayWorkFrom = UiDayWorkFrom.Staff;
            uiController.showNode(UI_NODE.UI_Sponsor);
        }
    }

    public void showSpecialTraining()
    {
       
        if (ui_day)
        {
            UIController.uiDayWorkFrom = UiDayWorkFrom.WorkManage;
            ui_day.showSpecialTraining();
        }
        else
        {
            ui_staff.DestroyUI();
            UIController.uiDayWorkFrom = UiDayWorkFrom.Staff;
            uiController.showNode(UI_NODE.UI_SpecialTraining);
        }
    }

    public void showTacticalResearch()
    {
        
        if (ui_day)
        {
            UIController.uiDayWorkFrom = UiDayWorkFrom.WorkManage;
            ui_day.showTacticalResearch();
        }
        else
        {
            ui_staff.DestroyUI();
            UIController.uiDayWorkFrom = UiDayWorkFrom.Staff;
            uiController.showNode(UI_NODE.UI_TacticalResearch);
        }
    }

    public void showLifeGuidance()
    {
        
        if (ui_day)
        {
            UIController.uiDayWorkFrom = UiDayWorkFrom.WorkManage;
            ui_day.showLifeGuidance();
        }
        else
        {
            ui_staff.DestroyUI();
            UIController.uiDayWorkFrom = UiDayWorkFrom.Staff;
            uiController.showNode(UI_NODE.UI_LifeGuidance);
        }
    }

    public void showTeamContact()
    {
        
        if (ui_day)
        {
            UIController.uiDayWorkFrom = UiDayWorkFrom.WorkManage;
            ui_day.showTeamContact();
        }
        else
        {
            ui_staff.DestroyUI();
            UIController.uiDayWorkFrom = UiDayWorkFrom.Staff;
            uiController.showNode(UI_NODE.UI_TeamContact);
        }
    }

    public void showUpgradeTalent()
    {
        if(ui_day)
        {
            UIController.uiDayWorkFrom = UiDayWorkFrom.WorkManage;
            ui_day.showUpgradeTalent();
        }
        else
        {
            ui_staff.DestroyUI();
            UIController.uiDayWorkFrom = UiDayWorkFrom.Staff;
            uiController.showNode(UI_NODE.UI_UpgradeTalent);
        }
    }
}
