/*
 * Runs the sponsor work panel. It lets the player pick a sponsor, shows its cost, time and
 * difficulty, and starts the chosen staff member on it. When that work finishes, it shows the talk
 * result and plays the three result rows. Awake builds the filtered sponsor cards and picks a
 * starting view. If a staff member is already on sponsor work, the panel goes straight to the
 * selection view with a progress bar; otherwise it waits for a click. showSelectSponsor must run
 * before onStart or onCompleteRestart, because it fills consume_points and consume_time, which
 * both of those read. canClickCompelete stays false until all three result rows have reported
 * back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class UI_Sponsor : UI_Base
{
    public Button startButton;
    public Button completeButton;
    public Button reStartButton;
    public Button closeButton1;
    public Button closeButton2;

    public Image ProgressBarImage;
    public GameObject ProgressBar; //时间进度条
    public Text timeText; //时间文字	
    public GameObject TimeObject; //pre_UI_Work_Time
    public Text TotalTimeText;

    public Animator compeleteAnimator;
    public Animator filterAnimator;

    public Text filterText;
    public Text[] filterTextList;
    public Sprite[] filterSelectSprite;
    public Text[] filterCountTextList;
    public Button[] filterButtonList;

    public Transform titleTransform;
    public Transform filterTransform;
    [Space]
    public GameObject scroll_view_content;
    public Transform UI_Seq1;
    public Transform UI_Seq2;
    public Transform UI_Seq3;
    public GameObject workResultPrefab;

    /// <summary>
    /// Counts result rows that have called back; the completion buttons unlock on the third.
    /// </summary>
    private int clickWorkTimes = 0;
    /// <summary>
    /// Holds the sponsor's percent from before the talk, then serves as the running value that each
    /// result row adds to while its animation plays.
    /// </summary>
    private int oldDegree;
    public GameObject sponsor_prefab;
    public list_sponsor compelete_list_sponsor;

    public Sprite returnSprite;
    public Text talkResultText;

    private List<sponsor_config> sponsorList = new List<sponsor_config>();
    /// <summary>
    /// Index 0 counts signed sponsors (percent 100), index 1 counts the rest; each index i matches
    /// filter id i + 1.
    /// </summary>
    private List<int> countList = new List<int>();

    /// <summary>
    /// Filter ids: 1 = signed, 2 = unsigned, 0 or below = all. Starting at 2 means the panel opens
    /// on unsigned sponsors.
    /// </summary>
    private int currentFilterId = 2;

    GameObject select_sponsor_obj;
    public float consume_time;
    public int consume_points;

    private RoleAnimation current_work_staff;
    /// <summary>
    /// Stays 0 unless Awake finds a staff member already on sponsor work; any non-zero value blocks
    /// showSeq1.
    /// </summary>
    private int current_work_id;
    /// <summary>
    /// Set only when this talk takes a sponsor from below 100 to 100, so onCompleteClose shows the
    /// signing event once.
    /// </summary>
    private bool isLevelUpToOne = false;
    private bool filterStatus = false;
    private bool canClickCompelete = false;

    public override void Start()
    {
        base.Start();
        showGrayFloor(0);
    }

    public override void Awake()
    {
        base.Awake();

        select_sponsor_obj = transform.Find("UI_Sponsor2/Panel1").gameObject;
        //默认显示全部
        sponsorList = SponsorManage.getUnlockSponsorList();

        countList.Add(0);
        countList.Add(0);

        // Sorts the unlocked sponsors into the two counts. filterCountTextList and filterTextList
        // need at least two entries for the loop that follows.
        foreach (sponsor_config sc in sponsorList)
        {
            if (sc.percent == 100)
            {
                countList[0]++;
            }
            else
            {
                countList[1]++;
            }
        }


        int i = 0;
        foreach(int count in countList)
        {
            filterCountTextList[i].text = "(" + countList[i] + ")";
            filterTextList[i].text = getFilterString(i+1);
            i++;
        }


        // Title and filter start at y 500 plus the screen offset and slide down after 0.2 s.
        // SetUpdate(true) makes the tweens run on unscaled time, so they still play while the game
        // is paused.
        float offsetY = CommonManage.getScreenHeightOffset();
        titleTransform.localPosition = new Vector3(0f, 500f + offsetY, 0f);
        filterTransform.localPosition = new Vector3(552.5f, 500f + offsetY, 0f);

        titleTransform.DOLocalMoveY(329f + offsetY, 0.5f).SetUpdate(true).SetDelay(0.2f);
        filterTransform.DOLocalMoveY(214f + offsetY, 0.5f).SetUpdate(true).SetDelay(0.2f);


        startButton.onClick.AddListener(() => { onStart(); });
        EventTriggerListener.Get(reStartButton.gameObject).onClick = onCompleteRestart;
        EventTriggerListener.Get(closeButton1.gameObject).onClick = onClose;
        EventTriggerListener.Get(closeButton2.gameObject).onClick = onClose;
        EventTriggerListener.Get(completeButton.gameObject).onClick = onCompleteClose;

        // The completion view's image stays hidden for 2 s of unscaled time.
        UI_Seq3.GetComponent<Image>().enabled = false;
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate ()
        {
            UI_Seq3.GetComponent<Image>().enabled = true;
        }, 2f));

        ProgressBarImage.fillAmount = 0;


        //正在工作?获取当前人员.操作时间进度条
        current_work_staff = clubController.getStaffByWorkType(workType.Sponsor);
        // A staff member already on sponsor work makes this panel a progress display. The bar
        // starts at the staff member's work percent, the start button is hidden and the selection
        // view opens.
        if (current_work_staff != null)
        {
            //将工作人员保存下来.
            clubController.setWillWorkStaff(current_work_staff);

            TimeObject.SetActive(false);
            ProgressBar.SetActive(true);

            current_work_id = current_work_staff.roleInfo.attribute.work_id;

            ProgressBarImage.fillAmount = current_work_staff.roleInfo.getWorkTimePercent();

            startButton.gameObject.SetActive(false);

            // Passing null for the clicked object shows the selection without the difficulty tip.
            unShowSponsorList(null, null);


            ProgressBar.transform.Find("Clock1/Image").GetComponent<Animator>().Play("Clock");
        }
        else {
            TimeObject.SetActive(true);
            ProgressBar.SetActive(false);
        }

        EventTriggerListener.Get(select_sponsor_obj).onClick = showSeq1;

        showSponsorList(currentFilterId);

        filterText.text = getFilterString(currentFilterId);
    }

    /// <summary>
    /// Opens the completion view for current_work_id and applies the talk result to the sponsor's
    /// percent. The sponsor list is sorted again, and the percent is capped at 100. Example: a
    /// percent of 90 plus an added 25 gives 115, which is set to 100; because oldDegree was 90, the
    /// first-signing tips, aims, achievement and salary-cap unlock all fire. A sponsor that reaches
    /// 100 also hides the restart button and the talk text and moves the complete button to x 0.
    /// The staff member's work time is then ended and the three result rows are built.
    /// </summary>
    public void showComplete()
    {
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq3.gameObject.SetActive(true);
        compeleteAnimator.Play("SponsorComplete");

        sponsor_config sc = SponsorManage.getSpnsorConfig(current_work_id);
        JSONNode jsonNode = SponsorManage.getSponsorNode(current_work_id);

        compelete_list_sponsor.initWithData(sc, this);
        compelete_list_sponsor.canClick = false;

        oldDegree = sc.percent;

        //随机从7->2个talk

        CommunicateAdd addResult = SponsorManage.getTalkValue(jsonNode["base_communicate"].AsFloat,
            clubController.Reputation, jsonNode, "reputation_");

        sc.percent += addResult.value;
        SponsorManage.sortSponsorList();

        int percent = sc.percent;

        if (sc.percent >= 100)
        {
            sc.percent = 100;
            percent = 100;

            //满了
            if (oldDegree < 100)
            {
                isLevelUpToOne = true;
                TipsManage.checkUnlockTips(10, sc.id);
                TipsManage.checkUnlockTips(16, SponsorManage.getSignSponsorCount());
                TipsManage.checkUnlockTips(30, SponsorManage.getSignSponsorCountByLevel(2));
                TipsManage.checkUnlockTips(33, SponsorManage.getSignSponsorCountByLevel(3));
                TipsManage.checkUnlockTips(36, SponsorManage.getSignSponsorCountByLevel(4));
                AimsManage.tryDoneAims(40, 1);
                AchievementManage.checkAchievement(13);
                clubController.addSalaryCap(jsonNode["unlock_salary_cap"].AsInt);
            }
            reStartButton.gameObject.SetActive(false);
            completeButton.transform.DOLocalMoveX(0, 0).SetUpdate(true);
            talkResultText.transform.parent.gameObject.SetActive(false);
        }

        talkResultText.text = addResult.result_desc;


        current_work_staff.roleInfo.endWorkTime();

        showWorkResult(addResult);
    }

    /// <summary>
    /// Opens the sponsor picker, but only when no sponsor work is running.
    /// </summary>
    public void showSeq1(GameObject go, PointerEventData eventData)
    {
        if (current_work_id != 0)
        {
            return;
        }

        UI_Seq1.gameObject.SetActive(true);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq1.GetComponent<Animator>().Play("PopUp6");
    }

    /// <summary>
    /// Switches to the selection view. The first call swaps close button 1 to the return sprite and
    /// rebinds it to onReturn; the sprite check keeps later calls from doing this again. The
    /// difficulty tip appears only when a click triggered the call (go is not null).
    /// </summary>
    public void unShowSponsorList(GameObject go, PointerEventData eventData)
    {
        if (closeButton1.GetComponent<Image>().sprite != returnSprite)
        {
            closeButton1.GetComponent<Image>().sprite = returnSprite;
            EventTriggerListener.Get(closeButton1.gameObject).onClick = onReturn;
        }

        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(true);
        UI_Seq3.gameObject.SetActive(false);
        UI_Seq2.GetComponent<Animator>().Play("PopUp6");

        showSelectSponsor(go != null);
    }

    /// <summary>
    /// Rebuilds the scroll content as one row of cards centred on x 0, each card's width plus 10
    /// apart. Example: 3 cards of width 200 give a content width of 630, startX = 2 * -210 / 2 =
    /// -210, and cards at -210, 0 and 210. Clears the unlock-sponsor red point afterwards.
    /// </summary>
    private void createSponsorList(List<sponsor_config> list)
    {
        CommonManage.removeAllChild(scroll_view_content);

        float width = sponsor_prefab.GetComponent<RectTransform>().rect.width;

        int sponsorAmount = list.Count;
        float lineSpace = 10f;
        float sizeWidth = sponsorAmount * (width + lineSpace);
        if (sizeWidth < 0)
        {
            sizeWidth = 0;
        }
        scroll_view_content.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeWidth, 0f);
        float startX = (sponsorAmount - 1) * -(width + lineSpace) / 2;


        for (int i = 0; i < sponsorAmount; i++)
        {
            GameObject go = GameObject.Instantiate(sponsor_prefab);
            go.transform.SetParent(scroll_view_content.transform, false);
            go.transform.localPosition = new Vector3(startX + i * (width + lineSpace), 0f, 0f);

            go.GetComponent<list_sponsor>().initWithData(list[i], this);
        }

        RedPointManage.clearRedPoint(redPointType.UnlockSponsor);
    }

    /// <summary>
    /// Uses clubController.lastSponsorId and the staff member chosen to work to fill
    /// consume_points, consume_time and the selection labels. Skill 29 scales the points: 20 points
    /// with a skill value of 0.1 give round(22.0) = 22. Skill 138 adds to the hours before they are
    /// multiplied by eachHourTime.
    /// </summary>
    public void showSelectSponsor(bool isTipsDifficulty = true)
    {
        sponsor_config sc = SponsorManage.getSpnsorConfig(clubController.lastSponsorId);
        JSONNode jsonNode = SponsorManage.getSponsorNode(sc.id);

        // Takes the second '-'-separated part of the field's text and parses it as an integer.
        int workpoints = int.Parse(jsonNode["workpoints_expend"].ToString().Split('-')[1]);

        RoleAttribute ra = clubController.getWillWorkStaff().roleInfo.attribute;

        consume_points = Mathf.RoundToInt(workpoints * (1 + SkillManage.getSkillValue(29, ra)));

        consume_time = (jsonNode["time_expend"].AsFloat + SkillManage.getSkillValue(138, ra)) * ClubController.eachHourTime;

        CommunicateDifficulty cd = SponsorManage.getDifficultyString(clubController.Reputation, jsonNode, "reputation_");

        select_sponsor_obj.transform.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID((string)jsonNode["L_sponsor"]);
        select_sponsor_obj.transform.Find("Text_consume").GetComponent<Text>().text = consume_points.ToString();
        select_sponsor_obj.transform.Find("Text_percent").GetComponent<Text>().text = sc.percent + "%";
        select_sponsor_obj.transform.Find("Text_difficulty").GetComponent<Text>().text = cd.desc + "(";
        select_sponsor_obj.transform.Find("Text_fans").GetComponent<Text>().text = clubController.Reputation + ")";

        Color32 color = CommonManage.getWorkDifficultyColor(cd.level);
        select_sponsor_obj.transform.Find("Text_difficulty").GetComponent<Text>().color = color;
        select_sponsor_obj.transform.Find("Text_fans").GetComponent<Text>().color = color;

        // Converts back to hours, multiplies by 60 and applies the club's work-time reduction.
        // Example: 2 hours with a reduction of 0.25 gives 120 * 0.75 = 90 before formatting.
        TotalTimeText.text = CommonManage.timeFormatHMS((int)(consume_time/ClubController.eachHourTime * 60 * (1 - clubController.staffWorkTimeReduce)));

        // Difficulty level 3 shows event 46 as a warning.
        if (isTipsDifficulty && cd.level == 3)
        {
            TipsManage.showEvent(46);
        }
    }

    /// <summary>
    /// Checks the remaining work time first, then organization ability. Points are deducted only
    /// after both checks pass, so a failed start costs nothing. The staff member is then sent to
    /// work with the sponsor id and consume_time, and the panel closes. Returns whether the work
    /// started.
    /// </summary>
    public bool onStart()
    {
        sponsor_config sc = SponsorManage.getSpnsorConfig(clubController.lastSponsorId);
        JSONNode jsonNode = SponsorManage.getSponsorNode(sc.id);
        //条件检测
        if (!checkLeftTimeEnough())
        {
            return false;
        }

        //组织能力检测
        if (clubController.OrganizationAbility < consume_points)
        {
            TipsManage.showDisappearTips(5);
            return false;
        }
        clubController.addOrganizationAbility(-consume_points);

        RoleAnimation ra = clubController.getWillWorkStaff();

        ra.gotoWork(workType.Sponsor,Vector3.zero,1);

        ra.roleInfo.setWorkTypeAndTime(workType.Sponsor, sc.id, consume_time);

        AimsManage.tryDoneAims(2, 1);

        DestroyUI();

        return true;
    }

    /// <summary>
    /// Levels 1 and 2 get localized labels; any other level stays "ALL".
    /// </summary>
    public string getFilterString(int level)
    {
        string re = "ALL";

        switch (level)
        {
            case 1:
                re = CommonManage.getLanguageByID("UI_words_152");
                break;
            case 2:
                re = CommonManage.getLanguageByID("UI_words_151");
                break;
        }

        return re;
    }
    /// <summary>
    /// Toggles the filter dropdown. Opening it marks the button at index currentFilterId - 1 with
    /// the selected sprite and blue outlines and gives the others green ones. Closing it updates
    /// the label to the current filter.
    /// </summary>
    public void showFilterStatus()
    {

        if (filterStatus)
        {
            Debug.Log(currentFilterId);
            filterStatus = false;
            filterAnimator.Play("Filter2");
            filterText.text = getFilterString(currentFilterId);
        }
        else
        {
            filterStatus = true;
            filterAnimator.Play("Filter");
            for (int i = 0; i < filterButtonList.Length; i++)
            {
                if (i == currentFilterId - 1)
                {
                    filterButtonList[i].GetComponent<Image>().sprite = filterSelectSprite[1];
                    filterTextList[i].GetComponent<CircleOutline>().effectColor = new Color32(55, 86, 179, 255);
                    filterCountTextList[i].GetComponent<CircleOutline>().effectColor = new Color32(55, 86, 179, 255);
                }
                else
                {
                    filterButtonList[i].GetComponent<Image>().sprite = filterSelectSprite[0];
                    filterTextList[i].GetComponent<CircleOutline>().effectColor = new Color32(31, 153, 46, 255);
                    filterCountTextList[i].GetComponent<CircleOutline>().effectColor = new Color32(31, 153, 46, 255);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the list first, then toggles the dropdown; a click inside the open dropdown
    /// therefore closes it.
    /// </summary>
    public void clickShowSponsorList(int filterId)
    {
        showSponsorList(filterId);
        showFilterStatus();
    }

    /// <summary>
    /// Signed means percent exactly 100. With a filter of 0 or below, the full unlocked list is
    /// used directly. An empty result shows a tip for filters 1 and 2 but still rebuilds, which
    /// clears the old cards.
    /// </summary>
    public void showSponsorList(int filterId)
    {
        currentFilterId = filterId;

        List<sponsor_config> tempList = new List<sponsor_config>();

        if (currentFilterId > 0)
        {
            foreach (sponsor_config sc in sponsorList)
            {
                if (sc.percent == 100)
                {
                    if (currentFilterId == 1)//已签约
                    {
                        tempList.Add(sc);
                    }
                }
                else
                {
                    if (currentFilterId == 2)   //未签约
                    {
                        tempList.Add(sc);
                    }
                }
            }
        }
        else
        {
            tempList = sponsorList;
        }
        if(tempList.Count == 0)
        {
            if (currentFilterId == 1)
            {
                TipsManage.showDisappearTips(CommonManage.getLanguageByID("error_tips_52"));//没有已签约赞助商
            }
            else if(currentFilterId == 2)
            {
                TipsManage.showDisappearTips(CommonManage.getLanguageByID("error_tips_51"));//没有未签约的赞助商
            }
        }

        createSponsorList(tempList);
    }


    /// <summary>
    /// Runs the base close, then the day-work close handling.
    /// </summary>
    public void onClose(GameObject go, PointerEventData eventData)
    {
        base.onClose(go, eventData);
        onCloseUiDayWork();
    }

    /// <summary>
    /// Ignored until the third result row has finished. The signing event is shown after the panel
    /// is destroyed, and only for a sponsor that reached 100 in this talk.
    /// </summary>
    public void onCompleteClose(GameObject go, PointerEventData eventData)
    {
        if (!canClickCompelete)
        {
            return;
        }
        DestroyUI();

        if (isLevelUpToOne)
        {
            TipsManage.showEvent(13, current_work_id);
        }
    }

    public void onReturn(GameObject go, PointerEventData eventData)
    {
        unShowSponsorList(go, eventData);
    }

    /// <summary>
    /// Gated like the complete button. It checks time against this panel's consume_time, then
    /// destroys the panel and opens a fresh one straight on the selection view.
    /// </summary>
    public void onCompleteRestart(GameObject go, PointerEventData eventData)
    {
        if (!canClickCompelete)
        {
            return;
        }

        //条件检测
        if (!checkLeftTimeEnough())
        {
            return;
        }

        DestroyUI();

        UI_Sponsor ui_sponsor = uiController.showNode(UI_NODE.UI_Sponsor).GetComponent<UI_Sponsor>();
        ui_sponsor.unShowSponsorList(null, null);
    }

    /// <summary>
    /// Shows tip 3 and returns false when consume_time does not fit in the remaining work time.
    /// </summary>
    bool checkLeftTimeEnough()
    {
        if (!CommonManage.isWorkTimeEnough(consume_time))
        {
            TipsManage.showDisappearTips(3);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Places three rows in the completion view at x 257, y 100, -10 and -120. The level, value and
    /// title lists each need at least three entries.
    /// </summary>
    private void showWorkResult(CommunicateAdd addResult)
    {
        List<string> titleList = SponsorManage.getTalkTitleList(workType.Sponsor);

        for (int i = 0; i < 3; i++)
        {
            GameObject workResult = Instantiate(workResultPrefab);
            workResult.transform.SetParent(UI_Seq3, false);
            workResult.transform.localPosition = new Vector3(257, 100 - 110 * i, 0);
            workResult.GetComponent<work_result>().initWithData(workType.Sponsor, i + 1,
                addResult.levelList[i], addResult.valueList[i],
                titleList[i], clickWorkResutCallBack);
        }
    }

    /// <summary>
    /// Each row reports its added value. The card animates from the running value only while it is
    /// still below 100. After the third call, a 1 s unscaled delay plays the final animation and
    /// enables the complete and restart buttons.
    /// </summary>
    private void clickWorkResutCallBack(int addValue)
    {
        clickWorkTimes++;

        if (oldDegree < 100)
        {
            compelete_list_sponsor.showAddPercent(oldDegree, oldDegree + addValue);
        }

        oldDegree += addValue;

        if (clickWorkTimes == 3)
        {
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate ()
            {
                compeleteAnimator.Play("CompleteZhongYaoChengGuo");
                canClickCompelete = true;
            }, 1f));
        }
    }
}
