/*
 * A Unity panel for running a special-training job. Main panel 1 shows the chosen training and the
 * chosen players. Panel 2 lists the unlocked trainings, panel 3 is the player picker and panel 4
 * is the settlement. Starting a job checks the time left, the players and a resource cost. It then
 * sends the players and the supervising staff to work and deducts the cost. When the staff's work
 * percent reaches 1, each player gets capped attribute rewards and a settlement widget. The club
 * controller's last/current special-training role lists and lastSpecialTrainingId carry the
 * selection between these steps and across openings of the panel.
 */
using UnityEngine;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UI_SpecialTraining : UI_Base {

    public Button startButton;
    public Button completeButton;
    public Button reStartButton;
    public Button closeButton1;
    public Button closeButton2;
    public Button closeButton3;
    public Button closeButton4;
    public Image ProgressBarImage;
    public GameObject ProgressBar;
    public Text timeText;
    public GameObject TimeObject;
    public Text TotalTimeText;
    public Animator compeleteAnimator;
    public GameObject settlePlayerWidget;
    public Button submitPlayerButton;
    /// <summary>
    /// The four child panels found in init; the handlers below toggle them so that usually only one
    /// is active at a time.
    /// </summary>
    private Transform UI_Seq1;
    private Transform UI_Seq2;
    private Transform UI_Seq3;
    private Transform UI_Seq4;
    public GameObject scroll_view_content;
    public GameObject list_specialTraining_widget;
    /// <summary>
    /// Head icons shown inside the picker panel, rebuilt from scratch by
    /// showSelectPlayerImmediately on every refresh.
    /// </summary>
    List<player_head> player_head_list = new List<player_head>();
    private GameObject scroll_view_content_player;
    /// <summary>
    /// The initial 110 is overwritten in showSelectSpecialTraining with the selected config's
    /// consume_player_strength before checkConsumeStrength compares against it.
    /// </summary>
    public int consume_strength = 110;
    private GameObject list_player_widget;
    private Transform head1;
    private Transform head2;
    private Transform head3;
    /// <summary>
    /// Slots for picker heads, indexed by selection order, so it needs at least as many entries as
    /// players can be selected.
    /// </summary>
    public Transform[] headList;
    public int select_player_count;
    List<list_player_2> all_player_list;

    /// <summary>
    /// Heads built in the main panel's frames by showSelectPlayer; each entry is destroyed before
    /// the list is rebuilt.
    /// </summary>
    List<GameObject> select_head_image_list;

    /// <summary>
    /// Starts as the scene's placeholder found in init and is replaced by a fresh instance in
    /// showSelectSpecialTraining; its attribute is the config that onStart and checkLeftTimeEnough
    /// read.
    /// </summary>
    private GameObject select_specialTraining;
    /// <summary>
    /// Both set by checkWorkPercent; a non-zero work id makes showPlayerList and
    /// showSpecialTrainingList return without opening.
    /// </summary>
    private RoleAnimation current_work_staff;
    private int current_work_id;
    /// <summary>
    /// Ids shown in the main panel and dispatched by onStart; filled by showSelectPlayer.
    /// </summary>
    private List<int> selectIdList = new List<int>();

    public override void Start()
    {
        base.Start();

        showGrayFloor(0f);
        init();
    }


    public void init()
    {
        // The player widget prefab must be loaded here because createPlayerList, called later in
        // init, reads its width.
        list_player_widget = Resources.Load("Prefabs/UI/widget/daywork/list_player_2") as GameObject;
        scroll_view_content_player = transform.Find("UI_specialTraining3/scrollview/content").gameObject;		
        select_specialTraining = transform.Find("UI_specialTraining1/list_specialTraining").gameObject;		

        UI_Seq1 = transform.Find("UI_specialTraining1");        
        UI_Seq2 = transform.Find("UI_specialTraining2");        
        UI_Seq3 = transform.Find("UI_specialTraining3");     
        UI_Seq4 = transform.Find("UI_specialTraining4");     

        startButton.onClick.AddListener(() =>
        {
            onStart();
        }
        );

        // These handlers take (GameObject, PointerEventData) through EventTriggerListener, while
        // startButton uses onClick because onStart returns a bool.
        EventTriggerListener.Get(reStartButton.gameObject).onClick = onCompleteRestart;
        EventTriggerListener.Get(closeButton1.gameObject).onClick = onClose;
        EventTriggerListener.Get(closeButton2.gameObject).onClick = onReturn;
        EventTriggerListener.Get(completeButton.gameObject).onClick = onCompleteClose;

        // The settlement panel's background image stays hidden for the first 2 seconds, then the
        // delayed callback turns it back on.
        UI_Seq4.GetComponent<Image>().enabled = false;
        StartCoroutine(
            CommonManage.DelayToInvokeDoUnscaleTime(()=>{
        UI_Seq4.GetComponent<Image>().enabled = true;
                }, 2f)
        );

        // Both main-panel head frames open the picker; the parameters of showPlayerList are not
        // used, so null is passed.
        head1 = transform.Find("UI_specialTraining1/Panel2/HeadFrame2");
        head2 = transform.Find("UI_specialTraining1/Panel2/HeadFrame3");
        head1.GetComponent<Button>().onClick.AddListener(() =>{
            showPlayerList(null,null);
        }
        );

        head2.GetComponent<Button>().onClick.AddListener(() =>{
            showPlayerList(null,null);
        }
        );
   

        // Must exist before showSelectPlayer runs below, since that method iterates it.
        select_head_image_list = new List<GameObject>();

        // Order matters: checkWorkPercent sets current_work_staff and current_work_id, which
        // showSelectPlayer and the picker guards read. If the job is already finished, it also
        // runs showComplete here, before the lists are built.
        checkWorkPercent();
        createSpecialTrainingList();
        createPlayerList();
        showSelectSpecialTraining();
        showSelectPlayer();

        // Guide 3 starts by pointing at the first head frame; showPlayerList and
        // showSelectPlayerImmediately continue it.
        if (GuideManage.isNotDoneGuide(3)){
            showGuideFinger(head1.gameObject,0.5f);
        }


    }

    /// <summary>
    /// Maps battle attribute ids 1 to 4 onto aims 34 to 37 with one unit of progress; for example
    /// id 3 advances aim 36. Any other id does nothing.
    /// </summary>
    public void triggerAims(int battleAttributeId){
        switch (battleAttributeId) {
            case 1:
                AimsManage.tryDoneAims(34,1);
                break;
            case 2:
                AimsManage.tryDoneAims(35,1);
                break;
            case 3:
                AimsManage.tryDoneAims(36,1);
                break;
            case 4:
                AimsManage.tryDoneAims(37,1);
                break;

        }

    }

    /// <summary>
    /// Three states: no staff on SpecialTraining gives percent 0 and shows the start button and
    /// time. A staff with percent below 1 fills the bar, for example 0.4 fills it 40%, and hides
    /// start. A percent of 1 or more goes to completion.
    /// </summary>
    public void checkWorkPercent()
    {
        ProgressBarImage.fillAmount = 0f;
        current_work_staff = clubController.getStaffByWorkType(workType.SpecialTraining);
        float percentNumber = current_work_staff != null?current_work_staff.roleInfo.getWorkTimePercent():0;
        this.current_work_id = current_work_staff != null?current_work_staff.roleInfo.attribute.work_id:0;

        // Registers the running staff as the will-work staff, which onStart later reads for skill
        // 109 and sends to work.
        if (current_work_staff != null) clubController.setWillWorkStaff(current_work_staff);

        if (current_work_staff != null && percentNumber < 1f)
        {
            TimeObject.SetActive(false);
            ProgressBar.SetActive(true);
            ProgressBarImage.fillAmount = percentNumber;
            startButton.gameObject.SetActive(false);
            ProgressBar.transform.Find("Clock1/Image").GetComponent<Animator>().Play("Clock");
        }
        else
        {
            TimeObject.SetActive(true);
            ProgressBar.SetActive(false);
            startButton.gameObject.SetActive(true);
        }
        // With a finished job the else branch above has already run; showComplete then hides the
        // main panel anyway.
        if (percentNumber >= 1f)
        {
            showComplete();
        }
    }

    /// <summary>
    /// Unlock 22 at level 0 marks the first completion: restart is hidden and the complete button
    /// is centered immediately (duration 0, update independent of time scale). The level is then
    /// raised by one, so later completions show both buttons.
    /// </summary>
    public void showComplete()
    {
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq4.gameObject.SetActive(true);
        if (UnlockManage.getUnlockLevel(22) == 0)
        {
            reStartButton.gameObject.SetActive(false);
            completeButton.transform.DOLocalMoveX(0f, 0f).SetUpdate(true);
        }


        UnlockManage.addUnlockLevel(22, 1);
        // Uses the work id captured by checkWorkPercent, not the currently displayed training.
        specialTraining_config workConfig = list_specialTraining.getSpecialTrainingConfig(current_work_id);

        // Drops ids whose role can no longer be found, so the loop below does not look up missing
        // players.
        updateCurrentWorkPlayer();     //防止上次领取报酬后换person,更新对应的人

        // j caches the player count; it is also used to center the settlement widgets.
        for (int j = clubController.currentSpecialTrainingRoleList.Count, i = 0; i < j; i++)
        {
            int roleId = clubController.currentSpecialTrainingRoleList[i];
            RoleAnimation staff = clubController.getRoleAnimationById(roleId, RoleType.player);
            staff.doWorkAfterDispatch();
            RoleAttribute roleAttribute = staff.roleInfo.attribute;
            workPlayerAttributeList.Add(roleAttribute);
            List<battleAttributeIdValue> attributeList = new List<battleAttributeIdValue>();
            List<float> oriAttList = roleAttribute.getRealBattleAttributeList(0);
            int ct = workConfig.rewardList.Length;

            foreach (string reward in workConfig.rewardList)
            {
                // Each reward splits on '-': field 0 is the 1-based attribute id, field 2 is the
                // integer coefficient for getAddAttribute, and field 1 is not read here.
                string[] reward_infor = reward.Split('-');
                int attributeId = int.Parse(reward_infor[0]);
                float attributeValue = getAddAttribute(roleId, attributeId, int.Parse(reward_infor[2]));
                // Scaling order: base gain, then the burst multiple on a crit, then 1 plus skill
                // 121. For example, base 4, burst 2 and skill 0.25 give 4 × 2 × 1.25 = 10.
                if (roleAttribute.specialTrainingCrit)
                {
                    attributeValue *= ClubController.burstMultiple;
                    staff.showBurstEffect(true);
                }

                float workAddCo = SkillManage.getSkillValue(121, roleAttribute);
                attributeValue *= 1 + workAddCo;

                attributeList.Add(new battleAttributeIdValue(attributeId, attributeValue));
                triggerAims(attributeId);
                // Accumulates into the trained amount that getAddAttribute treats as already used,
                // so each reward shrinks later headroom.
                roleAttribute.attTrainList[attributeId - 1] += attributeValue;
            }

            GameObject settleObj = GameObject.Instantiate(settlePlayerWidget) as GameObject;
            settleObj.transform.SetParent(UI_Seq4, false);
            // Centers the row at 250-unit spacing: with j = 3, x is -250, 0 and 250; with j = 2, x
            // is -125 and 125.
            settleObj.transform.localPosition = new Vector3(-125 * (j - 1) + (250 * i), 0f, 0f);
            settleObj.GetComponent<list_player_train_settle>().initWithData(staff, attributeList);

            // Skills 122 and 123 are rounded to whole vitality and spirit added to each trained
            // player.
            int vitalityValue = Mathf.RoundToInt(SkillManage.getSkillValue(122, roleAttribute));
            int spiritValue = Mathf.RoundToInt(SkillManage.getSkillValue(123, roleAttribute));
            roleAttribute.addVitality(vitalityValue);
            roleAttribute.addSpirit(spiritValue);
        }

        AchievementManage.checkAchievement(25);
        // Runs after all rewards; current_work_staff is non-null here because percent is only 1 or
        // more when a staff was found.
        current_work_staff.roleInfo.endWorkTime();

    }



    /// <summary>
    /// Ignored while a job is running or finished. Otherwise it swaps the main panel for the picker
    /// and refreshes the picker heads.
    /// </summary>
    public void showPlayerList(GameObject go,PointerEventData eventData){
        if (current_work_id != 0)
            return;
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq3.gameObject.SetActive(true);
        UI_Seq3.GetComponent<Animator>().Play("PopUp6");

        if (GuideManage.isNotDoneGuide(3)){
            showGuideFinger(all_player_list[0].gameObject,0.5f);
        }


        showSelectPlayerImmediately();
    }

    /// <summary>
    /// Commits the picker selection into lastSpecialTrainingRoleList, rebuilds the main heads and
    /// returns to the main panel; onCompleteRestart also uses it to leave the settlement panel.
    /// </summary>
    public void submitPlayerList()
    {
        selectSomePlayer();
        showSelectPlayer();
        UI_Seq1.gameObject.SetActive(true);
        UI_Seq3.gameObject.SetActive(false);
        UI_Seq4.gameObject.SetActive(false);
        UI_Seq1.GetComponent<Animator>().Play("PopUp6");
    }

    /// <summary>
    /// Rebuilds the list in widget order from the widgets currently marked selected.
    /// </summary>
    public void selectSomePlayer()
    {

        clubController.lastSpecialTrainingRoleList.Clear(); // we need lastSpecialTrainingRoleList have the save data,until the player start work
        foreach (list_player_2 player in all_player_list)
        {
            if (player.isSelected())
            {
                clubController.lastSpecialTrainingRoleList.Add(player.getRoleid());

            }
        }
    }


    /// <summary>
    /// Guarded like showPlayerList; opening the list also clears the unlock red point.
    /// </summary>
    public void showSpecialTrainingList(GameObject go, PointerEventData eventData)
    {
        if(current_work_id != 0)
            return;
        UI_Seq1.gameObject.SetActive(false);
        UI_Seq2.gameObject.SetActive(true);
        UI_Seq2.GetComponent<Animator>().Play("PopUp6");
        RedPointManage.clearRedPoint(redPointType.UnlockSpecialTraining);

    }

    /// <summary>
    /// Returns to the main panel and rebuilds the displayed training from
    /// clubController.lastSpecialTrainingId.
    /// </summary>
    public void unShowSpecialTrainingList(GameObject go, PointerEventData eventData)
    {
        UI_Seq1.gameObject.SetActive(true);
        UI_Seq2.gameObject.SetActive(false);
        UI_Seq4.gameObject.SetActive(false);
        UI_Seq1.GetComponent<Animator>().Play("PopUp6");
        showSelectSpecialTraining();
    }



    /// <summary>
    /// Vertical list: the content height is the larger of its current height and (h + 5) × count.
    /// Widgets are anchored top-center at y = -h/2 - i(h + 5); with h = 100 they sit at -50, -155
    /// and -260.
    /// </summary>
    private void createSpecialTrainingList()  //according to the unlockSpecialTrainingConfig to create the speciallist
    {
        float widget_height = list_specialTraining_widget.GetComponent<RectTransform>().rect.height;
        float widget_width = list_specialTraining_widget.GetComponent<RectTransform>().rect.width + 5;
        List<specialTraining_config> sureList = list_specialTraining.getUnlockSpecialTrainingList();
        int list_count = sureList.Count;
        float start_y = 5;
        float start_x = 5;
        float space = 5;
        Vector2 scrollView_content_rectTransform_size = scroll_view_content.GetComponent<RectTransform>().sizeDelta;
        float widget_num = Mathf.Max(scrollView_content_rectTransform_size.y, (widget_height + space) * sureList.Count);
        scroll_view_content.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollView_content_rectTransform_size.x, widget_num);
        for (int i = 0; i < list_count; i++)
        {
            GameObject addedObj = Instantiate(list_specialTraining_widget) as GameObject;
            addedObj.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1f);
            addedObj.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1f);
            addedObj.transform.localPosition = new Vector3(0f, -widget_height / 2 - i * (widget_height + space), 0f);
            // With worldPositionStays false, the local position set above is kept relative to the
            // content.
            addedObj.transform.SetParent(scroll_view_content.transform, false);
            addedObj.GetComponent<list_specialTraining>().initWithData(sureList[i], this);
            addedObj.GetComponent<list_specialTraining>().checkRedPoint(sureList[i].id);
        }

    }

    /// <summary>
    /// Horizontal list of free players, ordered by refreshPlayerListOrder. The width is the larger
    /// of the current width and (w + 5) × n, the content shifts right by half that width, and
    /// widget i sits at x = w/2 + i(w + 5) from the left edge.
    /// </summary>
    private void createPlayerList()
    {
        all_player_list = new List<list_player_2>();
        Vector2 scrollView_content_rectTransform_size = scroll_view_content_player.GetComponent<RectTransform>().sizeDelta;
        List<RoleAnimation> freePlayerList = clubController.getFreePlayerList();

        RoleManage.refreshPlayerListOrder(freePlayerList);

        int list_count = freePlayerList.Count;
        float widget_width = list_player_widget.GetComponent<RectTransform>().rect.width;
        float space = 5f;
        float widget_num = Mathf.Max(scrollView_content_rectTransform_size.x, (widget_width + space) * list_count);
        scroll_view_content_player.GetComponent<RectTransform>().sizeDelta = new Vector2(widget_num, scrollView_content_rectTransform_size.y);
        scroll_view_content_player.transform.localPosition = new Vector3(widget_num / 2, 0f, 0f);
        for (int i = 0; i < list_count; i++)
        {
            RoleAnimation drama = freePlayerList[i];
            GameObject addedObj = Instantiate(list_player_widget) as GameObject;
            list_player_2 player = addedObj.GetComponent<list_player_2>();
            player.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.5f);
            player.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0.5f);
            player.transform.localPosition = new Vector3(widget_width / 2 + i * (widget_width + space), 0, 0f);
            player.transform.SetParent(scroll_view_content_player.transform, false);
            player.initWithData(this, drama);
            all_player_list.Add(player);
        }
    }

    /// <summary>
    /// Replaces the previous widget (the scene placeholder on the first call) with a non-selectable
    /// one for lastSpecialTrainingId. It then copies the config's strength cost and shows the
    /// duration.
    /// </summary>
    public void showSelectSpecialTraining()
    {
        if (select_specialTraining != null)
        {
            Destroy(select_specialTraining);
        }
        select_specialTraining = Instantiate(list_specialTraining_widget) as GameObject;
        // SetParent keeps world values here, so the local position and scale are set explicitly
        // afterwards.
        select_specialTraining.transform.SetParent(UI_Seq1.transform);
        select_specialTraining.transform.SetAsFirstSibling();
        select_specialTraining.transform.localPosition = new Vector3(0, -154f, 0);
        select_specialTraining.transform.localScale = Vector3.one;

        select_specialTraining.GetComponent<list_specialTraining>().canSelected=false;
        select_specialTraining.GetComponent<list_specialTraining>().initWithData(clubController.lastSpecialTrainingId, this);
        select_specialTraining.GetComponent<list_specialTraining>().checkRedPoint();
        updateArrowWithNew(select_specialTraining.transform);
        EventTriggerListener.Get(select_specialTraining).onClick = showSpecialTrainingList;
        consume_strength = select_specialTraining.GetComponent<list_specialTraining>().attribute.consume_player_strength;
        float time = select_specialTraining.GetComponent<list_specialTraining>().attribute.consume_time;

        // Minutes are time / eachHourTime × 60 × (1 - reduce), truncated; for a time of two hours'
        // worth and a reduce of 0.25 this gives 90.
        TotalTimeText.text = CommonManage.timeFormatHMS(
            (int)(time / ClubController.eachHourTime * 60f * (1 - clubController.staffWorkTimeReduce))
        );
    }

    /// <summary>
    /// Rebuilds the main-panel heads. While a job runs, every remembered id is kept; otherwise
    /// players already dispatched to some work are dropped.
    /// </summary>
    public void showSelectPlayer()
    {
        //删除
        if (select_head_image_list.Count > 0)
        {
            foreach (GameObject g in select_head_image_list){
                Destroy(g);
            }
        }
        select_head_image_list.Clear();
        selectIdList.Clear();

        if(current_work_staff != null){
            foreach (int roleId in clubController.lastSpecialTrainingRoleList){
                selectIdList.Add(roleId);
            }
        }else{
            foreach (int roleId in clubController.lastSpecialTrainingRoleList)
            {
                if (!RoleManage.isDispatchWorking(roleId))
                {
                    selectIdList.Add(roleId);
                }
            }
        }
        select_player_count = selectIdList.Count;
            
        if (selectIdList.Count > 0)
        {
            List<RoleAttribute> roleAttributeList = clubController.getRoleAttributeListByRoleId(selectIdList);
            int k = 0;
            foreach(RoleAttribute roleAttribute in roleAttributeList){
                k++;
                GameObject headImage =null;
                // Only the first three roles get a frame; a fourth or later entry adds null to the
                // list.
                switch (k)
                {
                    case 1:
                        headImage = UIController.createHeadImage(roleAttribute, head1);
                        break;
                    case 2:
                        headImage = UIController.createHeadImage(roleAttribute, head2);
                        break;
                    case 3:
                        headImage = UIController.createHeadImage(roleAttribute, head3);
                        break;
                }
                select_head_image_list.Add(headImage);
            }
        }

    }

    /// <summary>
    /// Refreshes the selection from the picker first, then redraws one head per selected id into
    /// headList in order.
    /// </summary>
    public void showSelectPlayerImmediately()
    {
        selectSomePlayer();
        //删除
        if (player_head_list.Count > 0)
        {
            foreach (player_head g in player_head_list)
            {
                Destroy(g.gameObject);
            }
        }
        player_head_list.Clear();

        if (clubController.lastSpecialTrainingRoleList.Count > 0)
        {

            List<RoleAttribute> roleAttributeList = clubController.getRoleAttributeListByRoleId(clubController.lastSpecialTrainingRoleList);
            int i = 0;
            foreach (RoleAttribute staff in roleAttributeList)
            {

                GameObject headImage = UIController.createHeadImage(staff, headList[i]);
                i++;
                player_head_list.Add(headImage.GetComponent<player_head>());

            }

        }


        // Guide 3: after one pick it points at the second player widget, and after two it points
        // at the submit button.
        if (GuideManage.isNotDoneGuide(3))
        {
            if(player_head_list.Count == 1){
                showGuideFinger(all_player_list[1].gameObject,0.5f);
            }else if(player_head_list.Count == 2){
                showGuideFinger(submitPlayerButton.gameObject,0.5f);
            }
        }
    }

    /// <summary>
    /// Fails as soon as any selected player's strength is below consume_strength.
    /// </summary>
    private bool checkConsumeStrength()
    {
        foreach (list_player_2 player in all_player_list)
        {
            if (player.isSelected() &&
                player.role.roleInfo.attribute.strength < consume_strength)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Fails if any selected role is currently on a dispatch job.
    /// </summary>
    private bool checkFreeWork(){
        List<RoleAnimation> roleList = clubController.getRoleAnimationListByRoleId(selectIdList);
        foreach (RoleAnimation role in roleList)
        {
            if (RoleManage.isDispatchWorking(role))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks run in order: time left, an empty selection, busy players, then the resource cost.
    /// The first failure shows its tip and returns false, and nothing is dispatched or deducted
    /// until all checks pass.
    /// </summary>
    public bool onStart()
    {
        specialTraining_config workAttribute = select_specialTraining.GetComponent<list_specialTraining>().attribute;

        if (!checkLeftTimeEnough()){
            return false;   
        }

        if (selectIdList.Count == 0)
        {
            TipsManage.showDisappearTips(4,string.Empty,string.Empty,true,1.5f);
            return false;
        }

        if (!checkFreeWork())
        {
            TipsManage.showDisappearTips("Please re select the player.", 1.5f);
            return false;

        }

        // The cost is the config count × (1 + skill 109 of the will-work staff), rounded; for
        // example 10 with -0.2 gives 8.
        int consume_count = Mathf.RoundToInt( workAttribute.consume_count * (1 + SkillManage.getSkillValue(109,ClubController.singleton.getWillWorkStaff().roleInfo.attribute))); //总监技能 -w-c

        // Consume types 1, 2 and 3 map to organization, guide and manage ability; any other type
        // costs nothing.
        if (workAttribute.consume_type == 1)
        {
            if (clubController.OrganizationAbility < consume_count)
            {
                TipsManage.showDisappearTips(5,string.Empty,string.Empty,true,1.5f);
                return false;

            }

        }
        else if (workAttribute.consume_type == 2)
        {
            if (clubController.GuideAbility < consume_count)
            {
                TipsManage.showDisappearTips(6,string.Empty,string.Empty,true,1.5f);
                return false;

            }

        }
        else if (workAttribute.consume_type == 3)
        {
            if (clubController.ManageAbility < consume_count)
            {
                TipsManage.showDisappearTips(7,string.Empty,string.Empty,true,1.5f);
                return false;

            }
        }




        // Player i goes to meeting-room position i, so that list needs an entry for every selected
        // player.
        int i = 0;
        foreach (int roleId in selectIdList)
        {
            clubController.getRoleAnimationById(roleId, RoleType.player).gotoWork(workType.SpecialTraining,
                 ClubController.meetingRoomTransformList[i].position, 1);
            i++;
        }


        if (workAttribute.consume_type == 1)
        {
            clubController.addOrganizationAbility(-consume_count);
        }
        else if (workAttribute.consume_type == 2)
        {
            clubController.addGuideAbility(-consume_count);
        }
        else if (workAttribute.consume_type == 3)
        {
            clubController.addManageAbility(-consume_count);
        }

        RoleAnimation willWorkStaff = clubController.getWillWorkStaff();
        willWorkStaff.gotoWork(workType.SpecialTraining);
        // Stores the work type, config id and duration on the staff; checkWorkPercent later reads
        // the percent from this.
        willWorkStaff.roleInfo.setWorkTypeAndTime(workType.SpecialTraining, workAttribute.id, workAttribute.consume_time);

        // The roster becomes both the running job's players and the default selection for the next
        // opening.
        clubController.currentSpecialTrainingRoleList = selectIdList;
        clubController.lastSpecialTrainingRoleList = selectIdList;

        if (clubController.isNightTime())
        {
            NightWorkManage.refreshWorkQueue();
        }

        AimsManage.tryDoneAims(3, 1);

        // A restart closes through onCompleteClose so that the guide's finish event still fires.
        if(isRestart){
            onCompleteClose(null,null);
        }else{
            DestroyUI();
        }

        return true;
    }

    List<RoleAttribute> workPlayerAttributeList = new List<RoleAttribute>();


    /// <summary>
    /// The cap is talent coefficient × the role's attribute coefficient × trainAttMaxCoefficient;
    /// the headroom is the cap minus the trained amount, floored at 0. The gain is max × addCoe ×
    /// 0.1, and any part above the headroom counts at 10%: max 20 and addCoe 5 give 10, and with a
    /// headroom of 4 that becomes 4 + 6 × 0.1 = 4.6.
    /// </summary>
    public float getAddAttribute(int roleid, int attributeId, int addCoe)
    {
        float addValue = 0;
        RoleAttribute player = clubController.getRoleAttributeByRoleId(roleid, RoleType.player);
        float maxAttribute = RoleManage.getTalentAttCoefficient(player) * (RoleManage.getAttributeCoefficientList(roleid)[attributeId - 1]);
        float trainAtt = player.attTrainList[attributeId - 1];
        float maxTrainAtt = maxAttribute * RoleManage.trainAttMaxCoefficient;
        float canBeAddedNum = maxTrainAtt - trainAtt;
        if (canBeAddedNum < 0) canBeAddedNum = 0;
        float extraAdd = 0;
        addValue = maxAttribute * addCoe * 0.1f;

        if (addValue > canBeAddedNum)
        {
            extraAdd = addValue - canBeAddedNum;
            addValue = canBeAddedNum;
        }

        return addValue + extraAdd * 0.1f;
    }

    /// <summary>
    /// Closes the panel and then raises the FinishSpecialTraining guide event.
    /// </summary>
    public void onCompleteClose(GameObject go, PointerEventData eventData)
    {
        DestroyUI();
        GuideManage.triggerEvent(GuideEvent.FinishSpecialTraining, null,null);
    }

    /// <summary>
    /// Closes the panel and also calls onCloseUiDayWork.
    /// </summary>
    public void onClose(GameObject go, PointerEventData eventData)
    {
        DestroyUI();
        onCloseUiDayWork();
    }

    public void onReturn(GameObject go, PointerEventData eventData)
    {
        unShowSpecialTrainingList(go, eventData);
    }

    /// <summary>
    /// Set only by onCompleteRestart; it makes onStart close through onCompleteClose.
    /// </summary>
    private bool isRestart = false;

    /// <summary>
    /// Compares the displayed training's consume_time against CommonManage's remaining work time
    /// and shows tip 3 when it is not enough.
    /// </summary>
    private bool checkLeftTimeEnough(){
        specialTraining_config workAttribute = select_specialTraining.GetComponent<list_specialTraining>().attribute;

        if (!CommonManage.isWorkTimeEnough(workAttribute.consume_time))
        {
            TipsManage.showDisappearTips(3,string.Empty,string.Empty,true,1.5f);
            return false;
        }
        return true;
    }

    /// <summary>
    /// After the time check it marks a restart, re-evaluates the job state and returns to the main
    /// panel with the picker's selection, ready for onStart.
    /// </summary>
    public void onCompleteRestart(GameObject go, PointerEventData eventData)
    {
        if(!checkLeftTimeEnough()){
            return;
        }
        isRestart = true;
        checkWorkPercent();
        submitPlayerList();
    }

    /// <summary>
    /// The local list shadows the field of the same name; only
    /// clubController.currentSpecialTrainingRoleList is replaced.
    /// </summary>
    private void updateCurrentWorkPlayer(){
        //只保留还存在的
        List<int> selectIdList = new List<int>();
        foreach(int roleId in clubController.currentSpecialTrainingRoleList){
            if(clubController.getRoleAnimationById(roleId,RoleType.player) != null){
                selectIdList.Add(roleId);
            }
        }
        clubController.currentSpecialTrainingRoleList = selectIdList;
    }


}
