/*
 * A Unity panel for tactic research work. It lists the unlocked tactics filtered by completion
 * (UI_Seq1), shows the cost, time and difficulty of the chosen tactic (UI_Seq2), and starts a
 * staff work task. When showComplete is called, it shows the finished work's result (UI_Seq3).
 * showSelectObject computes consumePoints and consume_time, and onStart later spends them, so it
 * must run before the start button is used. On completion, three result rows report back through
 * clickWorkResutCallBack, and only after the third report do the complete and restart buttons
 * respond.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.EventSystems;
using System;

public class UI_TacticalResearch : UI_Base {
    
    public Button startButton;
    public Button completeButton;
    public Button reStartButton;
    public Button closeButton1;
    public Button closeButton2;

    public Image ProgressBarImage;
    public GameObject ProgressBar;
    public GameObject TimeObject;
    
    public Text TotalTimeText;

    public Animator compeleteAnimator;

    public Transform UI_Seq1;                   // 待机时UI
    public Transform UI_Seq2;
    public Transform UI_Seq3;

    public GameObject workResultPrefab;

    /// <summary>
    /// Set by showSelectObject and deducted from GuideAbility by onStart.
    /// </summary>
    private int consumePoints;                 // 提升所需积累指数

    private RoleAnimation current_work_staff;               // 当前正在工作的staff
    /// <summary>
    /// Stays 0 unless Awake finds a staff already doing this work; clickReSelect treats non-zero as
    /// "research running" and refuses to go back to the list.
    /// </summary>
    private int current_work_id;                            // 当前的工作id

    /// <summary>
    /// Counts result-row callbacks; the third one unlocks the completion buttons.
    /// </summary>
    private int clickWorkTimes;
    /// <summary>
    /// Tactic percent before this completion, advanced by each result-row callback so the progress
    /// animation continues from where the previous one ended.
    /// </summary>
    private int oldDegree;

    public GameObject scroll_view_content;
    public GameObject list_prefab;
    public GameObject select_obj;

    /// <summary>
    /// 1 shows completed tactics, 2 shows incomplete ones, and any value of 0 or less shows all;
    /// the panel opens on 2.
    /// </summary>
    private int currentFilterId = 2;

    /// <summary>
    /// Loaded once in Awake; the filters re-read each tactic's percent from TacticManage on every
    /// rebuild.
    /// </summary>
    private List<JSONNode> allUnLockList = new List<JSONNode>();
    /// <summary>
    /// Tactic hours (plus skill 139) multiplied by ClubController.eachHourTime; handed to the staff
    /// as the work duration.
    /// </summary>
    public float consume_time;              // 消耗的时间

    public Sprite returnSprite;

    public Animator filterAnimator;
    public Text filterText;
    public Text[] filterTextList;
    public Text[] filterCountTextList;
    public Button[] filterButtonList;
    public Sprite[] filterSelectSprite;

    public Transform titleTransform;
    public Transform filterTransform;
    public Text talkResultText;

    private bool filterStatus = false;              // 筛选是否是展开的状态

    /// <summary>
    /// Index 0 holds the completed count and index 1 the incomplete count, matching filter ids 1
    /// and 2.
    /// </summary>
    private List<int> countList = new List<int>();

    private list_TacticalResearch completeOne = null;
    private bool canClickCompelete = false;
    /// <summary>
    /// Set when this completion brings the tactic to 100, so closing shows event 14 for it.
    /// </summary>
    private bool isLevelUpToOne = false;

    // Use this for initialization
    public override void Start () {
        base.Start();
        showGrayFloor(0);
    }

    public override void Awake() {
        base.Awake();
        EventTriggerListener.Get(startButton.gameObject).onClick = onStart;
        EventTriggerListener.Get(reStartButton.gameObject).onClick = onCompleteRestart;
        EventTriggerListener.Get(closeButton1.gameObject).onClick = onClose;
        EventTriggerListener.Get(closeButton2.gameObject).onClick = onClose;
        EventTriggerListener.Get(completeButton.gameObject).onClick = onCompleteClose;

        // Keeps the completion layer's image hidden for the first 2 seconds of unscaled time.
        UI_Seq3.GetComponent<Image>().enabled = false;
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            UI_Seq3.GetComponent<Image>().enabled = true;
        }, 2));

        showTopAnimation();

        EventTriggerListener.Get(select_obj).onClick = clickReSelect;

        allUnLockList = TacticManage.getUnlockTacticList();
        countList.Add(0);
        countList.Add(0);
        // A tactic counts as completed only at exactly 100 percent; every other value goes to the
        // incomplete count.
        foreach (JSONNode item in allUnLockList) {
            if (TacticManage.getTacticPercent(item["tactic_id"].AsInt) == 100) {
                countList[0]++;
            } else {
                countList[1]++;
            }
        }

        // Label i uses filter id i + 1, so filterTextList and filterCountTextList need at least
        // two entries.
        int index = 0;
        foreach (var item in countList) {
            filterCountTextList[index].text = "(" + countList[index] + ")";
            filterTextList[index].text = getFilterString(index + 1);
            index++;
        }
        ProgressBarImage.fillAmount = 0;

        // Registering the working staff as the will-work staff is what later lets showSelectObject
        // read their attributes.
        current_work_staff = clubController.getStaffByWorkType(workType.TacticalResearch);
        if (current_work_staff != null) {
            clubController.setWillWorkStaff(current_work_staff);
        }

        showTacticList(2);

        filterText.text = getFilterString(currentFilterId);

        // With research already running, the panel shows the progress clock instead of the total
        // time and goes straight to the detail view. showSelectObject(false) skips the
        // hard-difficulty tip.
        if (current_work_staff != null) {
            TimeObject.SetActive(false);
            ProgressBar.SetActive(true);

            current_work_id = current_work_staff.roleInfo.attribute.work_id;
            ProgressBarImage.fillAmount = current_work_staff.roleInfo.getWorkTimePercent();

            startButton.gameObject.SetActive(false);
            showSelectObject(false);

            ProgressBar.transform.Find("Clock1/Image").GetComponent<Animator>().Play("Clock");
        } else {
            TimeObject.SetActive(true);
            ProgressBar.SetActive(false);
        }
    }

    public void showTopAnimation() {
        float heightOffset = CommonManage.getScreenHeightOffset();

        // Both bars start 500 units above their resting height plus the screen offset. They slide
        // down over 0.5 s after a 0.2 s delay, ignoring Time.timeScale because of SetUpdate(true).
        titleTransform.localPosition = new Vector3(0, 500 + heightOffset);
        filterTransform.localPosition = new Vector3(552.5f, 500 + heightOffset);

        titleTransform.DOLocalMoveY(329 + heightOffset, 0.5f).SetDelay(0.2f).SetUpdate(true);
        filterTransform.DOLocalMoveY(214 + heightOffset, 0.5f).SetDelay(0.2f).SetUpdate(true);
    }

    public void showComplete() {
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq3.gameObject.SetActive(true);

        compeleteAnimator.Play("TacticalReaearchComplete");

        JSONNode data = TacticManage.getTacticNode(current_work_id);
        // Read before addTacticPercent so the card's bar can animate from the old value.
        oldDegree = TacticManage.getTacticPercent(current_work_id);

        // A single non-clickable card of the finished tactic is shown in the completion layer,
        // with its percent label swapped for the not-completed marker.
        GameObject go = Instantiate(list_prefab);
        go.transform.SetParent(UI_Seq3.transform.Find("root"), false);

        completeOne = go.GetComponent<list_TacticalResearch>();
        completeOne.setCanClick(false);
        completeOne.initWithData(data, this);
        completeOne.percentShow2.SetActive(false);
        completeOne.notCompletedObj.SetActive(true);

        CommunicateAdd scriptAdd = SponsorManage.getTalkValue(data["base_communicate"].AsFloat, clubController.Professional,
            data, "professional_");

        // The talk value is added to the tactic; the returned total decides whether it just
        // reached completion.
        int finalDegree = TacticManage.addTacticPercent(current_work_id, scriptAdd.value);
        showWorkResult(scriptAdd);

        if (finalDegree == 100) {
            isLevelUpToOne = true;
            reStartButton.gameObject.SetActive(false);
            // With restart hidden, the complete button is moved instantly to x = 0 so it sits
            // alone in the centre.
            completeButton.transform.DOLocalMoveX(0, 0).SetUpdate(true);
            talkResultText.transform.parent.gameObject.SetActive(false);

            AimsManage.tryDoneAims(42, 1);

            AchievementManage.checkAchievement(14);

            TipsManage.checkUnlockTips(12, current_work_id);
            TipsManage.checkUnlockTips(17, TacticManage.getCompeleteTacticList().Count);
            TipsManage.checkUnlockTips(31, TacticManage.getCompeleteTacticCountByLevel(2));
            TipsManage.checkUnlockTips(34, TacticManage.getCompeleteTacticCountByLevel(3));
            TipsManage.checkUnlockTips(37, TacticManage.getCompeleteTacticCountByLevel(4));
        }
        talkResultText.text = scriptAdd.result_desc;

        // Ends the staff's work last, after the result has been read from current_work_id.
        current_work_staff.roleInfo.endWorkTime();
    }

    private void createList(List<JSONNode> list) {
        CommonManage.removeAllChild(scroll_view_content);
        // The items sit in one horizontal row, each step being prefab width plus a 10-unit gap,
        // centred on x = 0. For 3 items of width 200 the step is 210 and the first x is -210,
        // giving -210, 0, 210. An empty list only clears the content and sets its width to 0.
        float emailListHeight = list_prefab.GetComponent<RectTransform>().rect.height;
        float emailListWidth = list_prefab.GetComponent<RectTransform>().rect.width;
        int emailCount = list.Count;
        float blank = 10f;
        float contentWidth = emailCount * (emailListWidth + blank);
        if (contentWidth < 0f) {
            contentWidth = 0f;
        }
        scroll_view_content.GetComponent<RectTransform>().sizeDelta = new Vector2(contentWidth, 0);
        float emailPosXBasic = -(emailListWidth + blank) * (emailCount - 1) / 2; // 位置
        for (int i = 0; i < emailCount; i++) {
            GameObject go_email = Instantiate(list_prefab);
            go_email.transform.SetParent(scroll_view_content.transform, false);
            go_email.transform.localPosition = new Vector3(emailPosXBasic + i * (emailListWidth + blank), 0f, 0f);

            go_email.GetComponent<list_TacticalResearch>().initWithData(list[i], this);
        }

        // Building any list counts as having seen newly unlocked tactics.
        RedPointManage.clearRedPoint(redPointType.UnlockTactics);
    }		//	创建战术列表

    /// <summary>
    /// Returns from the detail view to the tactic list, unless research is already running.
    /// </summary>
    public void clickReSelect(GameObject go, PointerEventData eventData) {
        if (current_work_id != 0) {
            return;
        }
        UI_Seq1.gameObject.SetActive(true);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq1.GetComponent<Animator>().Play("PopUp6");
        showTopAnimation();
    }

    public void showSelectObject(bool isTipsDifficulty = true) {
        // The first call swaps the first close button's sprite and rebinds it to onReturn; the
        // sprite check keeps later calls from rebinding again.
        if (closeButton1.GetComponent<Image>().sprite != returnSprite) {
            closeButton1.GetComponent<Image>().sprite = returnSprite;
            EventTriggerListener.Get(closeButton1.gameObject).onClick = onReturn;
        }
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(true);
        UI_Seq2.GetComponent<Animator>().Play("PopUp6");
        // Requires a will-work staff to be set; the detail shown is always for
        // clubController.lastTacticId.
        RoleAttribute roleAttribute = clubController.getWillWorkStaff().roleInfo.attribute;
        JSONNode data = TacticManage.getTacticNode(clubController.lastTacticId);

        select_obj.transform.Find("Text").GetComponent<Text>().text = CommonManage.getLanguageByID(data["L_tactic_name"]);

        CommunicateDifficulty difficultyInfo = SponsorManage.getDifficultyString(clubController.Professional, data, "professional_");
        select_obj.transform.Find("Text_difficulty").GetComponent<Text>().text = difficultyInfo.desc + "(";
        select_obj.transform.Find("Text_reputation").GetComponent<Text>().text = clubController.Professional + ")";
        Color32 color = CommonManage.getWorkDifficultyColor(difficultyInfo.level);
        select_obj.transform.Find("Text_difficulty").GetComponent<Text>().color = color;
        select_obj.transform.Find("Text_reputation").GetComponent<Text>().color = color;

        select_obj.transform.Find("Text_percent").GetComponent<Text>().text = TacticManage.getTacticPercent(clubController.lastTacticId) + "%";

        // workpoints_expend is read as text and the part after the first '-' is taken, so "10-20"
        // gives 20. A value without '-' throws here. Skill 38 scales it: with a skill value of
        // 0.1, 20 becomes round(22) = 22.
        int basicConsumeValue = int.Parse(data["workpoints_expend"].ToString().Split('-')[1]);
        consumePoints = Mathf.RoundToInt(basicConsumeValue * (1 + SkillManage.getSkillValue(38, roleAttribute)));
        select_obj.transform.Find("Text_consume").GetComponent<Text>().text = consumePoints.ToString();

        consume_time = (data["time_expend"].AsFloat + SkillManage.getSkillValue(139, roleAttribute)) * ClubController.eachHourTime;

        select_obj.transform.Find("skillIcon/Image").GetComponent<Image>().sprite = ResManage.getTacticImage(data["tactic_icon"].AsInt);

        // Dividing by eachHourTime undoes the scaling back to hours; the hours times 60 are then
        // cut by staffWorkTimeReduce. For example, 2 hours with a reduce of 0.25 passes 90 to
        // timeFormatHMS. consume_time itself stays unreduced.
        TotalTimeText.text = CommonManage.timeFormatHMS((int)((consume_time / ClubController.eachHourTime * 60) * (1 - clubController.staffWorkTimeReduce)));

        if (isTipsDifficulty) {
            // Difficulty level 3 raises event 47 only when isTipsDifficulty is true.
            if (difficultyInfo.level == 3) {
                TipsManage.showEvent(47);
            }
        }
    }

    /// <summary>
    /// Checks time left, then affordability, before spending anything, so a failed start costs no
    /// points. It then assigns lastTacticId to the will-work staff and closes the panel.
    /// </summary>
    public void onStart(GameObject go, PointerEventData eventData) {
        if (!checkLeftTimeEnough()) {
            return;
        }

        if (clubController.GuideAbility < consumePoints) {
            TipsManage.showDisappearTips(6, "", "", true, 1.5f);
            return;
        }

        clubController.addGuideAbility(-consumePoints);

        RoleAnimation director = clubController.getWillWorkStaff();
        director.gotoWork(workType.TacticalResearch);
        director.roleInfo.setWorkTypeAndTime(workType.TacticalResearch, clubController.lastTacticId, consume_time);
        AimsManage.tryDoneAims(4, 1);

        DestroyUI();
    }

    /// <summary>
    /// Only ids 1 and 2 have localized names; any other id returns "ALL".
    /// </summary>
    public string getFilterString(int id) {
        string nameFilter = "ALL";
        switch (id) {
            case 1:
                nameFilter = CommonManage.getLanguageByID("UI_words_126");
                break;
            case 2:
                nameFilter = CommonManage.getLanguageByID("UI_words_127");
                break;
        }
        return nameFilter;
    }

    /// <summary>
    /// Toggles the filter drop-down. Opening it marks button currentFilterId - 1 with the selected
    /// sprite and blue outlines and the rest with green. Closing it refreshes the collapsed label.
    /// </summary>
    public void showFilterStatus() {
        if (filterStatus) {
            filterStatus = false;
            filterAnimator.Play("Filter2");
            filterText.text = getFilterString(currentFilterId);
        } else {
            filterStatus = true;
            filterAnimator.Play("Filter");
            for (int i = 0; i < filterButtonList.Length; i++) {
                if (i == currentFilterId - 1) {
                    filterButtonList[i].GetComponent<Image>().sprite = filterSelectSprite[1];
                    filterTextList[i].GetComponent<CircleOutline>().effectColor = new Color32(55, 86, 179, 255);
                    filterCountTextList[i].GetComponent<CircleOutline>().effectColor = new Color32(55, 86, 179, 255);
                } else {
                    filterButtonList[i].GetComponent<Image>().sprite = filterSelectSprite[0];
                    filterTextList[i].GetComponent<CircleOutline>().effectColor = new Color32(31, 153, 46, 255);
                    filterCountTextList[i].GetComponent<CircleOutline>().effectColor = new Color32(31, 153, 46, 255);
                }
            }
        }
    }

    /// <summary>
    /// The list is rebuilt first, then the toggle closes the open drop-down and shows the new
    /// filter's name.
    /// </summary>
    public void clickShowList(int id) {
        showTacticList(id);
        showFilterStatus();
    }

    public void showTacticList(int FilterId) {
        UI_Seq1.gameObject.SetActive(true);
        UI_Seq2.gameObject.SetActive(false);
        currentFilterId = FilterId;

        List<JSONNode> showList = new List<JSONNode>();
        // For ids 0 or less, showList refers to allUnLockList itself rather than a filtered copy.
        if (FilterId > 0) {
            foreach (JSONNode item in allUnLockList) {
                if (FilterId == 1) { // 已完成
                    if (TacticManage.getTacticPercent(item["tactic_id"].AsInt) == 100) {
                        showList.Add(item);
                    }
                } else if (FilterId == 2) { // 未完成
                    if (TacticManage.getTacticPercent(item["tactic_id"].AsInt) < 100) {
                        showList.Add(item);
                    }
                }
            }
        } else {
            showList = allUnLockList;
        }


        // An empty result shows the matching tip for filters 1 and 2, and the list is still
        // rebuilt so old items are cleared.
        if (showList.Count == 0) {
            if (currentFilterId == 1) {
                TipsManage.showDisappearTips(CommonManage.getLanguageByID("error_tips_49"), 1.5f);
            } else if (currentFilterId == 2) {
                TipsManage.showDisappearTips(CommonManage.getLanguageByID("error_tips_50"), 1.5f);
            }
        }
        createList(showList);
    }

    public void onReturn(GameObject go, PointerEventData eventData) {
        showSelectObject();
    }

    public void onClose(GameObject go, PointerEventData eventData) {
        base.onClose(go, eventData);
        onCloseUiDayWork();
    }

    /// <summary>
    /// Ignored until canClickCompelete is set one second after the third result click.
    /// </summary>
    public void onCompleteClose(GameObject go, PointerEventData eventData) {
        if (!canClickCompelete) {
            return;
        }
        DestroyUI();
        if (isLevelUpToOne) {
            TipsManage.showEvent(14, current_work_id);
        }
    }

    public void onCompleteRestart(GameObject go, PointerEventData eventData) {
        if (!canClickCompelete) {
            return;
        }
        if (!checkLeftTimeEnough()) {
            return;
        }
        // The panel is destroyed and a fresh one is opened straight into the detail view for
        // lastTacticId, going through its own Awake first.
        DestroyUI();
        uiController.showNode(UI_NODE.UI_TacticalResearch).GetComponent<UI_TacticalResearch>().showSelectObject();
    }

    /// <summary>
    /// Tests only the tactic's base time_expend hours times eachHourTime, without the skill 139
    /// adjustment or staffWorkTimeReduce used in showSelectObject.
    /// </summary>
    private bool checkLeftTimeEnough() {
        JSONNode data = TacticManage.getTacticNode(clubController.lastTacticId);
        float work_time = data["time_expend"].AsFloat * ClubController.eachHourTime;

        if (!CommonManage.isWorkTimeEnough(work_time)) {
            TipsManage.showDisappearTips(3, "", "", true, 1.5f);
            return false;
        }
        return true;
    }

    private void showWorkResult(CommunicateAdd addResult) {
        List<string> titleList = SponsorManage.getTalkTitleList(workType.TacticalResearch);
        // Always builds three rows at x = 257 and y = 100, -10 and -120. levelList, valueList and
        // the title list need at least three entries.
        for (int i = 0; i < 3; i++) {
            GameObject go = Instantiate(workResultPrefab);
            go.transform.SetParent(UI_Seq3, false);
            go.transform.localPosition = new Vector3(257, 100 - 110 * i, 0);
            go.GetComponent<work_result>().initWithData(
                    workType.TacticalResearch, i + 1,
                    addResult.levelList[i],
                    addResult.valueList[i],
                    titleList[i],
                    clickWorkResutCallBack
                );
        }
    }

    private void clickWorkResutCallBack(int addValue) {
        clickWorkTimes++;

        // The card only animates while the running degree is below 100. From 80, adds of 15 then
        // 10 animate 80→95 and 95→105, and any later add is only summed.
        if (oldDegree < 100) {
            completeOne.showAddPercent(oldDegree, oldDegree + addValue);
        }

        oldDegree += addValue;
        // Only the third callback schedules the highlight animation and unlocks the completion
        // buttons, 1 second later in unscaled time.
        if (clickWorkTimes == 3) {
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
                compeleteAnimator.Play("CompleteZhongYaoChengGuo");
                canClickCompelete = true;
            }, 1f));
        }
    }
}
