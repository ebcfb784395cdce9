/*
 * Drives a multi-step life-guidance window: pick a player (UI_Seq1), pick one of that player's
 * habits (UI_Seq2), review and start (UI_Seq3), and later show the result (UI_Seq4). Selection
 * state lives in clubController (lastCommunicatePlayerId, lastCommunicateHabit), and the list rows
 * and the summary widget read it from there. Awake builds the player list and checks whether a
 * staff member already holds LifeGuidance work; if so, current_work_id becomes non-zero, which
 * locks the selection panels and shows progress instead. onStart charges ManageAbility, sends
 * player and staff to work and closes the window, and showComplete later applies the habit change
 * using current_work_id and currentCommunicateHabit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_LifeGuidance : UI_Base
{
    public Button startButton;
    public Button completeButton;
    public Button reStartButton;
    public Button closeButton1;
    public Button closeButton2;
    public Button closeButton3;

    public Image ProgressBarImage;
    public GameObject ProgressBar;

    public Text timeText;
    public GameObject TimeObject;
    public Text TotalTimeText;

    public Transform UI_Seq1;
    public Transform UI_Seq2;
    public Transform UI_Seq3;
    public Transform UI_Seq4;

    public int consume_strength = 10;

    public Animator compeleteAnimator;
    public GameObject scroll_view_content;
    public GameObject list_lifeguidance_widget;

    public GameObject scroll_view_content_player;
    public GameObject list_player_widget;

    public Transform moreRemoveHabitTransform;

    public Sprite returnSprite;
    public Text noPlayerText;

    /// <summary>
    /// Head frame on the summary panel; clicking it reopens the player list, and showSelectPlayer
    /// parents the chosen player's head image under it.
    /// </summary>
    private Transform head1;
    /// <summary>
    /// Head image currently shown under head1, kept so it can be destroyed before a new one is
    /// created.
    /// </summary>
    private GameObject select_image_head;
    public int select_player_count;
    /// <summary>
    /// Summary row on the summary panel; its list_LifeGuidance attribute supplies the habit config
    /// that onStart and checkLeftTimeEnough read.
    /// </summary>
    GameObject select_lifeGuidance;

    /// <summary>
    /// Row components created once by createPlayerList.
    /// </summary>
    List<list_player_LifeGuidance> all_player_list = new List<list_player_LifeGuidance>();
    /// <summary>
    /// Habit rows from the last createLifeGuidanceList call, destroyed and cleared on each rebuild.
    /// </summary>
    List<GameObject> habit_list = new List<GameObject>();


    /// <summary>
    /// Staff found in Awake already doing LifeGuidance work, or null; showComplete calls
    /// endWorkTime on it, so it needs a non-null value here.
    /// </summary>
    RoleAnimation current_work_staff;
    /// <summary>
    /// Id taken from the working staff's work_id; it stays 0 when no work is running, and a
    /// non-zero value makes showPlayerList and showLifeTrainingList return early.
    /// </summary>
    int current_work_id;

    public override void Start()
    {
        base.Start();
        showGrayFloor(0);

    }
    public override void Awake()
    {
        base.Awake();
        select_lifeGuidance = transform.Find("UI_LifeGuidance3/list_lifeGuidance1").gameObject;

        // Close buttons 1 and 3 close the window, and button 2 steps back to player selection;
        // showSelectComplete and showPlayerList later rebind button 2 depending on which panel is
        // showing.
        EventTriggerListener.Get(startButton.gameObject).onClick = onStart;
        EventTriggerListener.Get(reStartButton.gameObject).onClick = onCompleteRestart;

        EventTriggerListener.Get(closeButton1.gameObject).onClick = onClose;
        EventTriggerListener.Get(closeButton2.gameObject).onClick = onReturnSelectPlayer;
        EventTriggerListener.Get(closeButton3.gameObject).onClick = onClose;
        EventTriggerListener.Get(completeButton.gameObject).onClick = onCompleteClose;

        // The result panel's Image is disabled and turned back on by a coroutine after 2.0
        // seconds.
        UI_Seq4.GetComponent<Image>().enabled = false;
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            UI_Seq4.GetComponent<Image>().enabled = true;
        }, 2.0f));
        head1 = transform.Find("UI_LifeGuidance3/Panel_2/HeadFrame1");
        EventTriggerListener.Get(head1.gameObject).onClick = showPlayerList;
        EventTriggerListener.Get(select_lifeGuidance).onClick = showLifeTrainingList;

        select_image_head = null;

        createPlayerList();

        ProgressBarImage.fillAmount = 0;

        // A staff member already assigned to LifeGuidance puts the window in progress mode: the
        // timer is hidden, the progress bar is filled from the work-time percent, the Start button
        // is hidden, and the summary panel shows the pair chosen earlier.
        current_work_staff = clubController.getStaffByWorkType(workType.LifeGuidance);
        if (current_work_staff != null)
        {
            // Registers the busy staff as the will-work staff.
            clubController.setWillWorkStaff(current_work_staff);
            TimeObject.SetActive(false);
            ProgressBar.SetActive(true);
            current_work_id = current_work_staff.roleInfo.attribute.work_id;
            ProgressBarImage.fillAmount = current_work_staff.roleInfo.getWorkTimePercent();
            startButton.gameObject.SetActive(false);
            showSelectComplete();
            ProgressBar.transform.Find("Clock1/Image").GetComponent<Animator>().Play("Clock");
        }
        else
        {
            TimeObject.SetActive(true);
            ProgressBar.SetActive(false);
        }

    }

    public void showComplete()
    {
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq3.gameObject.SetActive(false);
        UI_Seq4.gameObject.SetActive(true);

        compeleteAnimator.Play("GuidanceComplete");

        // Uses the player id stored when work began, not the latest selection, so the result
        // applies to the player who was actually sent to work.
        RoleAttribute playerAtt = clubController.getRoleAttributeByRoleId(current_work_id, RoleType.player);
        int goodLockedCount = HabitManage.getGoodHabitLockedCount(playerAtt.habitList);
        // currentCommunicateHabit is the habit copied in onStart; together with the player's
        // locked good-habit count it picks the config.
        habit_config habitConfig = HabitManage.getHabitConfig(clubController.currentCommunicateHabit, goodLockedCount);
        if (!habitConfig.isGood)
        {
            UI_Seq4.Find("Image1/Image_1").gameObject.SetActive(true);
            UI_Seq4.Find("Image1/Image_1/Text").GetComponent<Text>().text = habitConfig.getShowName();
            //删除坏习惯
            int arrayIndex = 0;
            // arrayIndex starts at 0 and is set to the first entry whose habitId matches the
            // config id.
            for(int index = 0; index < playerAtt.habitList.Count; ++index){
                if(playerAtt.habitList[index].habitId == habitConfig.id){
                    arrayIndex = index;
                    break;
                }
            }
            playerAtt.habitList.RemoveAt(arrayIndex);
            AimsManage.tryDoneAims(38, 1);
            UI_Seq4.Find("Image1/Text (1)").GetComponent<Text>().text = CommonManage.getLanguageByID("UI_words_133");
        }
        else
        {
            // For a good habit, the matching entry's lock flag is set to the inverse of the
            // config's isLock and the entry is marked upgraded; a locked result shows Image_2 and
            // reports aim 39, otherwise Image_3 is shown.
            List<RoleHabit> habitList = playerAtt.habitList;
            for (int i = 0; i < habitList.Count; ++i)
            {
                if (habitList[i].habitId == habitConfig.id)
                {
                    habitList[i].isLock = !habitConfig.isLock;
                    habitList[i].isUpgraded = true;
                    if (habitList[i].isLock)
                    {
                        UI_Seq4.Find("Image1/Image_2").gameObject.SetActive(true);
                        UI_Seq4.Find("Image1/Image_2/Text").GetComponent<Text>().text = habitConfig.getShowName();
                        AimsManage.tryDoneAims(39, 1);
                        UI_Seq4.Find("Image1/Text (1)").GetComponent<Text>().text = CommonManage.getLanguageByID("UI_words_134");
                    }
                    else
                    {
                        UI_Seq4.Find("Image1/Image_3").gameObject.SetActive(true);
                        UI_Seq4.Find("Image1/Image_3/Text").GetComponent<Text>().text = habitConfig.getShowName();
                        UI_Seq4.Find("Image1/Text (1)").GetComponent<Text>().text = CommonManage.getLanguageByID("UI_words_135");
                    }
                    break;
                }
            }
        }
        UIController.createHeadImage(playerAtt, UI_Seq4.Find("Image1/Image"));
        UI_Seq4.Find("Image1/Text").GetComponent<Text>().text = playerAtt.nickname;

        // With the chance given by skill 136, one more habit is removed: the first entry that is
        // unlocked and bad. The completion animation restarts from time 0 on layer 0, and the
        // extra panel shows the removed habit.
        float r = SkillManage.getSkillValue(136);
        if (CommonManage.isRandomHit(r))
        {
            int removeIndex = -1;
            int la_habitId = 0;
            for (int i = 0; i < playerAtt.habitList.Count; ++i)
            {
                if (playerAtt.habitList[i].isLock == false && HabitManage.isBadHabit(playerAtt.habitList[i].habitId))
                {
                    la_habitId = playerAtt.habitList[i].habitId;
                    removeIndex = i;
                    break;
                }
            }
            // la_habitId > 0 together with removeIndex >= 0 confirms that a match was found before
            // anything is removed.
            if (removeIndex >= 0 && la_habitId > 0)
            {
                playerAtt.habitList.RemoveAt(removeIndex);
                compeleteAnimator.Play("BusinessActivitiesComplete",0,0);
                moreRemoveHabitTransform.Find("root").gameObject.SetActive(true);
                UIController.createHeadImage(playerAtt, moreRemoveHabitTransform.Find("root/Image"));
                moreRemoveHabitTransform.Find("root/Text_nickname").GetComponent<Text>().text = playerAtt.nickname;
                moreRemoveHabitTransform.Find("root/Text").GetComponent<Text>().text = HabitManage.getHabitName(la_habitId);
                moreRemoveHabitTransform.Find("root/Text (1)").GetComponent<Text>().text = CommonManage.getLanguageByID("UI_words_133");
            }
        }


        // After the result is applied, the player's animation resumes its dispatch behaviour (if
        // the player is found), and the staff's work record is ended.
        RoleAnimation playerRoleAnimation = clubController.getRoleAnimationById(current_work_id, RoleType.player);
        if (playerRoleAnimation != null)
        {
            playerRoleAnimation.doWorkAfterDispatch();
        }
        current_work_staff.roleInfo.endWorkTime();
    }

    public void showPlayerList (GameObject go, PointerEventData eventData) {
        // Selection is frozen while work is in progress. Button 2 is rebound because
        // showSelectComplete points it at onReturn.
        if (current_work_id != 0 ) return;
        EventTriggerListener.Get(closeButton2.gameObject).onClick = onReturnSelectPlayer;
        UI_Seq1.gameObject.SetActive(true);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq3.gameObject.SetActive(false);
        UI_Seq1.GetComponent<Animator>().Play("PopUp6");
    }
    public void showLifeTrainingList (GameObject go, PointerEventData eventData) {
        if (current_work_id != 0 ) return;
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(true);
        UI_Seq3.gameObject.SetActive(false);
        UI_Seq2.GetComponent<Animator>().Play("PopUp6");
        // Rebuilt on every open, so the rows reflect the current lastCommunicatePlayerId.
        createLifeGuidanceList();
    }
         
    public void showSelectComplete()
    {
        // The sprite check runs the swap once: button 1 becomes a return button bound to onReturn
        // instead of onClose, and later calls see returnSprite already in place.
        if(closeButton1.GetComponent<Image>().sprite != returnSprite){
            closeButton1.GetComponent<Image>().sprite = returnSprite;
            EventTriggerListener.Get(closeButton1.gameObject).onClick = onReturn;
        }
        EventTriggerListener.Get(closeButton2.gameObject).onClick = onReturn;
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq3.gameObject.SetActive(true);
        UI_Seq3.GetComponent<Animator>().Play("PopUp6");
        // The summary reads both choices from clubController, so they have to be set before this
        // panel is shown.
        showSelectPlayer();
        showSelectLifeGuidance();
    }


    //返回选择家长界面
    public void onReturnSelectPlayer(GameObject go, PointerEventData eventData) {
        showPlayerList(go, eventData);
    }

    //创建交流习惯列表
    public void createLifeGuidanceList() {
        // Old rows are destroyed first so that repeated opens do not stack duplicates.
        if (this.habit_list.Count > 0)
        {
            foreach(GameObject o in this.habit_list)
            {
                Destroy(o);
            }
            this.habit_list.Clear();
        }

        RoleAttribute playerRoleAttribute = clubController.getRoleAttributeByRoleId(clubController.lastCommunicatePlayerId, RoleType.player);

        float itemHeight = this.list_lifeguidance_widget.GetComponent<RectTransform>().rect.height;
        float width = this.list_lifeguidance_widget.GetComponent<RectTransform>().rect.width + 5;

        // Content height reserves a slot for every habit. Example: itemHeight 100 and 4 habits
        // give 5 + 4 * (100 + 5) + 5 = 430.
        int numCount = playerRoleAttribute.habitList.Count;

        float space_top = 5;
        float space_bottom = 5;
        float space_y = 5;

        float allHeight = space_top + numCount * (itemHeight + space_y) + space_bottom;
        this.scroll_view_content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.scroll_view_content.GetComponent<RectTransform>().sizeDelta.x, allHeight);


        //按习惯 好->坏 排序
        List<RoleHabit> listHabits = new List<RoleHabit>();
        // Two passes put good habits first and then bad habits, each in list order; a habit that
        // is neither good nor bad gets no row.
        foreach (RoleHabit hab in playerRoleAttribute.habitList){
            if(HabitManage.isGoodHabit(hab.habitId)){
                listHabits.Add(hab);
            }
        }
        foreach (RoleHabit hab in playerRoleAttribute.habitList)
        {
            if (HabitManage.isBadHabit(hab.habitId))
            {
                listHabits.Add(hab);
            }
        }

        int index = 0;
        foreach (RoleHabit hab in listHabits)
        {
            GameObject item = Instantiate(this.list_lifeguidance_widget);
            item.transform.SetParent(this.scroll_view_content.transform, false);
            // Rows hang downward from the content top. Index 2 with itemHeight 100 sits at y = -50
            // - 5 - 2 * 105 = -265, centred horizontally at half of the widget width plus 5.
            item.transform.localPosition = new Vector3(width / 2, -itemHeight / 2 - space_top - index * (itemHeight + space_y), 0);
            item.GetComponent<list_LifeGuidance>().initWithData(playerRoleAttribute, hab, this);
            habit_list.Add(item);
            index++;
        }
    }

    //创建玩家列表
    void createPlayerList() {
        float itemHeight = this.list_player_widget.GetComponent<RectTransform>().rect.height;
        float width = this.list_player_widget.GetComponent<RectTransform>().rect.width + 5;

        // Players needing a talk are passed through RoleManage.refreshPlayerListOrder before rows
        // are laid out, using the same spacing as the habit list.
        List<RoleAnimation> animList = clubController.getNeedTalkPlayerList();
        RoleManage.refreshPlayerListOrder(animList);
        int numCount = animList.Count;

        float space_top = 5;
        float space_bottom = 5;
        float space_y = 5;

        float allHeight = space_top + numCount * (itemHeight + space_y) + space_bottom;
        this.scroll_view_content_player.GetComponent<RectTransform>().sizeDelta = new Vector2(this.scroll_view_content_player.GetComponent<RectTransform>().sizeDelta.x, allHeight);

        for (int index = 0; index < numCount; ++index)
        {
            RoleAnimation anim = animList[index];
            GameObject item = Instantiate(this.list_player_widget);
            item.transform.SetParent(this.scroll_view_content_player.transform, false);
            item.transform.localPosition = new Vector3(width / 2, -itemHeight / 2 - space_top - index * (itemHeight + space_y), 0);
            item.GetComponent<list_player_LifeGuidance>().initWithData(this, anim);
            all_player_list.Add(item.GetComponent<list_player_LifeGuidance>());
        }
        // An empty list shows the localized no-player text instead.
        if(numCount == 0){
            noPlayerText.gameObject.SetActive(true);
            noPlayerText.text = CommonManage.getLanguageByID("UI_words_564");
        }else{
            noPlayerText.gameObject.SetActive(false);
        }
    }

    //选中习惯
    public void showSelectLifeGuidance() {
        RoleAttribute playerRoleAttribute = clubController.getRoleAttributeByRoleId(clubController.lastCommunicatePlayerId, RoleType.player);
        // The summary copy of the row cannot be selected; it only displays lastCommunicateHabit.
        this.select_lifeGuidance.GetComponent<list_LifeGuidance>().canSelected = false;
        this.select_lifeGuidance.GetComponent<list_LifeGuidance>().initWithData(playerRoleAttribute, clubController.lastCommunicateHabit, this);
        float consume_time = this.select_lifeGuidance.GetComponent<list_LifeGuidance>().attribute.consume_time;
        // Shown time is consume_time / eachHourTime * 60, reduced by staffWorkTimeReduce and
        // truncated to int. Example: 30 / 10 * 60 * (1 - 0.2) = 144 before formatting.
        TotalTimeText.text = CommonManage.timeFormatHMS((int)(consume_time / ClubController.eachHourTime * 60f * (1f - clubController.staffWorkTimeReduce)));
    }

    //选中家长
    public void showSelectPlayer() {
        // The previous head image is destroyed so only one stays under head1.
        if (this.select_image_head != null) {
            Destroy(this.select_image_head);
        }
        GameObject item = UIController.createHeadImage(clubController.getRoleAttributeByRoleId(clubController.lastCommunicatePlayerId, RoleType.player), head1);
        this.select_image_head = item;
    }


    public void onStart(GameObject go, PointerEventData eventData)
    {
        RoleAnimation staff = clubController.getWillWorkStaff();
        habit_config habiconfig = select_lifeGuidance.GetComponent<list_LifeGuidance>().attribute;
        RoleAnimation player =  clubController.getRoleAnimationById(clubController.lastCommunicatePlayerId,RoleType.player);

        // The time check runs before any cost is charged, so refusing here changes nothing.
        if(checkLeftTimeEnough() == false){
            return;
        }

        // Cost scales with player level to the power 0.6 and with skills 112 (staff) and 24.
        // Example: count 10, level 32 (32^0.6 = 8), skill values 0.1 and 0.05 give round(10 * 8 *
        // 1.15) = 92.
        int consume_ManageAbility = Mathf.RoundToInt(habiconfig.consume_manage_count * Mathf.Pow(player.roleInfo.attribute.level, 0.6f) * (1f + SkillManage.getSkillValue(112,staff.roleInfo.attribute) + SkillManage.getSkillValue(24)));
        // When ManageAbility is short, tip 7 is shown and the method returns before anything is
        // deducted.
        if(clubController.ManageAbility < consume_ManageAbility){
            TipsManage.showDisappearTips(7, "", "", true, 1.5f);
            return;
        }
        clubController.addManageAbility(-consume_ManageAbility);

        // Pins the chosen habit so that showComplete applies this habit even if
        // lastCommunicateHabit changes during the work.
        clubController.currentCommunicateHabit = clubController.lastCommunicateHabit;

        player.gotoWork(workType.LifeGuidance,new Vector3(),1);
        staff.gotoWork(workType.LifeGuidance,new Vector3(),1);
        // The staff stores the work type, the player id and the habit's consume_time; Awake later
        // reads work_id and the time percent back from it.
        staff.roleInfo.setWorkTypeAndTime(workType.LifeGuidance,clubController.lastCommunicatePlayerId, habiconfig.consume_time);

        //如果是夜间 生活引导
        if (clubController.isNightTime())
        {
            NightWorkManage.refreshWorkQueue();
        }

        AimsManage.tryDoneAims(5);

        // The window closes once work starts; reopening it enters progress mode through Awake.
        DestroyUI();
    }

    
    public void onCompleteClose(GameObject go, PointerEventData eventData)
    {
        DestroyUI();
    }
    /// <summary>
    /// 返回选中界面
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eventData"></param>
    public void onReturn(GameObject go, PointerEventData eventData)
    {
        showSelectComplete();
    }

    /// <summary>
    /// Declared with new, so it hides UI_Base.onClose; the click bindings made in this class use
    /// this version, which adds onCloseUiDayWork after the base close.
    /// </summary>
    public new void onClose(GameObject go, PointerEventData eventData)
    {
        base.onClose(go, eventData);

        onCloseUiDayWork();

    }
    //重新开始
    public void onCompleteRestart(GameObject go, PointerEventData eventData)
    {
        // Restart checks time against the currently selected habit, then destroys this window and
        // opens a fresh one, whose Awake rebuilds its state.
        if(checkLeftTimeEnough() == false){
            return;
        }
        DestroyUI();
        uiController.showNode(UI_NODE.UI_LifeGuidance);
    }


    bool checkLeftTimeEnough(){
        // Used by both onStart and onCompleteRestart. It reads consume_time from the summary row's
        // config and shows tip 3 when there is not enough work time left.
        habit_config habiconfig = select_lifeGuidance.GetComponent<list_LifeGuidance>().attribute;
        if(CommonManage.isWorkTimeEnough(habiconfig.consume_time) == false){
            TipsManage.showDisappearTips(3, "", "", true, 1.5f);
            return false;
        }
        return true;
    }
}
