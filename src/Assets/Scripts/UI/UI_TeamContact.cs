/*
 * Runs the team-contact screen, where the player picks an unlocked market player, sends a staff
 * member to negotiate, and later sees the result. Awake wires the buttons and builds the player
 * list. It then shows either the running job's progress or the selection view for the last chosen
 * player. onStart charges manage ability, starts the staff member's work and closes the screen.
 * showComplete is public and is not called by the other methods here. It adds a communication gain
 * to the player's contact degree and lays out three result cards, and each card click animates the
 * percent bar. The complete and restart buttons work only after all three cards are clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using LitJson;

public class UI_TeamContact : UI_Base {

    public Button startButton;
    public Button completeButton;
    public Button reStartButton;

    public Button closeButton1;
    public Button closeButton2;

    public Image ProgressBarImage;
    public GameObject ProgressBar;
    public Text timeText;
    public GameObject TimeObject;
    public Text TotalTimeText;

    public Animator compeleteAnimator;

    bool canReStart = true;

    /// <summary>
    /// Row widgets created by createPlayerList, in display order; showSelectedPlayerInfo scans them
    /// to find the row whose role id equals clubController.lastTeamContactPlayerId.
    /// </summary>
    private List<list_player_TeamContact> all_player_list = new List<list_player_TeamContact>();

    public GameObject selectPlayerInfoObject;
    public Button submitSelectPlayerButton;
    public Text popularity;
    public Text salaryText;

    public Text[] battleAttributeTextList;
    public Image[] battleAttributeImageList;

    public Text completePercent;
    public Image completePercentImage;

    public Text leftSalaryCapText;

    public Image tacticImage;
    
    public Transform UI_Seq1;
    public Transform UI_Seq2;
    public Transform UI_Seq3;

    public GameObject workResultPrefab;

    /// <summary>
    /// Counts result-card clicks; the third click unlocks the complete and restart buttons.
    /// </summary>
    private int clickWorkTimes = 0;
    /// <summary>
    /// Starts as the contact degree before the gain, then grows by each card's value so each tween
    /// starts where the last one ended.
    /// </summary>
    private int oldDegree = 0;

    public GameObject scroll_view_content_player;
    public GameObject list_player_widget;

    public Text talkResultText;
    public Animator tactics_animator;
    public GameObject BG_object;
    public Text talentTacticNameText;
    public Text talentTacticDescText;
    public Text noMarketPlayerText;

    public Transform heroPoolNode;
    public GameObject heroHeadPrefab;

    public Transform heroInfoTips;
    public HeroInfo heroInfo;

    GameObject select_player;

    /// <summary>
    /// Work time for the chosen player, set by showSelectPlayer and checked by checkLeftTimeEnough
    /// before starting or restarting.
    /// </summary>
    public float consume_time;

    private RoleAnimation current_work_staff;
    /// <summary>
    /// Role id of the player the working staff member is negotiating with; while it is non-zero,
    /// showPlayerList refuses to reopen the list.
    /// </summary>
    private int current_work_id;
    /// <summary>
    /// Set only when a listed row matches lastTeamContactPlayerId and not cleared here; while 0,
    /// the info panel stays hidden and showSelectComplete does nothing.
    /// </summary>
    private int select_player_roleid;

    private bool canClickCompelete = false;
    /// <summary>
    /// Set when contact degree reaches 100; onCompleteClose then raises event 28 for the player.
    /// </summary>
    private bool isFinishContact = false;
    /// <summary>
    /// Tracks whether the tactic card is shown; onClickTactics toggles it and onClickBG only clears
    /// it.
    /// </summary>
    private bool isShowTactics = false;
    private List<GameObject> heroList = new List<GameObject>();
    
    public override void Start()
    {
        base.Start();
        showGrayFloor(0);
    }

    public override void Awake()
    {
        base.Awake();
        // Slot in the second panel that displays the chosen player; clicking it reopens the list.
        select_player = transform.Find("UI_TeamContact2/Panel_1").gameObject;
        EventTriggerListener.Get(startButton.gameObject).onClick = onStart;
        EventTriggerListener.Get(reStartButton.gameObject).onClick = onCompleteRestart;
        EventTriggerListener.Get(closeButton1.gameObject).onClick = onClose;
        EventTriggerListener.Get(closeButton2.gameObject).onClick = onClose;
        EventTriggerListener.Get(completeButton.gameObject).onClick = onCompleteClose;
        // Enter and exit share one handler, so hovering slides the tactic card in and leaving
        // slides it out.
        EventTriggerListener.Get(tacticImage.gameObject).onEnter = onClickTactics;
        EventTriggerListener.Get(tacticImage.gameObject).onExit = onClickTactics;
        EventTriggerListener.Get(BG_object).onClick = onClickBG;

        // The result panel's Image stays disabled until the delayed callback turns it back on 2.0
        // later.
        UI_Seq3.GetComponent<Image>().enabled = false;
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
        {
            UI_Seq3.GetComponent<Image>().enabled = true;
        }, 2.0f));
        EventTriggerListener.Get(select_player).onClick = showPlayerList;
        // Remaining salary room is the cap minus the current total player salary, e.g. cap 1000
        // and salaries 800 show 200 plus the quantifier.
        leftSalaryCapText.text = (clubController.salaryCap - RoomManage.getPlayerSalary()) + CommonManage.quantifier;
        ProgressBarImage.fillAmount = 0;

        current_work_staff = clubController.getStaffByWorkType(workType.TeamContact);
        if (current_work_staff != null)// 当前有员工在工作
        {
            // Storing the working staff as the will-work staff lets showSelectPlayer and onStart
            // read it through getWillWorkStaff.
            clubController.setWillWorkStaff(current_work_staff);// 如果有员工在工作的话，就事先在将来会工作的员工里面保存
        }
        // The list must exist first because showSelectedPlayerInfo looks for the selected row in
        // all_player_list.
        createPlayerList();
        showSelectedPlayerInfo(true);
        // 如果有员工在工作，根据员工的信息显示员工工作的进度
        if (current_work_staff != null)
        {
            TimeObject.SetActive(false);
            ProgressBar.SetActive(true);
            current_work_id = current_work_staff.roleInfo.attribute.work_id;
            ProgressBarImage.fillAmount = current_work_staff.roleInfo.getWorkTimePercent();
            startButton.gameObject.SetActive(false);
            // Skips the difficulty tip, because the job is already running; does nothing if no
            // listed row was selected.
            showSelectComplete(false);
            ProgressBar.transform.Find("Clock1/Image").GetComponent<Animator>().Play("Clock");
        }
        else
        {
            TimeObject.SetActive(true);
            ProgressBar.SetActive(false);
        }
    }

    // 专员洽谈完成
    public void showComplete()
    {
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(false);
        //活动完成，显示完成的UI
        UI_Seq3.gameObject.SetActive(true);
        compeleteAnimator.Play("TeamContactComplete");
        // Reads the player by current_work_id, which Awake sets only when a staff member is
        // working.
        RoleAttribute attribute = clubController.getRoleAttributeByRoleId(current_work_id, RoleType.player);
        JSONNode negotiateNode = NegotiateManage.getNegotiateNode(current_work_id);
        // Captured before the gain so the bar can animate from the old value.
        oldDegree = (int)attribute.contactDegree;
        // Besides the total gain and text, the result holds the per-card level and value lists
        // used by showWorkResult.
        CommunicateAdd communicateData = SponsorManage.getTalkValue(negotiateNode["base_communicate"].AsFloat, clubController.Reputation, negotiateNode, "reputation_");
        int addCommunicateValue = communicateData.value;
        // The attribute gets the whole gain here; the card callbacks change only oldDegree and the
        // display.
        attribute.contactDegree += addCommunicateValue;
        talkResultText.text = communicateData.result_desc;
        // E.g. degree 90 plus a gain of 25 gives 115, which is clamped to 100 and finishes the
        // contact.
        if (attribute.contactDegree >= 100)
        {
            // 如果专员洽谈度增加到100以上，那么就自动完成选秀，不再提示用户可以无限选秀下去了
            isFinishContact = true;
            attribute.contactDegree = 100;
            TipsManage.showNotice(38, CommonManage.getLanguage(attribute.nickname), "");
            RedPointManage.addNewRedPoint(redPointType.NewRecruitPlayer, attribute.roleid);
            AimsManage.tryDoneAims((int)aimsType.recruit, 1);
            reStartButton.gameObject.SetActive(false);
            // Zero-duration tween, so the complete button jumps to x 0 at once while the restart
            // button is hidden.
            completeButton.transform.DOLocalMoveX(0,0).SetUpdate(true);
            talkResultText.text = SponsorManage.talkCompeleteString;
        }

        UIController.replaceHeadImage(attribute, transform.Find("UI_TeamContact3/Image/Image"), base.transform.Find("UI_TeamContact3/Image/Image/player_head"));
        transform.Find("UI_TeamContact3/Image/Text_name").GetComponent<Text>().text = attribute.nickname;
        transform.Find("UI_TeamContact3/Image/Image (4)/Text").GetComponent<Text>().text = CommonManage.getLevelString(attribute.level);
        ResManage.setBattlePosImage(attribute.battlePosId, transform.Find("UI_TeamContact3/Image/Image (3)").GetComponent<Image>());
        transform.Find("UI_TeamContact3/Image/Image (2)").GetComponent<Image>().sprite = ResManage.getLevelSprite(attribute.talentLevel);
        // The bar starts at the old degree, e.g. 40 gives fill 0.4 and "40%".
        completePercentImage.fillAmount = oldDegree / 100.0f;
        completePercent.text = oldDegree + "%";
        current_work_staff.roleInfo.endWorkTime();
        if (!canReStart)
        {
            reStartButton.interactable = false;
        }
        showWorkResult(communicateData);

    }

    void setPencent(float percent)
    {
        completePercentImage.fillAmount = percent;
        // E.g. 0.456 shows "46%"; the sound needs exactly 1, which the tween reaches because its
        // end value is clamped to 1.
        completePercent.text = Mathf.RoundToInt(percent * 100) + "%";
        if (percent == 1)
        {
            AudioCenter.playSound("perfect");
        }
    }

    public void showPlayerList(GameObject go, PointerEventData eventData)
    {
        if (current_work_id != 0)// 洽谈工作还没完成，就不能重新选择谈话的对象了
        {
            return;
        }
        UI_Seq1.gameObject.SetActive(true);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq1.GetComponent<Animator>().Play("PopUp6");
    }

    /// <summary>
    /// Highlights the matching row and fills the info panel from it, and deselects every other row.
    /// </summary>
    public void showSelectedPlayerInfo(bool isMoveToMid = true)
    {
        foreach (list_player_TeamContact tmp in all_player_list)
        {
            if (tmp.attribute.roleid == clubController.lastTeamContactPlayerId)
            {
                select_player_roleid = clubController.lastTeamContactPlayerId;
                tmp.showSelectStatus(true);
                popularity.text = tmp.attribute.popularity.ToString();
                salaryText.text = tmp.attribute.salary.ToString() + CommonManage.quantifier;
                List<float> battleAttributeList = tmp.attribute.getRealBattleAttributeList();
                // Uses the first four real battle attributes; fill is value over
                // ClubController.attributeMax, e.g. 60 over 100 gives 0.6, tweened over 0.5.
                for (int i = 0; i < 4; i++)
                {
                    battleAttributeImageList[i].DOFillAmount(battleAttributeList[i] / ClubController.attributeMax, 0.5f).SetUpdate(true);
                    battleAttributeTextList[i].text = ((int)battleAttributeList[i]).ToString();
                }
                // The icon comes from the first entry of tacticsList, so the player needs at least
                // one tactic.
                tacticImage.sprite = ResManage.getTacticImage(TacticManage.getTacticNode(tmp.attribute.tacticsList[0])["tactic_icon"].AsInt);

                updateTalentTactics(tmp.attribute);

                // Hides the tactic card if it was open for a previous player.
                onClickBG(null, null);

                // Old hero heads are destroyed before rebuilding so repeated selections do not
                // stack icons.
                foreach (GameObject tmpHero in heroList)
                {
                    DestroyImmediate(tmpHero);
                }
                heroList.Clear();

                // 刷新英雄池
                List<RoleHero> unlockHeroList = tmp.attribute.getUnlockHeroList();
                foreach (RoleHero tmpRoleHero in unlockHeroList)
                {
                    // Each head sits in its own container, which is what heroList destroys and
                    // what showHeroInfoTips positions against.
                    GameObject heroContainer = new GameObject();
                    heroContainer.AddComponent<RectTransform>();
                    heroContainer.transform.SetParent(heroPoolNode, false);

                    HeroHead tmpHeroHead = Instantiate(heroHeadPrefab).GetComponent<HeroHead>();
                    tmpHeroHead.initData(tmpRoleHero);
                    tmpHeroHead.setEnterExitEvent(showHeroInfoTips, unShowHeroInfoTips);
                    tmpHeroHead.transform.SetParent(heroContainer.transform, false);
                    tmpHeroHead.transform.localScale = new Vector3(0.78f, 0.78f, 0.78f);
                    heroList.Add(heroContainer);
                }

                if (isMoveToMid)
                {
                    // 当选中某一项之后，移动到中间
                    scroll_view_content_player.transform.localPosition = new Vector3(0, -tmp.transform.localPosition.y, 0);
                }
            }
            else
            {
                tmp.showSelectStatus(false);
            }
        }
        if (select_player_roleid == 0)
        {
            selectPlayerInfoObject.SetActive(false);
            submitSelectPlayerButton.gameObject.SetActive(false);
        }
        else
        {
            selectPlayerInfoObject.SetActive(true);
            submitSelectPlayerButton.gameObject.SetActive(true);

            // Killing running tweens before resetting to x 30 and alpha 0 makes each selection
            // replay the slide and fade cleanly.
            selectPlayerInfoObject.transform.DOKill();
            selectPlayerInfoObject.transform.localPosition = new Vector3(30, 0, 0);
            selectPlayerInfoObject.transform.DOLocalMoveX(0, 0.5f).SetUpdate(true).SetEase(Ease.OutQuart);

            selectPlayerInfoObject.GetComponent<CanvasGroup>().DOKill();
            selectPlayerInfoObject.GetComponent<CanvasGroup>().alpha = 0;
            selectPlayerInfoObject.GetComponent<CanvasGroup>().DOFade(1, 0.5f).SetUpdate(true);
        }
    }

    public void showSelectComplete(bool isTipsDifficulty = true)
    {
        if (select_player_roleid == 0)
        {
            return;
        }
        // Runs only while closeButton1 is active, so the submit button takes its place once.
        if (closeButton1.gameObject.activeSelf)
        {
            closeButton1.gameObject.SetActive(false);
            submitSelectPlayerButton.transform.localPosition = closeButton1.transform.localPosition;
        }
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(true);
        UI_Seq2.GetComponent<Animator>().Play("PopUp6");

        showSelectPlayer(isTipsDifficulty);
    }

    // 每次初始化的时候，创建左边队员列表
    private void createPlayerList()
    {
        // Row height comes from the prefab and sets the spacing of every row.
        float rowHeight = this.list_player_widget.GetComponent<RectTransform>().rect.height;

        List<RoleAttribute> all_player_attribute = NegotiateManage.getUnlockMarketPlayerList();
        RoleManage.refreshPlayerListOrder(all_player_attribute);// 把装备还未洽谈过的队员放在最前面，已经谈过的按照身价由高往低排序
        int count = all_player_attribute.Count;
        float cellSpace = 5f;
        Vector2 contentSize = this.scroll_view_content_player.GetComponent<RectTransform>().sizeDelta;
        // Content is at least its current height, else rows plus 5 gaps, e.g. 8 rows of 100 give
        // 840.
        float height = Mathf.Max(contentSize.y, (rowHeight + cellSpace) * count);
        this.scroll_view_content_player.GetComponent<RectTransform>().sizeDelta = new Vector2(contentSize.x, height);
        this.scroll_view_content_player.transform.localPosition = new Vector3(0, -height / 2);

        for (int i = 0; i < count; i++)
        {
            RoleAttribute tmpAttribute = all_player_attribute[i];
            list_player_TeamContact player = GameObject.Instantiate(list_player_widget).GetComponent<list_player_TeamContact>();
            player.transform.SetParent(scroll_view_content_player.transform, false);
            // Row i is centered at -rowHeight/2 - i*(rowHeight+5), e.g. with height 100: row 0 at
            // -50, row 1 at -155.
            player.transform.localPosition = new Vector3(0, -rowHeight / 2 - i * (rowHeight + cellSpace));
            player.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            player.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
            player.initWithData(this, tmpAttribute);
            all_player_list.Add(player);
        }
        if (count == 0)// 没有已解锁的市场队员
        {
            noMarketPlayerText.gameObject.SetActive(true);
        }
        // Clears the unlock red point because the list has now been shown.
        RedPointManage.clearRedPoint(redPointType.UnlockPlayer);
    }

    public void showSelectPlayer(bool isTipsDifficulty = true)
    {
        // Needs a will-work staff member; its skills change the work time here and the cost in
        // onStart.
        RoleAttribute work_attribute = clubController.getWillWorkStaff().roleInfo.attribute;
        RoleAttribute choosePlayerAttribute = clubController.getRoleAttributeByRoleId(clubController.lastTeamContactPlayerId, RoleType.player);
        select_player.GetComponent<list_player_TeamContact>().initWithData(this, choosePlayerAttribute);
        // 计算洽谈对象的难易程度
        CommunicateDifficulty difficulty = SponsorManage.getDifficultyString(clubController.Reputation, NegotiateManage.getNegotiateNode(clubController.lastTeamContactPlayerId), "reputation_");
        // The two labels read together as "difficulty(reputation)".
        select_player.transform.Find("Text_difficulty").GetComponent<Text>().text = difficulty.desc + "(";
        select_player.transform.Find("Text_professional").GetComponent<Text>().text = clubController.Reputation + ")";
        Color32 color = CommonManage.getWorkDifficultyColor(difficulty.level);
        select_player.transform.Find("Text_difficulty").GetComponent<Text>().color = color;
        select_player.transform.Find("Text_professional").GetComponent<Text>().color = color;

        // 洽谈工作的剩余工作时间=洽谈时间+每次增加的工作时间
        consume_time = select_player.GetComponent<list_player_TeamContact>().attribute.negotiateTime + SkillManage.getSkillValue((int)SkillType.TeamContactHourAdd, work_attribute) * ClubController.eachHourTime;
        // Displayed value is hours times 60 times (1 - reduction), e.g. 2 hours with 0.25
        // reduction gives 90.
        TotalTimeText.text = CommonManage.timeFormatHMS((int)(consume_time / ClubController.eachHourTime * 60 * (1 - clubController.staffWorkTimeReduce)));
        // Level 3 is the hardest level, which raises event 48 when the tip is requested.
        if (isTipsDifficulty && difficulty.level == 3)// 难以洽谈
        {
            TipsManage.showEvent(48);
        }
    }

    public void onStart(GameObject go, PointerEventData eventData)
    {
        RoleAttribute choosePlayerAttribute = select_player.GetComponent<list_player_TeamContact>().attribute;
        //时长不够
        if (!checkLeftTimeEnough()) return;
        // Cost is round(points*(1+skill)), e.g. 50 points with a skill of -0.2 costs 40.
        int requireAbility = Mathf.RoundToInt(choosePlayerAttribute.negotiatePoints * (1 + SkillManage.getSkillValue((int)SkillType.NegotiationRequireAbilityReduce, clubController.getWillWorkStaff().roleInfo.attribute)));
        if (clubController.ManageAbility < requireAbility)
        {
            TipsManage.showDisappearTips(7, "", "");
            return;
        }
        clubController.addManageAbility(-requireAbility);
        RoleAnimation tmpStaff = clubController.getWillWorkStaff();
        tmpStaff.gotoWork(workType.TeamContact);
        // Records the target player id and the player's negotiateTime on the staff member;
        // current_work_id is later read back from this.
        tmpStaff.roleInfo.setWorkTypeAndTime(workType.TeamContact, clubController.lastTeamContactPlayerId, choosePlayerAttribute.negotiateTime);

        TipsManage.showNotice(37, CommonManage.getLanguage(choosePlayerAttribute.nickname), "");
        AimsManage.tryDoneAims((int)aimsType.teamContact, 1);
        DestroyUI();
    }

    // 在一次选秀完成的时候，有一个返回按钮作用类似关闭
    public void onReturn(GameObject go, PointerEventData eventData)
    {
        showSelectComplete(true);
    }

    public void onCompleteClose(GameObject go, PointerEventData eventData)
    {
        if (!canClickCompelete)
        {
            return;
        }
        this.DestroyUI();
        if(isFinishContact)
        {
            // Runs after the screen is destroyed and passes the finished player's id.
            TipsManage.showEvent(28, current_work_id);
        }
    }

    /// <summary>
    /// Hides the base onClose so closing also runs onCloseUiDayWork.
    /// </summary>
    public new void onClose(GameObject go, PointerEventData eventData)
    {
        base.onClose(go, eventData);
        onCloseUiDayWork();
    }

    public void onCompleteRestart(GameObject go, PointerEventData eventData)
    {
        if (!canClickCompelete)
        {
            return;
        }
        //时长不够
        if (!checkLeftTimeEnough()) return;
        // Opens a fresh screen whose Awake rebuilds the list, then goes straight to the confirm
        // view with the difficulty tip.
        DestroyUI();
        uiController.showNode(UI_NODE.UI_TeamContact).GetComponent<UI_TeamContact>().showSelectComplete(true);
    }

    // 每步操作之后，检查是否还有有剩余的工作时间
    private bool checkLeftTimeEnough()
    {
        if (!CommonManage.isWorkTimeEnough(consume_time))// 没有足够的工作时间让员工去工作
        {
            TipsManage.showDisappearTips(3, "", "");
            return false;
        }
        return true;
    }

    private void showWorkResult(CommunicateAdd addResult)
    {
        List<string> talkTitleList = SponsorManage.getTalkTitleList(workType.TeamContact);
        // Lays out three cards at y 110, 0 and -110 with indices 1 to 3; the talk lists need at
        // least three entries.
        for (int i = 0; i < 3; i++)
        {
            GameObject prefab = GameObject.Instantiate(workResultPrefab);
            prefab.transform.SetParent(UI_Seq3, false);
            prefab.transform.localPosition = new Vector3(257, 110 - 110 * i, 0);
            prefab.GetComponent<work_result>().initWithData(workType.TeamContact, i + 1, addResult.levelList[i], addResult.valueList[i], talkTitleList[i], clickWorkResutCallBack);
        }
    }

    private void clickWorkResutCallBack(int addValue)
    {
        clickWorkTimes++;


        // E.g. oldDegree 80 and addValue 30 tween from 0.8 to the clamped 1.0; oldDegree becomes
        // 110, so a later click skips the tween.
        float expPercent1 = oldDegree / 100.0f;
        float complete1 = (oldDegree + addValue) / 100.0f;
        if (complete1 > 1)
        {
            complete1 = 1;
        }

        if (expPercent1 < 1)
        {
            DOTween.To(()=> expPercent1, x=> expPercent1 = x, complete1, 1).SetUpdate(true).OnUpdate(()=> {
                setPencent(expPercent1);
            }).SetDelay(0.5f);
        }
        oldDegree += addValue;

        // Only the third click starts the one-second delay that unlocks the complete and restart
        // buttons.
        if (clickWorkTimes == 3)
        {
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
            {
                compeleteAnimator.Play("CompleteZhongYaoChengGuo");
                canClickCompelete = true;
            }, 1.0f));
        }
    }

    public void updateTalentTactics(RoleAttribute attribute)
    {
        JSONNode tacticNode = TacticManage.getTacticNode(attribute.tacticsList[0]);
        talentTacticNameText.text = CommonManage.getLanguageByID(tacticNode["L_tactic_name"]);
        talentTacticDescText.text = list_TacticalResearch.replaceDescString(CommonManage.getLanguageByID(tacticNode["L_tactic_ability"]), tacticNode["tactic_ability_s"]);
    }

    public void onClickBG(GameObject go, PointerEventData eventData)
    {
        if (isShowTactics)
        {
            isShowTactics = !isShowTactics;
            // Closes only; this handler never opens the card.
            tactics_animator.Play("Role_skill_cardout");
        }
    }

    public void onClickTactics(GameObject go, PointerEventData eventData)
    {
        if (isShowTactics)
        {
            tactics_animator.Play("Role_skill_cardout");
        }
        else
        {
            // Moves the card's parent to the end of its siblings so it draws above the rest of the
            // panel.
            tactics_animator.transform.parent.SetAsLastSibling();
            tactics_animator.Play("Role_skill_cardin");
        }
        isShowTactics = !isShowTactics;
    }

    public void showHeroInfoTips(GameObject go)
    {
        AudioCenter.playSound("tap2");
        heroInfoTips.gameObject.SetActive(true);
        heroInfo.initData(go.GetComponent<HeroHead>().roleHero);
        // Puts the tip 140 units to the right of the hovered head's container.
        heroInfoTips.transform.localPosition = new Vector3(go.transform.parent.localPosition.x + 140, go.transform.parent.localPosition.y, 0);
        heroInfoTips.transform.SetAsLastSibling();
        heroInfo.GetComponent<Animator>().Play("HeroInfo", 0, 0);
    }

    public void unShowHeroInfoTips(GameObject go)
    {
        heroInfoTips.gameObject.SetActive(false);
    }
}
