/*
 * Runs the business-activity panel: the player picks an activity and up to three free players,
 * starts the job, and later sees the results screen. Awake loads the row prefabs, binds the
 * buttons and builds sub-panels 1–4. Panel 1 is the summary, 2 the activity list, 3 the player
 * picker and 4 the results. The selection lives in the club controller's role-id lists, which
 * onStart hands to the working staff member. showComplete later reads those lists back to grant
 * reputation, professional points, fans and activity experience. current_work_id is nonzero while
 * a job is running and then blocks both pickers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;


public class UI_BusinessActivities : UI_Base
{
    /// <summary>
    /// startButton calls onStart. The other buttons are wired through EventTriggerListener in
    /// Awake; closeButton2 gets no handler here.
    /// </summary>
    public Button startButton;
    public Button completeButton;
    public Button reStartButton;
    public Button closeButton;
    public Button closeButton1;
    public Button closeButton2;

    /// <summary>
    /// Its fillAmount shows how much of the running job's time has passed. Awake sets it only when
    /// a staff member is already working.
    /// </summary>
    public Image ProgressBarImage;
    public GameObject ProgressBar;

    public Text timeText;
    public GameObject TimeObject;

    public Text TotalTimeText;

    public Image bgImage;
    /// <summary>
    /// Plays the results animations in showComplete. The "CompleteOne" variant replaces the default
    /// one at the maximum level and for level 2 in the experience version.
    /// </summary>
    public Animator compeleteAnimator;

    public team_logo teamLogo;

    public Text unlockTipsText;
    public Text reStartConsumeText;

    private Transform UI_BusinessActivities1;
    private Transform UI_BusinessActivities2;
    private Transform UI_BusinessActivities3;
    private Transform UI_BusinessActivities4;

    private GameObject scroll_view_content;
    private GameObject business_activities_widget;

    private GameObject scroll_view_content_player;
    private GameObject list_player_1;

    /// <summary>
    /// Fixed head slots on the summary panel; showSelectPlayer fills them in order, one slot for
    /// each of the first three selected players.
    /// </summary>
    public Transform head1;
    public Transform head2;
    public Transform head3;

    /// <summary>
    /// Head slots in the player picker, indexed by selection order. The selection must not be
    /// larger than this array, or showSelectPlayerImmediately runs past its end.
    /// </summary>
    public Transform[] headList;
    /// <summary>
    /// Heads built by showSelectPlayerImmediately, destroyed and rebuilt on each call.
    /// </summary>
    private List<player_head> player_head_list = new List<player_head>();

    private Image expImage;

    public int select_player_count = 0;
    /// <summary>
    /// One row for each free player, built by createPlayerList. Reading its toggles is the only way
    /// the selection gets into the club controller.
    /// </summary>
    private List<list_player_1> all_player_list;
    /// <summary>
    /// Filled in showComplete with the attributes of each player who finished the job.
    /// </summary>
    private List<RoleAttribute> workPlayerAttributeList = new List<RoleAttribute>();

    /// <summary>
    /// Heads built by showSelectPlayer; they are destroyed before each rebuild so the slots do not
    /// stack.
    /// </summary>
    private List<GameObject> select_head_image_list;

    /// <summary>
    /// Role ids that onStart will send to work. While no job runs, ids of players already on
    /// dispatch work are left out.
    /// </summary>
    private List<int> selectIdList = new List<int>();

    private GameObject select_business_activity;
    /// <summary>
    /// Compared against each selected row's strength in checkConsumeStrength.
    /// </summary>
    public int consume_strength = 0;
    /// <summary>
    /// Duration of the chosen activity as set by showSelectActivity: the activity's base time plus
    /// eachHourTime times the staff member's skill 28 value.
    /// </summary>
    public float consume_time = 0f;
    /// <summary>
    /// Organization ability that onStart deducts, taken from the selected activity widget.
    /// </summary>
    int consume_points = 0;

    private RoleAnimation current_work_staff;
    /// <summary>
    /// 0 means no job is running. Otherwise it holds the running activity's work id, which also
    /// picks the config and unlock level in showComplete.
    /// </summary>
    private int current_work_id = 0;

    /// <summary>
    /// Config of the finished activity, fetched before the experience gain. setExpPencent fetches
    /// it again at level-up so the new level's sprite is shown.
    /// </summary>
    private business_activities_config config;
    private bool isLevelUp = false;

    public override void Start()
    {
        base.Start();
        // Called with 0f when the panel opens.
        showGrayFloor(0f);
    }

    public override void Awake()
    {
        base.Awake();
        // The two row prefabs that createActivityList and createPlayerList clone.
        business_activities_widget = (GameObject)Resources.Load("Prefabs/UI/widget/daywork/business_activities");
        list_player_1 = (GameObject)Resources.Load("Prefabs/UI/widget/daywork/list_player_1");



        // These child paths must match the prefab layout, because Find returns null for a missing
        // child and .gameObject would then throw.
        scroll_view_content = transform.Find("UI_BusinessActivities2/Scroll View/Viewport/Content").gameObject;
        scroll_view_content_player = transform.Find("UI_BusinessActivities3/Scroll View/Viewport/Content").gameObject;
        select_business_activity = transform.Find("UI_BusinessActivities1/business_activities").gameObject;
        UI_BusinessActivities1 = transform.Find("UI_BusinessActivities1");
        UI_BusinessActivities2 = transform.Find("UI_BusinessActivities2");
        UI_BusinessActivities3 = transform.Find("UI_BusinessActivities3");
        UI_BusinessActivities4 = transform.Find("UI_BusinessActivities4");

        startButton.onClick.AddListener(() => {
            onStart();
            });

        EventTriggerListener.Get(reStartButton.gameObject).onClick = onCompleteRestart;

        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        EventTriggerListener.Get(closeButton1.gameObject).onClick = onReturn;
        EventTriggerListener.Get(completeButton.gameObject).onClick =  onCompleteClose;

        // Hides panel 4's background image and turns it back on after 2 seconds of unscaled time,
        // so it ignores timeScale.
        UI_BusinessActivities4.GetComponent<Image>().enabled = false;
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate ()
        {
            UI_BusinessActivities4.GetComponent<Image>().enabled = true;
        },2f));

        EventTriggerListener.Get(head1.gameObject).onClick = showPlayerList;
        EventTriggerListener.Get(head2.gameObject).onClick = showPlayerList;
        EventTriggerListener.Get(head3.gameObject).onClick = showPlayerList;
        EventTriggerListener.Get(select_business_activity).onClick = showActivityList;

        select_head_image_list = new List<GameObject>();

        ProgressBarImage.fillAmount = 0;

        // Must run before showSelectActivity, which reads getWillWorkStaff() to work out the
        // duration. If a staff member is already on a business activity, that staff member becomes
        // the will-work staff.
        current_work_staff = clubController.getStaffByWorkType(workType.BusinessActivity);
        if (current_work_staff != null)
            clubController.setWillWorkStaff(current_work_staff);

        // Builds the summary first, then the activity and player lists. The selected ids therefore
        // come from the club lists left by earlier sessions, before any row toggles are read.
        showSelectActivity();
        showSelectPlayer();
        createActivityList();
        createPlayerList();
        // Running-job view: the progress bar and remaining time replace the total-time text, and
        // the start button is hidden so the same job cannot be started twice.
        if (current_work_staff != null)
        {
            TimeObject.SetActive(false);
            ProgressBar.SetActive(true);
            current_work_id = current_work_staff.roleInfo.attribute.work_id;
            ProgressBarImage.fillAmount = current_work_staff.roleInfo.getWorkTimePercent();
            timeText.text = current_work_staff.roleInfo.getLeftWorkTime();
            startButton.gameObject.SetActive(false);

            ProgressBar.transform.Find("Clock1/Image").GetComponent<Animator>().Play("Clock");

        }
        else
        {
            TimeObject.SetActive(true);
            ProgressBar.SetActive(false);
        }

    }

    /// <summary>
    /// Completes the running job. It hides the summary, shows panel 4, grants stats and experience,
    /// and animates the level bar. It dereferences current_work_staff at the end, so it needs a
    /// staff member still assigned to the job.
    /// </summary>
    public void showComplete()
    {
        UI_BusinessActivities1.gameObject.SetActive(false);
        UI_BusinessActivities4.gameObject.SetActive(true);

        teamLogo.initWithData(clubController.teamLogoData);

        compeleteAnimator.Play("BusinessActivitiesComplete",0,0f);

        int rewardReputation = 0;
        int count = 0;
        // Keys 1, 2 and 3 gather the team's skill 85, 84 and 83 sums. Each is passed as the second
        // argument to addReputation, addProfessional and addFans.
        Dictionary<int, float> busBonus = new Dictionary<int,float>();
        busBonus.Add(1, 0f);
        busBonus.Add(2, 0f);
        busBonus.Add(3, 0f);

        // Drops ids that no longer resolve to a player, so the loop below never dereferences a
        // null RoleAnimation.
        updateCurrentWorkPlayer();

        foreach (int roleId in clubController.currentBusinessActivitiesRoleList)
        {
            RoleAnimation roleAni = clubController.getRoleAnimationById(roleId, RoleType.player);
            workPlayerAttributeList.Add(roleAni.roleInfo.attribute);
            roleAni.doWorkAfterDispatch();

            count++;
            rewardReputation += roleAni.roleInfo.attribute.popularity;
            busBonus[1] += SkillManage.getSkillValue(85,roleAni.roleInfo.attribute);//敬业度
            busBonus[2] += SkillManage.getSkillValue(84, roleAni.roleInfo.attribute);//专业度
            busBonus[3] += SkillManage.getSkillValue(83, roleAni.roleInfo.attribute);//亲和力

            // Skill 122 and 123 values are rounded and added to the player's vitality and spirit.
            int vitality = Mathf.RoundToInt(SkillManage.getSkillValue(122,roleAni.roleInfo.attribute));
            int spirit = Mathf.RoundToInt(SkillManage.getSkillValue(123, roleAni.roleInfo.attribute));

            roleAni.roleInfo.attribute.addVitality(vitality, 0);
            roleAni.roleInfo.attribute.addSpirit(spirit, 0);
        }

        ClubController.arriveBus();

        // Read before UnlockManage.addExp below, so config.exp is the experience from before this
        // reward.
        config = business_activities.getActivityConfig(current_work_id, UnlockManage.getUnlockLevel(current_work_id));

        int resultRep = 0;
        int id = 0;
        // id counts how many reward kinds the config grants (1 to 3) and picks which Image_reward
        // layout group is used. Each base reward is multiplied by (1 + 0.1 × totalPopularity^0.55)
        // and by count/3. Example: base 100, popularity 0, 3 players → 100; with 2 players → about
        // 66.7.
        if (config.rewardReputation > 0)
        {
            id++;
            resultRep = clubController.addReputation(config.rewardReputation * (1 + 0.1f * Mathf.Pow(rewardReputation, 0.55f)) * (count / 3f), busBonus[1]);
        }

        int resultPro = 0;
        if (config.rewardProfessional > 0)
        {
            id++;
            resultPro = clubController.addProfessional(config.rewardProfessional * (1 + 0.1f * Mathf.Pow(rewardReputation, 0.55f)) * (count / 3f), busBonus[2]);
        }
        int resultFans = 0;
        if (config.rewardFans > 0)
        {
            id++;
            // Fans use 10 + popularity^0.55 instead of 1 + 0.1 × popularity^0.55. With popularity
            // 0 and 3 players, a base of 5 gives 50.
            resultFans = clubController.addFans(config.rewardFans * (10 + 1f * Mathf.Pow(rewardReputation, 0.55f)) * (count / 3f), busBonus[3]);
        }
        
        UI_BusinessActivities4.Find("Image1/Text").GetComponent<Text>().text = clubController.teamName;

        // index numbers the slots inside the chosen group, and only rewards that came out positive
        // take one. Example: reputation and fans configured, so id = 2; reputation goes to
        // Image_reward2_1 and fans to Image_reward2_2.
        int index = 1;
        if (resultRep > 0)
        {
            UI_BusinessActivities4.Find("Image1/Image_reward"+id + "_" + index).gameObject.SetActive(true);
            UI_BusinessActivities4.Find("Image1/Image_reward" + id + "_" + index + "/Text").GetComponent<Text>().text = "+"+resultRep.ToString();
            UI_BusinessActivities4.Find("Image1/Image_reward" + id + "_" + index + "/Image").GetComponent<Image>().sprite = ResManage.getRewardSprite(1);
            index++;
        }
        if (resultPro > 0)
        {
            UI_BusinessActivities4.Find("Image1/Image_reward" + id + "_" + index).gameObject.SetActive(true);
            UI_BusinessActivities4.Find("Image1/Image_reward" + id + "_" + index + "/Text").GetComponent<Text>().text = "+" + resultPro.ToString();
            UI_BusinessActivities4.Find("Image1/Image_reward" + id + "_" + index + "/Image").GetComponent<Image>().sprite = ResManage.getRewardSprite(2);
            index++;
        }
        if (resultFans > 0)
        {
            UI_BusinessActivities4.Find("Image1/Image_reward" + id + "_" + index).gameObject.SetActive(true);
            UI_BusinessActivities4.Find("Image1/Image_reward" + id + "_" + index + "/Text").GetComponent<Text>().text = "+" + resultFans.ToString();
            UI_BusinessActivities4.Find("Image1/Image_reward" + id + "_" + index + "/Image").GetComponent<Image>().sprite = ResManage.getRewardSprite(3);
            index++;
        }

        int provideExp = config.provideExp;
        // In the experience version a level-2 activity gives no experience.
        if (config.level == 2 && ConfigManage.isExperienceVersion)
        {
            compeleteAnimator.Play("BusinessActivitiesCompleteOne", 0, 0f);
            provideExp = 0;
        }
        else if (config.level == UnlockManage.maxBusinessLevel)
        {
            compeleteAnimator.Play("BusinessActivitiesCompleteOne", 0, 0f);
        }
        UnlockManage.addExp(current_work_id, provideExp);
        expImage = UI_BusinessActivities4.Find("Image2/Image_level/Image_exp").GetComponent<Image>();

        // Example: exp 40, upExp 100, provideExp 80 → the bar starts at 0.4 and the target 1.2 is
        // clamped to 1, which triggers the level-up path in setExpPencent.
        float expPercent = config.exp * 1f / config.upExp;
        float targetPercent = (config.exp + provideExp) * 1f / config.upExp;
        if (targetPercent > 1f)
        {
            targetPercent = 1f;
        }
        UI_BusinessActivities4.Find("Image2/Text").GetComponent<Text>().text = CommonManage.getLanguageByID(config.nameId);
        // levelup_unlock holds the string "0" when leveling up unlocks nothing. In that case the
        // description is cleared.
        if (config.levelup_unlock != "0")
        {
            UI_BusinessActivities4.Find("Image2/Text_desc").GetComponent<Text>().text = CommonManage.getLanguageByID("UI_words_148") +"\n"+ CommonManage.getLanguageByID(config.levelup_unlock_id);
        }
        else
        {
            UI_BusinessActivities4.Find("Image2/Text_desc").GetComponent<Text>().text = string.Empty;
        }
        // Sprites are indexed from level 1, so level 1 uses element 0.
        UI_BusinessActivities4.Find("Image2/Image_level/Image").GetComponent<Image>().sprite = uiController.activityLevelSprites[config.level-1];
        expImage.fillAmount = expPercent;

        // After a 1 s delay the bar tweens from the old percentage to the target over 1 s.
        // SetUpdate(true) keeps it independent of timeScale.
        DOTween.To(() => expPercent, x => expPercent = x, targetPercent, 1.0f).SetUpdate(true).OnUpdate(()=>setExpPencent(expPercent)).SetDelay(1f);

        // Runs last, after every reward line has been shown.
        current_work_staff.roleInfo.endWorkTime();

        
    }

    /// <summary>
    /// Called on every tween update. The exact 1f test is met only when the tween ends on a clamped
    /// or exact full bar. Then the config is fetched again for the new unlock level, the LevelUp
    /// animation plays, and after about 0.58 s the level sprite swaps and the bar empties.
    /// </summary>
    private void setExpPencent(float percent)
    {
        expImage.fillAmount = percent;
        if (percent == 1f)
        {
            config = business_activities.getActivityConfig(current_work_id, UnlockManage.getUnlockLevel(current_work_id));
            isLevelUp = true;
            UI_BusinessActivities4.Find("Image2/Image_level").GetComponent<Animator>().Play("LevelUp", 0, 0f);
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate ()
            {
                UI_BusinessActivities4.Find("Image2/Image_level/Image").GetComponent<Image>().sprite = uiController.activityLevelSprites[config.level-1];
                expImage.fillAmount = 0f;
            }, 0.35f / 0.6f));
        }
    }


    /// <summary>
    /// Opens the player picker unless a job is running, and redraws its heads from the current row
    /// toggles.
    /// </summary>
    public void showPlayerList(GameObject go, PointerEventData eventData)
    {
        if (current_work_id != 0)
            return;
        UI_BusinessActivities1.gameObject.SetActive(false);
        UI_BusinessActivities3.gameObject.SetActive(true);
        UI_BusinessActivities3.GetComponent<Animator>().Play("PopUp6");
        showSelectPlayerImmediately();
    }

    public void unShowPlayerList(GameObject go, PointerEventData eventData)
    {
        UI_BusinessActivities1.gameObject.SetActive(true);
        UI_BusinessActivities3.gameObject.SetActive(false);
        UI_BusinessActivities1.GetComponent<Animator>().Play("PopUp6");
    }

    /// <summary>
    /// Copies the toggles into the club list, then redraws the summary heads from that list before
    /// going back to panel 1.
    /// </summary>
    public void submitPlayerList()
    {
        selectSomePlayer();
        showSelectPlayer();
        UI_BusinessActivities1.gameObject.SetActive(true);
        UI_BusinessActivities3.gameObject.SetActive(false);
        UI_BusinessActivities1.GetComponent<Animator>().Play("PopUp6");
    }

    /// <summary>
    /// Rebuilds businessActivitiesRoleList from scratch in row order, so players who were unticked
    /// are removed.
    /// </summary>
    public void selectSomePlayer()
    {
        clubController.businessActivitiesRoleList.Clear();
        foreach (list_player_1 list_player in all_player_list)
        {
            if (list_player.isSelected())
            {
                clubController.businessActivitiesRoleList.Add(list_player.getRoleid());
            }
        }
    }

    /// <summary>
    /// Blocked while a job runs. Opening the list also clears the red point for newly unlocked
    /// activities.
    /// </summary>
    public void showActivityList(GameObject go, PointerEventData eventData)
    { 
        if (current_work_id != 0)
            return;
        UI_BusinessActivities1.gameObject.SetActive(false);
        UI_BusinessActivities2.gameObject.SetActive(true);
        UI_BusinessActivities2.GetComponent<Animator>().Play("PopUp6");

        RedPointManage.clearRedPoint(redPointType.UnlockBusinessActivities);

        
    }

    public void unShowActivityList(GameObject go, PointerEventData eventData)
    {
        UI_BusinessActivities1.gameObject.SetActive(true);
        UI_BusinessActivities2.gameObject.SetActive(false);
        UI_BusinessActivities1.GetComponent<Animator>().Play("PopUp6");
        // Recomputes duration, cost and tips, because a different activity may have been picked in
        // panel 2.
        showSelectActivity();
    }

    /// <summary>
    /// Stacks one widget per unlocked activity in a single column. Height = 5 + rows ×
    /// (widgetHeight + 5) + 5; for example 3 rows of height 100 give 325. Row i's offset is
    /// height/2 − widgetHeight/2 − 5 − i × (widgetHeight + 5), so row 0 sits at 107.5 in that
    /// example.
    /// </summary>
    private void createActivityList()
    {
        float widgetHeight = business_activities_widget.GetComponent<RectTransform>().rect.height;
        float widgetWidth = business_activities_widget.GetComponent<RectTransform>().rect.width + 5f;

        List<unlockConfig> activities = UnlockManage.getUnlcokBusinessList();

        int row = activities.Count;

        float beginY = 5f;
        float endY = 5f;
        float rowPadding = 5f;
        float contentHeight = beginY + row * (widgetHeight + rowPadding) + endY;

        scroll_view_content.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll_view_content.GetComponent<RectTransform>().sizeDelta.x, contentHeight);
        for (int i = 0; i < row; i++)
        {
            unlockConfig config = activities[i];

            GameObject go = Instantiate(business_activities_widget);
            go.transform.SetParent(scroll_view_content.transform, false);
            //遍历节点的摆放位置计算
            go.transform.Translate(new Vector3(widgetWidth / 2f, contentHeight / 2f - (widgetHeight) / 2f - beginY - i * (widgetHeight + rowPadding), 0));

            go.GetComponent<business_activities>().initWithData(config.id, this);
             go.GetComponent<business_activities>().checkRedPoint(config.id);
        }

    }

    /// <summary>
    /// Lays out free players two per row: even indices in the left column at width/2, odd ones at
    /// 1.5 × width + 10. The width already includes 5 of padding. Rows = ceil(count/2), so 5
    /// players give 3 rows. i/2 is integer division, so Floor adds nothing.
    /// </summary>
    private void createPlayerList()
    {
        all_player_list = new List<list_player_1>();
        float widgetHeight = list_player_1.GetComponent<RectTransform>().rect.height;
        float widgetWidth = list_player_1.GetComponent<RectTransform>().rect.width + 5f;

        List<RoleAnimation> haveList = clubController.getFreePlayerList();

        // The list is reordered before the rows are built, so the row order follows that sort.
        RoleManage.refreshPlayerListOrder(haveList);



        int row = haveList.Count;
        float beginY = 5f;
        float endY = 5f;
        float rowPadding = 10f;
        float myPadding = 5f;
        float contentHeight = beginY + Mathf.Ceil(row / 2f) * (widgetHeight + myPadding) + endY;

        scroll_view_content_player.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll_view_content_player.GetComponent<RectTransform>().sizeDelta.x, contentHeight);
        for (int i = 0; i < row; i++)
        {
            RoleAnimation role = haveList[i];
            list_player_1 list = Instantiate(list_player_1).GetComponent<list_player_1>();
            list.transform.SetParent(scroll_view_content_player.transform, false);

            if (i % 2 == 0)
            {
                list.transform.Translate(new Vector3(widgetWidth / 2f, contentHeight / 2f - (widgetHeight) / 2f - beginY - Mathf.Floor(i / 2) * (widgetHeight + myPadding), 0));
            }
            else
            {
                list.transform.Translate(new Vector3(widgetWidth / 2f * 3f + rowPadding, contentHeight / 2f - (widgetHeight) / 2f - beginY - Mathf.Floor(i / 2) * (widgetHeight + myPadding), 0));
            }

            list.initWithData(this, role.roleInfo.attribute);
            all_player_list.Add(list);
        }
    }

    /// <summary>
    /// Shows the activity stored in clubController.businessActivityId and refreshes the fields that
    /// onStart and the restart button rely on. It needs a will-work staff member, because the
    /// duration adds that staff member's skill 28 value.
    /// </summary>
    public void showSelectActivity()
    {

        select_business_activity.GetComponent<business_activities>().canSelected = false;
        select_business_activity.GetComponent<business_activities>().initWithData(clubController.businessActivityId, this);
        select_business_activity.GetComponent<business_activities>().checkRedPoint(0);
        updateArrowWithNew(select_business_activity.transform);

        business_activities_config business_activity = select_business_activity.GetComponent<business_activities>().attribute;

        consume_points = select_business_activity.GetComponent<business_activities>().consumePoints;

        consume_time = business_activity.consume_time + ClubController.eachHourTime * SkillManage.getSkillValue(28, clubController.getWillWorkStaff().roleInfo.attribute);

        // Converts game time into hours × 60 and scales it by (1 − staffWorkTimeReduce). Example:
        // a duration of 2 × eachHourTime with a reduction of 0.25 → 90.
        TotalTimeText.text = CommonManage.timeFormatHMS((int)(consume_time/ ClubController.eachHourTime * 60 * (1f - clubController.staffWorkTimeReduce)) );

        bgImage.sprite = ResManage.getBusinessActivitySprite(business_activity.unlock_id);

        if (business_activity.levelup_unlock != "0")
        {
            unlockTipsText.transform.parent.gameObject.SetActive(true);
            unlockTipsText.text = CommonManage.getLanguageByID("UI_words_146") + ":<color=#FFFF00>" + CommonManage.getLanguageByID(business_activity.levelup_unlock_id) + "</color>";
        }
        else
        {
            unlockTipsText.transform.parent.gameObject.SetActive(false);
        }

        reStartConsumeText.text = (-consume_points).ToString();


    }

    /// <summary>
    /// Rebuilds selectIdList and the summary heads from the club list. If a staff member is on the
    /// job, all ids are kept, since those players are the ones working.
    /// </summary>
    public void showSelectPlayer()
    {
        //清除原有的头像
        if (select_head_image_list.Count > 0)
        {
            foreach (GameObject go in select_head_image_list)
            {
                Destroy(go);
            }
        }
        select_head_image_list.Clear();
        selectIdList.Clear();

        if (current_work_staff != null)
        {
            foreach (int roleid in clubController.businessActivitiesRoleList)
            {
                selectIdList.Add(roleid);
            }
        }
        else
        {
            foreach (int roleid in clubController.businessActivitiesRoleList)
            {
                if (!RoleManage.isDispatchWorking(roleid))
                {
                    selectIdList.Add(roleid);
                }
            }
        }
        select_player_count = selectIdList.Count;



        if (selectIdList.Count > 0)
        {
            List<RoleAttribute> list = clubController.getRoleAttributeListByRoleId(selectIdList);

            int count = 0;
            foreach (RoleAttribute attribute in list)
            {
                count++;
                GameObject go = null;
                // Slots are filled in list order; a fourth or later attribute gets no slot.
                switch (count)
                {
                    case 1:
                        go = UIController.createHeadImage(attribute, head1);
                        break;
                    case 2:
                        go = UIController.createHeadImage(attribute, head2);
                        break;
                    case 3:
                        go = UIController.createHeadImage(attribute, head3);
                        break;

                }
                select_head_image_list.Add(go);

            }
        }
    }

    /// <summary>
    /// Reads the picker toggles into the club list before building the heads, so the heads match
    /// what is ticked right now.
    /// </summary>
    public void showSelectPlayerImmediately()
    {
        selectSomePlayer();

        if (player_head_list.Count > 0)
        {
            foreach (player_head head in player_head_list)
            {
                Destroy(head.gameObject);
            }
        }
        player_head_list.Clear();

        if (clubController.businessActivitiesRoleList.Count > 0)
        {
            List<RoleAttribute> list = clubController.getRoleAttributeListByRoleId(clubController.businessActivitiesRoleList);
            int count = 0;
            foreach (RoleAttribute attribute in list)
            {
                {
                    GameObject go = UIController.createHeadImage(attribute, headList[count]);
                    count++;
                    player_head_list.Add(go.GetComponent<player_head>());
                }
            }
        }
    }

    /// <summary>
    /// True unless some ticked row has less strength than consume_strength. An empty list passes.
    /// </summary>
    private bool checkConsumeStrength()
    {
        foreach (list_player_1 list in all_player_list)
        {
            if (list.isSelected() && (list.attribute.strength < consume_strength))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// False if any selected player is already on dispatch work. This covers players who became
    /// busy after they were picked.
    /// </summary>
    private bool checkFreeWork()
    {
        List<RoleAnimation> workList = clubController.getRoleAnimationListByRoleId(selectIdList);
        foreach (RoleAnimation role in workList )
        {
            if (RoleManage.isDispatchWorking(role))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Checks in a fixed order: enough time left, at least one player, all players free, enough
    /// organization ability. The first failure shows its tip and returns false. Only after all
    /// checks pass is the cost deducted and the job started.
    /// </summary>
    public bool onStart()
    {
        if (!checkLeftTimeEnough())
            return false;
        if (selectIdList.Count <= 0)
        {
            TipsManage.showDisappearTips(4);
            return false;
        }

        if (!checkFreeWork())
        {
            TipsManage.showDisappearTips("Please re select the player.",1.5f);
            return false;
        }

        if (clubController.OrganizationAbility < consume_points)
        {
            TipsManage.showDisappearTips(5);
            return false;
        }


        clubController.addOrganizationAbility(-consume_points);
        foreach (int roleId in selectIdList)
        {
            clubController.getRoleAnimationById(roleId, RoleType.player).gotoWork(workType.BusinessActivity);
        }
        //设置物体动画来表示开始工作

        RoleAnimation animation = clubController.getWillWorkStaff();
        animation.gotoWork(workType.BusinessActivity);
        // The staff member carries the job's activity id and duration. Awake later reads them back
        // as current_work_id and the progress bar.
        animation.roleInfo.setWorkTypeAndTime(workType.BusinessActivity, select_business_activity.GetComponent<business_activities>().attribute.id, consume_time);
        
        // Both club lists and selectIdList now refer to the same list object.
        clubController.currentBusinessActivitiesRoleList = selectIdList;
        clubController.businessActivitiesRoleList = selectIdList;

        ClubController.busArriveCount = 0;
        // The bus count expects one arrival for each player plus one for the staff member.
        ClubController.busArriveAllCount = clubController.currentBusinessActivitiesRoleList.Count + 1;

        if (clubController.isNightTime())
        {
            NightWorkManage.refreshWorkQueue();
        }
        AimsManage.tryDoneAims((int)aimsType.DailyStart, 1);

        DestroyUI();
        return true;

    }

    public void checkEvent()
    {
    }

    public void onCompleteClose(GameObject go, PointerEventData eventData)
    {
        DestroyUI();
 
        checkEvent();
    }

    public void onCompleteRestart(GameObject go, PointerEventData eventData)
    {
        // Reopens a fresh panel only if time allows another run; otherwise the results screen
        // stays open.
        if (!checkLeftTimeEnough())
            return;
        DestroyUI();
        uiController.showNode(UI_NODE.UI_BusinessActivities);
    }

    public void onClose(GameObject go, PointerEventData eventData)
    {
        DestroyUI();

        onCloseUiDayWork();
    }

    /// <summary>
    /// Bound to closeButton1: it leaves the activity list and refreshes the summary.
    /// </summary>
    public void onReturn(GameObject go, PointerEventData eventData)
    {
        unShowActivityList(go, eventData);
    }

    /// <summary>
    /// Uses the same duration formula as showSelectActivity, but computes it in a local variable
    /// from the widget, so the consume_time field is left unchanged.
    /// </summary>
    private bool checkLeftTimeEnough()
    {
        float consume_time = select_business_activity.GetComponent<business_activities>().attribute.consume_time + ClubController.eachHourTime * SkillManage.getSkillValue(28, clubController.getWillWorkStaff().roleInfo.attribute);
        if (!CommonManage.isWorkTimeEnough(consume_time))
        {
            TipsManage.showDisappearTips(3);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Keeps only ids that still resolve to a player RoleAnimation and writes the filtered list
    /// back to the club controller.
    /// </summary>
    private void updateCurrentWorkPlayer()
    {
        List<int> ids = new List<int>();
        foreach (int roleid in clubController.currentBusinessActivitiesRoleList)
        {
            if (clubController.getRoleAnimationById(roleid, RoleType.player) != null)
                ids.Add(roleid);
        }

        clubController.currentBusinessActivitiesRoleList = ids;
    }
}
