/*
 * Runs a timed pre-match panel in which the club's staff spend a shared 120-unit time budget on
 * skills that change the players' vitality, spirit, habits and buff values. Start lays the players
 * out at random slots, marks who played the last match and who was its MVP, then selects the first
 * staff head. Clicking a head shows that staff's skill icons. Clicking an icon either applies the
 * skill at once or shows arrows over eligible players, and a click on an arrowed player applies
 * it. Each applied skill is charged against the budget, recorded so the icon turns gray, and ends
 * by clearing the selection and refreshing the status badges. Ending the panel destroys it and
 * plays a cut-scene before handing control back to UI_Game.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// The selection fields hold the current targeting step: choiceSkillId and choiceRole are cleared
/// to 0 and null by reStartChoiceSkill after every applied skill and every staff switch, so a
/// target arrow can only be used for the skill chosen since the last reset.
/// </summary>
public class UI_StaffSkill : MonoBehaviour
{
    // 当前选中职员
    private RoleAttribute choiceStaff;
    // 当前选中选手
    private RoleUIAnimation choiceRole;
    // 最佳选手
    private RoleUIAnimation mvpRole;
    // 选中技能ID
    private int choiceSkillId;
    // 选中技能Icon
    private staff_skill_icon choiceStaffSkillIcon;

    // 选手tips列表
    private List<Text> tipsAttributeList = new List<Text>();


    // 倒计时总时间
    private float allTime = 120f;
    // 倒计时现在剩余时间
    private float leftTime = 120f;

    // 所有正在战队屋内的选手
    private List<RoleUIAnimation> allRoleList = new List<RoleUIAnimation>();
    // 所有参加比赛的选手
    private List<RoleUIAnimation> allMatchedRoleList = new List<RoleUIAnimation>();

    // 每个职员使用的技能记录
    private Dictionary<int, List<int>> staffUseSkillHistory = new Dictionary<int, List<int>>();
    // 习惯历史记录
    private Dictionary<int, List<string>> habitHistory = new Dictionary<int, List<string>>();

    // 预先设定的场景上个以下的单位
    public RoleUIAnimation[] roleList;

    /// <summary>
    /// Hover panel that is filled by updateTipsInfo; it is shown on pointer enter and hidden on
    /// exit, and updateTipsInfo does nothing while it is inactive.
    /// </summary>
    public GameObject roleInfoTips;
    public Text leftTimeText;
    public Image leftTimeImage;
    public Animator leftTimeAnimator;

    /// <summary>
    /// One head per staff slot; slots beyond ClubController.singleton.staffList have their parent
    /// hidden in initUI, and checkLeftTimeCanUse uses that parent's active state to decide which
    /// staff still count.
    /// </summary>
    public player_head[] staffHeadList;

    /// <summary>
    /// Shared icon slots reused for whichever staff head is selected; onClickStaffHead rebinds
    /// them, so they never belong to a single staff member.
    /// </summary>
    public staff_skill_icon[] staffSkillIconList;

    public GameObject staffSkillTipsObject;

    /// <summary>
    /// Instantiated lazily under a player and named "arrow"; onClickRole and the reset code find it
    /// by that name, so the name must stay in sync.
    /// </summary>
    public GameObject arrowPrefab;

    public GameObject goodEffectPrefab;
    public GameObject badEffectPrefab;

    /// <summary>
    /// Its parent receives the generated tip lines, and its height grows by 25 per line.
    /// </summary>
    public Image tipsImageBG;
    public Text tipsTextPrefab;
    // 选手名字
    public Text playerNameText;
    // 体力值
    public Text vitalityText;
    public Image vitalityPercentImage;
    // 精神值
    public Text spiritText;
    public Image spiritPercentImage;

    /// <summary>
    /// Highlight frames moved onto the clicked head or icon by copying its local position, so they
    /// must share a parent layout with those objects.
    /// </summary>
    public GameObject staffSelectGO;
    public GameObject skillIconSelectGO;

    public Sprite vitalitySprite;
    public Sprite spiritSprite;

    /// <summary>
    /// Throttle flags so that a skill hitting many players plays the effect sound once per 0.5 s of
    /// unscaled time while the particles still play on every player.
    /// </summary>
    private bool canPlayGoodEffect = true;
    private bool canPlayBadEffect = true;

    /// <summary>
    /// Set by setUiGame; submitEndStaffSkill calls showMatchStartSentences on it, so it must be
    /// assigned before the panel can end.
    /// </summary>
    private UI_Game ui_Game;
    private void Start()
    {
        // Restarts the pop-up animation from frame 0. The later calls must run in this order:
        // initUI needs the history dictionary set up before the first head is selected, and
        // showRoleAppearance fills allRoleList, which updateAllPlayerStatus walks.
        GetComponent<Animator>().Play("PopUp6", 0, 0f);
        initUI();
        showRoleAppearance();
        updateAllPlayerStatus();
    }

    public void setUiGame(UI_Game ui_Game)
    {
        this.ui_Game = ui_Game;
    }


    // 初始化UI
    private void initUI() {
        // allTime is also the starting value of leftTime, so the display starts full.
        leftTimeText.text  = allTime.ToString();

        GameObject firstHead = null;
        for (int i = 0; i < staffHeadList.Length; i ++) {
            player_head head = staffHeadList[i];
            // Heads are paired with staff by index; with 5 heads and 3 staff, heads 0-2 get data
            // and the parents of heads 3 and 4 are hidden.
            if (i < ClubController.singleton.staffList.Count)
            {
                RoleAttribute attribute = ClubController.singleton.staffList[i];
                head.initWithData(attribute);
                // Creates the per-staff used-skill list that onClickStaffHead and submitUseSkill
                // index directly. Dictionary.Add throws if two staff share a roleid.
                staffUseSkillHistory.Add(attribute.roleid, new List<int>());
                EventTriggerListener.Get(head.gameObject).onClick = onClickStaffHead;

                if (i == 0) {
                    firstHead = head.gameObject;
                }
            }
            else {
                head.transform.parent.gameObject.SetActive(false);
            }
        }
        foreach (staff_skill_icon icon in staffSkillIconList) {
            icon.gameObject.SetActive(false);
        }

        // Selects the first staff head programmatically; the null event data makes
        // onClickStaffHead skip its tap sound.
        onClickStaffHead(firstHead, null);
    }

    // 显示选手的身形
    private void showRoleAppearance() {
        // The MVP id and the roster come from the last match's first KDA list. With no match info,
        // mvpRoleId stays 0 and nobody counts as matched, so skills aimed at matched players or
        // the MVP find no targets.
        matchInformation matchInfo = CompetitionManage.getLastMatchInfo(ClubController.singleton.matchInfo);
        // 获取MVP玩家ID
        int mvpRoleId = 0;
        // 参加比赛的所有玩家ID
        List<int> allMatchedRoleId = new List<int>();
        if (matchInfo != null) {
            mvpRoleId = matchInfo.getMvpData().roleid;
            foreach (KDAData data in matchInfo.kdaList0) {
                allMatchedRoleId.Add(data.roleid);
            }
        }

        Dictionary<int, RoleAttribute> randomDict = new Dictionary<int, RoleAttribute>();
        List<int> numberList = new List<int>();
        // numberList is a pool of free slot indices. Each player draws one at random and removes
        // it, so no two players share a slot. With 6 slots and 4 players, 2 slots stay empty and
        // are hidden below.
        for (int i = 0; i < roleList.Length; i ++) {
            numberList.Add(i);
        }
        // 随机选手位置
        foreach (RoleAttribute attribute in ClubController.singleton.playerList)
        {
            // When there are more players than slots, the extra players get no slot and their buff
            // list is not reset.
            if (numberList.Count > 0) {
                int randomIndex = UnityEngine.Random.Range(0, numberList.Count);
                int randomNum = numberList[randomIndex];
                numberList.RemoveAt(randomIndex);
                randomDict.Add(randomNum, attribute);

                // Resets this player's staff buff list to zeros before any skill adds to it.
                initStaffList(attribute);
            }
        }

        // Only slots with a drawn player get hover, click and membership wiring. allRoleList is
        // everyone shown in the room, and allMatchedRoleList is the subset that appeared in the
        // last match.
        for (int i = 0; i < roleList.Length; i ++) {
            RoleUIAnimation role = roleList[i];
            if (randomDict.ContainsKey(i)) {
                role.initRoleInfo(randomDict[i]);
                EventTriggerListener.Get(role.gameObject).onEnter = showRoleTips;
                EventTriggerListener.Get(role.gameObject).onExit = unShowRoleTips;
                EventTriggerListener.Get(role.gameObject).onClick = onClickRole;
                allRoleList.Add(role);
                if (allMatchedRoleId.Contains(role.attribute.roleid))
                {
                    allMatchedRoleList.Add(role);
                }
                // mvpRole stays null if the MVP is not placed in any slot.
                if (role.attribute.roleid == mvpRoleId) {
                    mvpRole = role;
                }
            }
            else {
                role.gameObject.SetActive(false);
            }
        }
    }

    private void initStaffList(RoleAttribute attribute) {
        // Replaces the list with 8 zero entries each time the panel opens, so buffs from an
        // earlier session do not carry over. addStaffSkillBuff and getStaffSkillBuff are expected
        // to index into these 8 slots.
        attribute.staffBuffList = new List<float>();
        for (int i = 0; i < 8; i ++) {
            attribute.staffBuffList.Add(0f);
        }
    }

    private void showRoleTips(GameObject go, PointerEventData eventData) {
        AudioCenter.playSound("tap2");
        // Animation会干扰tips，现在防止由Animation干扰的冻结问题。
        if (go.name == "player1 (7)") {
            go.GetComponent<Animator>().speed = 0;
        }
        go.GetComponent<SkeletonGraphic>().freeze = true;
        roleInfoTips.SetActive(true);
        // Places the tip slightly left of and above the hovered player in world units; the panel
        // is activated first because updateTipsInfo returns early while it is inactive.
        roleInfoTips.transform.position = go.transform.position + new Vector3(-1f, 0.2f, 0);
        updateTipsInfo(go.GetComponent<RoleUIAnimation>());
    }

    private void unShowRoleTips(GameObject go, PointerEventData eventData) {
        if (go.name == "player1 (7)")
        {
            go.GetComponent<Animator>().speed = 1;
        }
        go.GetComponent<SkeletonGraphic>().freeze = false;
        roleInfoTips.SetActive(false);
    }

    private void onClickRole(GameObject go, PointerEventData eventData) {
        RoleAttribute attribute = go.GetComponent<RoleUIAnimation>().attribute;
        Transform arrowTF = go.transform.Find("arrow");
        // A click counts as choosing a target only while that player's arrow is visible, which
        // happens only between showNeedChoicePLayer and the next reset; other clicks do nothing.
        if (arrowTF != null && arrowTF.gameObject.activeSelf) {
            choiceRole = go.GetComponent<RoleUIAnimation>();
            submitUseSkill(choiceSkillId);
        }
    }


    // 刷新选手状态
    private void updateTipsInfo(RoleUIAnimation role) {
        // Also called after each skill with choiceRole, which may be a player that is not hovered,
        // so the refresh is skipped whenever the tip is closed.
        if (!roleInfoTips.activeSelf) {
            return;
        }
        // Removes the lines generated on the previous hover before rebuilding, so lines never
        // stack up across hovers.
        foreach (Text text in tipsAttributeList) {
            Destroy(text);
        }
        tipsAttributeList.Clear();
        
        string teamStatus = string.Empty;
        if (role.attribute.inMatch)
        {
            teamStatus = CommonManage.getLanguageByID("UI_words_616");
        }
        else {
            teamStatus = CommonManage.getLanguageByID("UI_words_617");
        }
        playerNameText.text = role.attribute.nickname + teamStatus;

        vitalityText.text = ((int)role.attribute.vitality).ToString();
        spiritText.text = ((int)role.attribute.spirit).ToString();

        // Bars are reset to empty and then tweened to value/100 over 0.5 s. SetUpdate(true) runs
        // the tween on unscaled time. A vitality of 75 ends at a fill of 0.75.
        vitalityPercentImage.fillAmount = 0f;
        spiritPercentImage.fillAmount = 0f;
        vitalityPercentImage.DOFillAmount(role.attribute.vitality / 100f, 0.5f).SetUpdate(true);
        spiritPercentImage.DOFillAmount(role.attribute.spirit / 100f, 0.5f).SetUpdate(true);

        int index = 0;
        Dictionary<staffSkillBuff, float> dict = role.attribute.getStaffSkillBuff();
        // Walks the staff_buff config rows in order and shows one line for each buff the player
        // holds with a non-zero value, so the config order sets the display order.
        for (int i = 0; i < ConfigManage.Data["staff_buff"].Count; i++)
        {
            var csv = ConfigManage.Data["staff_buff"][i];
            staffSkillBuff buffId = (staffSkillBuff)csv["staff_buff_id"].AsInt;
            if (dict.ContainsKey(buffId) && dict[buffId] != 0)
            {
                float value = dict[buffId];
                string target = value.ToString();
                // Formats the value: 3 becomes "+3" and -2 stays "-2". For a percent row, 0.15
                // becomes "+15%".
                if (value > 0) {
                    target = "+" + value;
                }
                if (csv["is_percent"].AsInt == 1)
                {
                    target = value * 100 + "%";
                    if (value > 0)
                    {
                        target = "+" + value * 100 + "%";
                    }
                }
                // colour 0 gives the first tag to positive values and the second to negative ones;
                // colour 1 swaps them, for buffs where a larger value is worse. Other colour
                // values leave the text untagged.
                if (csv["colour"].AsInt == 0)
                {
                    if (value > 0)
                    {
                        target = "<color=#58FF38FF>" + target + "</color>";
                    }
                    else
                    {
                        target = "<color=#FF4040FF>" + target + "</color>";
                    }
                }
                else if (csv["colour"].AsInt == 1)
                {
                    if (value > 0)
                    {
                        target = "<color=#FF4040FF>" + target + "</color>";
                    }
                    else
                    {
                        target = "<color=#58FF38FF>" + target + "</color>";
                    }
                }
                string str = CommonManage.getLanguageByID(csv["L_staff_buff_name"]);
                Text text = Instantiate(tipsTextPrefab);
                text.gameObject.SetActive(true);
                text.transform.SetParent(tipsImageBG.transform.parent, false);
                // Each line sits 25 units below the previous one, starting at the prefab's own
                // position; index keeps counting into the habit lines below so they continue the
                // same column.
                text.transform.localPosition = new Vector3(tipsTextPrefab.transform.localPosition.x, tipsTextPrefab.transform.localPosition.y - (index * 25), 0);
                text.text = str + target;
                tipsAttributeList.Add(text);
                index++;
            }
        }

        // Appends the habit change messages recorded by skills 21 and 23 for this player during
        // the session.
        if (habitHistory.ContainsKey(role.attribute.roleid))
        {
            foreach (string str in habitHistory[role.attribute.roleid])
            {
                Text text = Instantiate(tipsTextPrefab);
                text.gameObject.SetActive(true);
                text.transform.SetParent(tipsImageBG.transform.parent, false);
                text.transform.localPosition = new Vector3(tipsTextPrefab.transform.localPosition.x, tipsTextPrefab.transform.localPosition.y - (index * 25), 0);
                text.text = str;
                tipsAttributeList.Add(text);
                index++;
            }
        }

        // Height is a 116 base plus 25 per line: 3 buff lines and 1 habit line give 116 + 4 × 25 =
        // 216.
        tipsImageBG.GetComponent<RectTransform>().sizeDelta = new Vector2(tipsImageBG.GetComponent<RectTransform>().sizeDelta.x, 116 + index * 25);
    }

    public void onClickEndStaffSkill()
    {
        // The confirm prompt appears only while some unused skill still fits in the remaining
        // time; otherwise the panel ends at once.
        if (checkLeftTimeCanUse())
        {
            TipsManage.showConfirmTips(61, submitEndStaffSkill, string.Empty, string.Empty);
            if (TipsManage.confirmObject != null)
            {
                // The confirm dialog gets its own raycaster and sort order 10 so it draws above
                // and receives clicks over this panel.
                TipsManage.confirmObject.AddComponent<GraphicRaycaster>();
                TipsManage.confirmObject.GetComponent<Canvas>().overrideSorting = true;
                TipsManage.confirmObject.GetComponent<Canvas>().sortingOrder = 10;
            }
        }
        else {
            submitEndStaffSkill(true);
        }
    }
    // 结束职员技能选择
    private void submitEndStaffSkill(bool f)
    {
        // Destroy takes effect at the end of the frame, so the rest of this method still runs. The
        // delayed callback is started on UIController.singleton rather than this object because a
        // coroutine on a destroyed object would stop.
        Destroy(gameObject);
        GameObject prefab = (GameObject)Resources.Load("Animation/StaffSkillAnimation");
        GameObject cutScene = Instantiate(prefab);
        cutScene.transform.SetParent(UIController.singleton.canvas, false);
        cutScene.GetComponent<StaffSkillAnimation>().showEndAnimation();
        // After 3.5 s of unscaled time, the cut-scene is removed and the match-start flow
        // continues through ui_Game.
        UIController.singleton.StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
        {
            Destroy(cutScene);
            ui_Game.showMatchStartSentences();
        }, 3.5f));
    }
    // 点击同事图标
    private void onClickStaffHead(GameObject go, PointerEventData eventData) {
        if (eventData != null)
        {
            AudioCenter.playSound("tap1");
        }
        // Switching staff clears any half-chosen skill and its target arrows first, so a skill
        // from the previous staff cannot be applied to a target picked afterwards.
        reStartChoiceSkill();
        staffSelectGO.gameObject.SetActive(true);
        staffSelectGO.GetComponent<Animator>().Play("StaffSkill_headSelect", 0, 0f);
        // Moves the highlight to the head's parent position, because the head sits inside a slot
        // object.
        staffSelectGO.transform.localPosition = go.transform.parent.localPosition;
        RoleAttribute attribute = go.GetComponent<player_head>().getRoleAttribute();
        choiceStaff = attribute;
        StaffSkillInfo skillInfo = attribute.getStaffSkillInfo();
        // Fills one icon per skill of this staff in list order and hides the remaining icons.
        // Skills already used by this staff, looked up by the staff's roleid, are shown gray.
        for (int i = 0; i < staffSkillIconList.Length; i ++) {
            if (skillInfo.useStaffSkillList.Count > i)
            {
                staff_skill_icon icon = staffSkillIconList[i];
                icon.gameObject.SetActive(true);
                int skillId = skillInfo.useStaffSkillList[i];
                icon.initData(skillId, attribute);
                icon.setTipsObject(staffSkillTipsObject);
                icon.setOnClickCallBack(onClickUseStaffSkill);
                if (staffUseSkillHistory[attribute.roleid].Contains(skillId))
                {
                    icon.showGray();
                }
                else
                {
                    icon.showNormal();
                }
            }
            else {
                staffSkillIconList[i].gameObject.SetActive(false);
            }
        }
    }

    // 点击职员技能图标
    private void onClickUseStaffSkill(staff_skill_icon icon) {
        AudioCenter.playSound("tap1");
        skillIconSelectGO.gameObject.SetActive(true);
        skillIconSelectGO.GetComponent<Animator>().Play("StaffSkill_SkillSelect", 0, 0f);
        skillIconSelectGO.transform.localPosition = icon.transform.localPosition;
        choiceStaffSkillIcon = icon;
        choiceSkillId = icon.skillId;

        // Reads choice_player_type from the skill config. 1 shows arrows over every player in the
        // room and 3 over last-match players only; both wait for onClickRole. 4 targets the MVP.
        // Any other type applies at once with no chosen player.
        int type = getNeedChoicePlayer(choiceSkillId);
        if (type == 1 || type == 3) {
            showNeedChoicePLayer(type);
            return;
        }
        else if (type == 4) {
            choiceRole = mvpRole;
        }
        submitUseSkill(choiceSkillId);
    }

    // 使用技能
    private void submitUseSkill(int skillId) {
        // The remaining time is checked before anything is applied. When it is too short, only a
        // tip is shown, nothing is recorded, and the current selection stays.
        var csv = SkillManage.staffSkillConfigList[skillId];
        int useTime = csv["staff_skill_time"].AsInt;

        if (leftTime < useTime)
        {
            GameObject tip = TipsManage.showDisappearTips(60);
            // The tip is given its own raycaster and sort order 10, as the confirm dialog is, so
            // it shows above this panel.
            tip.AddComponent<GraphicRaycaster>();
            tip.GetComponent<Canvas>().overrideSorting = true;
            tip.GetComponent<Canvas>().sortingOrder = 10;
        }
        else {
            // Example: with 120 left and a skill costing 30, leftTime becomes 90 and the bar
            // tweens to 90/120 = 0.75.
            leftTime -= useTime;

            updateLeftTime();
            // s1 to s5 are the skill's numeric parameters, and each case uses them differently.
            // Vitality and spirit changes cast them to int, which truncates toward zero, so 2.9
            // adds 2.
            float s1 = csv["s1"].AsFloat;
            float s2 = csv["s2"].AsFloat;
            float s3 = csv["s3"].AsFloat;
            float s4 = csv["s4"].AsFloat;
            float s5 = csv["s5"].AsFloat;

            int value = 0;

            switch (skillId) {
                // 所有选手体力+S1，体力消耗+S2%
                case 1:
                    // allMatchedRoleList limits the effect to players from the last match. Cases
                    // that loop over allRoleList reach everyone shown in the room.
                    foreach (RoleUIAnimation role in allMatchedRoleList) {
                        role.attribute.addVitality((int)s1);
                        role.attribute.addStaffSkillBuff(staffSkillBuff.VitalityExpend, s2);
                        showGoodEffect(role);
                    }
                    break;
                 // 单选手心态+S1
                case 2:
                    choiceRole.attribute.addSpirit((int)s1);
                    showGoodEffect(choiceRole);
                    break;
                // 单选手热手时间+S1
                case 3:
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.HotStreakTime, s1);
                    showGoodEffect(choiceRole);
                    break;
                // 单选手体力消耗+S1，热手时间+S2
                case 4:
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.VitalityExpend, s1);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.HotStreakTime, s2);
                    showGoodEffect(choiceRole);
                    showBadEffect(choiceRole, true);
                    break;
                // 单选手心态+S1，S2%几率其他选手心态S3，否则S5
                case 5:
                    choiceRole.attribute.addSpirit((int)s1);
                    showBadEffect(choiceRole);
                    // Each other matched player rolls separately, so some can get s3 and others
                    // s5. The good effect is shown whatever value was rolled.
                    foreach (RoleUIAnimation role in allMatchedRoleList) {
                        if (role != choiceRole) {
                            if (CommonManage.isRandomHit(s2))
                            {
                                value = (int)s3;
                            }
                            else {
                                value = (int)s5;
                            }
                            role.attribute.addSpirit(value);
                            showGoodEffect(role);
                        }
                    }
                    break;
                // 单选手大赛熟练度+S1
                case 6:
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.ChampionProficiency, s1);
                    showGoodEffect(choiceRole);
                    break;
                // 单选手体力+S1
                case 7:
                    choiceRole.attribute.addVitality((int)s1);
                    showGoodEffect(choiceRole);
                    break;
                // 单选手心态损失-S1%，休息时心态回复+S2%
                case 8:
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.SpiritConsume, s1);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.SpiritRecovery, s2);
                    showGoodEffect(choiceRole);
                    break;
                // 所有选手初始获得热手S1%
                case 9:
                    foreach (RoleUIAnimation role in allMatchedRoleList) {
                        role.attribute.addStaffSkillBuff(staffSkillBuff.HotStreakAtStart, s1);
                        showGoodEffect(role);
                    }
                    break;
                // 单选手获得S1心态，其他选手心态－S2，休息选手心态-S3
                case 10:
                    choiceRole.attribute.addSpirit((int)s1);
                    showGoodEffect(choiceRole);
                    foreach (RoleUIAnimation role in allMatchedRoleList) {
                        if (role != choiceRole) {
                            role.attribute.addSpirit((int)s2);
                            showBadEffect(role);
                        }
                    }


                    // Players in the room who did not play the last match are charged s3,
                    // separately from the s2 charged to matched teammates.
                    foreach (RoleUIAnimation role in allRoleList) {
                        if (!allMatchedRoleList.Contains(role))
                        {
                            role.attribute.addSpirit((int)s3);
                            showBadEffect(role);
                        }
                    }
                    break;
                // 未参加比赛的所有选手+S2体力，参赛成员+S1体力。  S1为正数，S2为负数
                case 11:
                    foreach (RoleUIAnimation role in allMatchedRoleList)
                    {
                        role.attribute.addVitality((int)s1);
                        showGoodEffect(role);
                    }

                    foreach (RoleUIAnimation role in allRoleList)
                    {
                        if (!allMatchedRoleList.Contains(role))
                        {
                            role.attribute.addVitality((int)s2);
                            showGoodEffect(role);
                        }
                    }
                    break;
                // 所有选手体力、心态+S1,微操上限-S2，反应上限-S3，准度上限-S4，直觉上限-S5
                case 12:
                    foreach (RoleUIAnimation role in allRoleList) {
                        role.attribute.addVitality((int)s1);
                        role.attribute.addSpirit((int)s1);
                        showGoodEffect(role);
                        role.attribute.addStaffSkillBuff(staffSkillBuff.APM, s2);
                        role.attribute.addStaffSkillBuff(staffSkillBuff.Reflexes, s3);
                        role.attribute.addStaffSkillBuff(staffSkillBuff.Accuracy, s4);
                        role.attribute.addStaffSkillBuff(staffSkillBuff.Intuition, s5);

                        // isDelay makes the bad effect start 1 s after the good one on the same
                        // player, so the two effects are seen one after the other.
                        showBadEffect(role, true);
                    }
                    break;
                // 所有选手有S1%几率获得S2心态，否则获得S4心态，S1为百分比,S4为负值
                case 13:
                    // One roll per player in the room: a hit gives s2 spirit and the good effect,
                    // a miss gives s4 spirit and the bad effect.
                    value = 0;
                    foreach (RoleUIAnimation role in allRoleList)
                    {
                        if (CommonManage.isRandomHit(s1))
                        {
                            value = (int)s2;
                            showGoodEffect(role);
                        }
                        else
                        {
                            value = (int)s4;
                            showBadEffect(role);
                        }
                        role.attribute.addSpirit(value);
                    }
                    break;
                // 选中选手体力＋S1，插入反应上限S2，插入直觉上限S3
                case 14:
                    choiceRole.attribute.addVitality((int)s1);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.Reflexes, s2);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.Intuition, s3);
                    showGoodEffect(choiceRole);
                    break;
                //。选中选手体力+S1，插入微操上限S2，插入准度上限S3
                case 15:
                    choiceRole.attribute.addVitality((int)s1);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.APM, s2);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.Accuracy, s3);
                    showGoodEffect(choiceRole);
                    break;
                // 所有选手反应上限+S1，直觉上限+S2
                case 16:
                    foreach (RoleUIAnimation role in allRoleList)
                    {
                        role.attribute.addStaffSkillBuff(staffSkillBuff.Reflexes, s1);
                        role.attribute.addStaffSkillBuff(staffSkillBuff.Intuition, s2);
                        showGoodEffect(role);
                    }
                    break;
                // 选中选手做保险，准度上限S1，S2几率反应上限S3，S4几率微操上限S5
                case 17:
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.Accuracy, s1);
                    // The two rolls are independent, so the player can gain the Reflexes buff, the
                    // APM buff, both, or neither, on top of the Accuracy buff that always applies.
                    if (CommonManage.isRandomHit(s2))
                    {
                        choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.Reflexes, s3);
                    }
                    if (CommonManage.isRandomHit(s4))
                    {
                        choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.APM, s5);
                    }
                    showGoodEffect(choiceRole);
                    break;
                // 选中选手体力、心态＋S1，直觉上限＋S2
                case 18:
                    choiceRole.attribute.addVitality((int)s1);
                    choiceRole.attribute.addSpirit((int)s1);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.Intuition, s2);
                    showGoodEffect(choiceRole);
                    break;
                // 所有选手准度上限+S1，有S2几率微操上限+S3
                case 19:
                    foreach (RoleUIAnimation role in allRoleList)
                    {
                        role.attribute.addStaffSkillBuff(staffSkillBuff.Accuracy, s1);
                        if (CommonManage.isRandomHit(s2))
                        {
                            role.attribute.addStaffSkillBuff(staffSkillBuff.APM, s3);
                        }
                        showGoodEffect(role);
                    }
                    break;
                //选中选手有S1%几率体力+S2，否则+S4
                case 20:
                    if (CommonManage.isRandomHit(s1))
                    {
                        choiceRole.attribute.addVitality((int)s2);
                    }
                    else {
                        choiceRole.attribute.addVitality((int)s4);
                    }
                    showGoodEffect(choiceRole);
                    break;
                //选中选手随机消除一个坏习惯
                case 21:
                    // The id from getRandomBadHabitId is used only when it is positive; otherwise
                    // the case does nothing, but the time is still spent and the skill is still
                    // recorded below.
                    int needRemove = choiceRole.attribute.getRandomBadHabitId();
                    if (needRemove > 0)
                    {
                        choiceRole.attribute.removeOneHabit(needRemove);
                        showGoodEffect(choiceRole);

                        if (!habitHistory.ContainsKey(choiceRole.attribute.roleid))
                        {
                            habitHistory.Add(choiceRole.attribute.roleid, new List<string>());
                        }
                        // Adds a localized line naming the removed habit to this player's
                        // habitHistory list, which updateTipsInfo shows.
                        habitHistory[choiceRole.attribute.roleid].Add(CommonManage.getLanguageByIDAndReplace("UI_words_614", HabitManage.getHabitName(needRemove)));

                    }
                    break;
                // 所有选手心态S1。MVP选手心态S2.
                case 22:
                    foreach (RoleUIAnimation role in allRoleList) {
                        value = (int)s1;
                        // mvpRole receives s2 instead of s1. When no MVP was found, mvpRole is
                        // null and every player receives s1.
                        if (role == mvpRole) {
                            value = (int)s2;
                        }
                        role.attribute.addSpirit(value);
                        showGoodEffect(role);
                    }
                    break;
                // 选中选手随机获得一个好习惯
                case 23:
                    // After the new habit is added, any habit in the list with this id that
                    // records a replaced habit adds a second history line naming the habit it
                    // replaced.
                    int removeId = HabitManage.randomOneGoodHabitId(choiceRole.attribute);
                    if (!habitHistory.ContainsKey(choiceRole.attribute.roleid))
                    {
                        habitHistory.Add(choiceRole.attribute.roleid, new List<string>());
                    }
                    habitHistory[choiceRole.attribute.roleid].Add(CommonManage.getLanguageByIDAndReplace("UI_words_615", HabitManage.getHabitName(removeId)));
                    foreach (RoleHabit habit in choiceRole.attribute.habitList) {
                        if (habit.habitId == removeId && habit.beReplacedHabitId != 0)
                        {
                            habitHistory[choiceRole.attribute.roleid].Add(CommonManage.getLanguageByIDAndReplace("UI_words_614", HabitManage.getHabitName(habit.beReplacedHabitId)));
                        }

                    }
                    showGoodEffect(choiceRole);
                    break;
                // 选中选手体力+S1，S2%几率心态+S3，否则心态+S5
                case 24:
                    choiceRole.attribute.addVitality((int)s1);
                    showBadEffect(choiceRole);
                    if (CommonManage.isRandomHit(s2))
                    {
                        choiceRole.attribute.addSpirit((int)s3);
                    }
                    else {
                        choiceRole.attribute.addSpirit((int)s5);
                    }
                    // The bad effect plays at once and the good effect 1 s later, for the same
                    // player.
                    showGoodEffect(choiceRole, true);
                    break;
                // 选中选手微操上限+S1，反应上限-S2，直觉上限-S3
                case 25:
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.APM, s1);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.Reflexes, s2);
                    choiceRole.attribute.addStaffSkillBuff(staffSkillBuff.Intuition, s3);

                    showGoodEffect(choiceRole);
                    showBadEffect(choiceRole, true);
                    break;
            }

            // Refreshes the open tip with the changes. updateTipsInfo returns early when the tip
            // is hidden.
            updateTipsInfo(choiceRole);

            // Recorded before reStartChoiceSkill, which resets choiceSkillId to 0. This record is
            // what grays the icon on later visits and excludes the skill in checkLeftTimeCanUse.
            staffUseSkillHistory[choiceStaff.roleid].Add(choiceSkillId);
            choiceStaffSkillIcon.showGray();

            reStartChoiceSkill();

            updateAllPlayerStatus();
        }
    }

    // 显示好的特效
    private void showGoodEffect(RoleUIAnimation role, bool isDelay = false)
    {
        float delay = 0;
        if (isDelay) {
            delay = 1f;
        }
        // Particles are stopped and replayed so that a second hit on the same player restarts the
        // effect instead of being ignored while it is still playing.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
        {
            role.transform.Find("good").gameObject.SetActive(true);
            role.transform.Find("good/particle").GetComponent<ParticleSystem>().Stop();
            role.transform.Find("good/particle/Particle System (1)").GetComponent<ParticleSystem>().Stop();
            role.transform.Find("good/particle").GetComponent<ParticleSystem>().Play();
            role.transform.Find("good/particle/Particle System (1)").GetComponent<ParticleSystem>().Play();
        }, delay));
        if (canPlayGoodEffect)
        {
            canPlayGoodEffect = false;
            AudioCenter.playSound("perfect1");
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
            {
                canPlayGoodEffect = true;
            }, 0.5f));
        }
    }

    // 显示不好的特效
    private void showBadEffect(RoleUIAnimation role, bool isDelay = false)
    {
        float delay = 0f;
        if (isDelay)
        {
            delay = 1f;
        }
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
        {
            role.transform.Find("bad").gameObject.SetActive(true);
            // The child path is spelled "particel" here, unlike "particle" in the good effect; the
            // Find calls only resolve if the prefab's object names match these strings exactly.
            role.transform.Find("bad/particel").GetComponent<ParticleSystem>().Stop();
            role.transform.Find("bad/particel/Particle System (1)").GetComponent<ParticleSystem>().Stop();
            role.transform.Find("bad/particel").GetComponent<ParticleSystem>().Play();
            role.transform.Find("bad/particel/Particle System (1)").GetComponent<ParticleSystem>().Play();
        }, delay));
        if (canPlayBadEffect)
        {
            canPlayBadEffect = false;
            AudioCenter.playSound("HeroBan");
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
            {
                canPlayBadEffect = true;
            }, 0.5f));
        }

    }

    // 显示需要挑选的球员
    private void showNeedChoicePLayer(int type) {
        List<RoleUIAnimation> list = allRoleList;
        if(type == 3)
        {
            list = allMatchedRoleList;
        }
        // Hides arrows on every player first, so switching from a type 1 skill to a type 3 skill
        // does not leave arrows over players who are no longer valid targets.
        foreach (RoleUIAnimation role in allRoleList) {
            Transform arrowTF1 = role.transform.Find("arrow");
            if (arrowTF1 != null) {
                arrowTF1.gameObject.SetActive(false);
            }
        }
        foreach (RoleUIAnimation role in list)
        {
            // For skill 21, players with no bad habit get no arrow, so they cannot be chosen.
            if (choiceSkillId == 21) {
                int habitCount = 0;
                foreach (RoleHabit habit in role.attribute.habitList) {
                    if (HabitManage.isBadHabit(habit.habitId))
                    {
                        habitCount++;
                    }
                }
                if (habitCount == 0) {
                    continue;
                }
            }

            // An arrow is created once per player, 220 units above it, and reused by name after
            // that; its animation restarts on each showing.
            Transform arrowTF = role.transform.Find("arrow");
            if (arrowTF == null) {
                GameObject go = Instantiate(arrowPrefab);
                go.name = "arrow";
                go.transform.SetParent(role.transform, false);
                go.transform.localPosition = new Vector3(0, 220, 0);
                go.gameObject.SetActive(true);

                arrowTF = go.transform;
            }
            arrowTF.gameObject.SetActive(true);
            arrowTF.transform.Find("root").GetComponent<Animator>().Play("StaffSkill_arrowIn", 0, 0f);
        }
    }

    // 获取需要挑选玩家类型
    private int getNeedChoicePlayer(int skillId) {
        // Throws for a skill id missing from staffSkillConfigList, as submitUseSkill's lookup
        // does.
        return SkillManage.staffSkillConfigList[skillId]["choice_player_type"].AsInt;
    }

    // 重新开始选择技能
    private void reStartChoiceSkill() {
        skillIconSelectGO.gameObject.SetActive(false);

        // Clears the chosen skill and target and hides every arrow, so later clicks on players do
        // nothing until another targeting skill is chosen.
        choiceSkillId = 0;
        choiceRole = null;
        foreach (RoleUIAnimation role in allRoleList)
        {
            Transform arrowTF1 = role.transform.Find("arrow");
            if (arrowTF1 != null)
            {
                arrowTF1.gameObject.SetActive(false);
            }
        }
    }

    // 更新剩余时间
    private void updateLeftTime() {
        // Fill is leftTime/allTime tweened on unscaled time, and the text shows the raw remaining
        // value.
        leftTimeImage.DOFillAmount(leftTime / allTime, 0.5f).SetUpdate(true);
        leftTimeText.text = leftTime.ToString();
        leftTimeAnimator.Play("StaffSkill_time", 0, 0f);
    }

    // 检测剩余时间对应技能等级的时间是否可以
    private bool checkLeftTimeCanUse()
    {
        // Returns true as soon as any visible staff has a skill not yet used whose cost fits in
        // leftTime. Example: with 20 left and unused skills costing 30 and 15, the 15-cost skill
        // makes it true.
        for (int i = 0; i < staffHeadList.Length; i++)
        {
            player_head head = staffHeadList[i];
            if (head.transform.parent.gameObject.activeSelf)
            {
                RoleAttribute attribute = head.getRoleAttribute();
                StaffSkillInfo skillInfo = attribute.getStaffSkillInfo();
                foreach (int skillId in skillInfo.useStaffSkillList)
                {
                    if (staffUseSkillHistory.ContainsKey(attribute.roleid) && staffUseSkillHistory[attribute.roleid].Contains(skillId)) {
                        continue;
                    }

                    var csv = SkillManage.staffSkillConfigList[skillId];
                    int useTime = csv["staff_skill_time"].AsInt;
                    if (leftTime >= useTime)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    // 更新所有玩家状态
    private void updateAllPlayerStatus()
    {
        List<Image> imageList = new List<Image>();
        foreach (RoleUIAnimation role in allRoleList)
        {
            // Each player has two badge slots that are filled in order. Low vitality (≤ 40) takes
            // slot 1, and low spirit (≤ 40) takes the next free slot. Vitality 30 and spirit 20
            // fill both; vitality 80 and spirit 20 put the spirit badge in slot 1.
            imageList.Clear();
            imageList.Add(role.transform.Find("status/status1").GetComponent<Image>());
            imageList.Add(role.transform.Find("status/status2").GetComponent<Image>());
            imageList[0].gameObject.SetActive(false);
            imageList[1].gameObject.SetActive(false);

            int index = 0;
            if (role.attribute.vitality <= 40) {
                imageList[index].sprite = vitalitySprite;
                imageList[index].gameObject.SetActive(true);
                index++;
            }
            else {
                imageList[index].gameObject.SetActive(false);
            }

            // index is 0 or 1 here, depending on whether the vitality badge was shown.
            if (role.attribute.spirit <= 40)
            {
                imageList[index].sprite = spiritSprite;
                imageList[index].gameObject.SetActive(true);
            }
            else
            {
                imageList[index].gameObject.SetActive(false);
            }
        }
    }
}
