/*
 * Shows one configured event as a series of popups. initWithData collects every row of the "event"
 * config table that has the given id into eventList, and showEvent renders the row at event_seq by
 * its event type: a guide dialogue, an NPC dialogue, an image, an animation, a sponsor mail or a
 * habit panel. Each view is created as a child and kept in currentEventObject. A click on the
 * panel goes through onClick to checkNextEvent, which advances event_seq and swaps the view, and
 * at the end destroys the UI, runs the caller's callback and notifies TipsManage. getEventContent
 * fills text placeholders from event_id, event_seq and related_id, so these must be set before
 * showEvent runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class UI_Event : UI_Base
{
    /// <summary>
    /// Prefab for multi-line guide dialogues. It is also reused for the old-hand random chat and
    /// for the championship-day summary.
    /// </summary>
    public GameObject EventDialogueGuide;
    public GameObject EventDialogue;
    public GameObject EventAnimation;
    public GameObject EventImage;
    public GameObject EventEmail;
    public GameObject EventHabit;

    /// <summary>
    /// Animation prefabs indexed by event type minus 2, so types 4 to 7 use slots 2 to 5. Slot 6 is
    /// used by type 10; see showAnimation.
    /// </summary>
    public GameObject[] AnimationList;
    /// <summary>
    /// Sprites for image events: type 2 uses element 0 and type 3 uses element 1.
    /// </summary>
    public Sprite[] ImageList;

    private int event_id; //事件id
    /// <summary>
    /// Index into eventList of the row being shown. It starts at 0 and is changed only by
    /// checkNextEvent or by the guide dialogue callback.
    /// </summary>
    private int event_seq; //事件顺序
    private int event_type; //事件类型
    /// <summary>
    /// Second part of the event_type field, after the dash. It is not reset when a row has no dash,
    /// so it keeps the previous row's value.
    /// </summary>
    private int npc_type;//NPC的类型

    private int related_id;//相关联的id，例如 如果事件是招聘 则记录被招聘的playerid
    private System.Action event_call_back;//事件后触发的回调
    /// <summary>
    /// Config rows for the current event_id, in table order; event_seq indexes this list.
    /// </summary>
    private List<JSONNode> eventList = new List<JSONNode>(); //记录特定的事件列表
    private string event_content = string.Empty;//事件文本
    /// <summary>
    /// The child view shown now; checkNextEvent destroys it before showing the next row.
    /// </summary>
    public GameObject currentEventObject;

    /// <summary>
    /// initWithData is normally called right after instantiation, before Unity runs Start, so the
    /// first row is already shown by now. If that row produced no view (an NPC dialogue with no
    /// matching staff, or a type 0 row whose id has no guide branch), checkNextEvent skips straight
    /// to the next row.
    /// </summary>
    public override void Start()
    {
        base.Start();
        showGrayFloor();
        // A click anywhere on the panel goes to onClick, which is what advances the sequence.
        EventTriggerListener.Get(gameObject).onClick = onClick;

        if(currentEventObject == null)
            checkNextEvent();
    }

    //初始化界面信息
    public void initWithData(int eventId, int relatedId = 0, System.Action eventCallBack = null)
    {
        // Collects this event's rows, then shows the row at event_seq, which is 0 on a fresh
        // instance. The event id needs at least one row in the table, because the first row is
        // indexed directly. related_id is passed on as a player, staff, sponsor, match or webcast
        // id, depending on the event.
        this.event_id = eventId;
        this.related_id = relatedId;
        this.event_call_back = eventCallBack;

        for (int i = 0; i < ConfigManage.Data["event"].Count; ++i)
        {
            var node = ConfigManage.Data["event"][i];
            int eventId2 = node["event_id"].AsInt;
            if (eventId2 == event_id)
            {
                eventList.Add(node);
            }
        }

        showEvent(eventList[this.event_seq]);
    }

    /// <summary>
    /// Renders one row: it parses the type, builds the text, then hands off to a view builder by
    /// event_type. A type with no case produces no view.
    /// </summary>
    private void showEvent(JSONNode node)
    {
        // event_type may carry an NPC type after a dash. A value such as 1-4 gives event type 1
        // (daily dialogue) and NPC type 4 (a player avatar).
        string[] ts = node["event_type"].ToString().Split('-');
        event_type = int.Parse(ts[0]);
        if (ts.Length > 1)
        {
            npc_type = int.Parse(ts[1]);
        }
        // The content is built before the view so that its placeholders use the current event_seq
        // and related_id. The sponsor-queue path in onClick depends on this after it changes
        // related_id.
        event_content = getEventContent(CommonManage.getLanguageByID(node["L_event_des"], string.Empty));

        switch (event_type)
        {
            case 0://指导性对话
                // Type 0 shows a view only for ids 49, 50 and 52. Any other id leaves no view, and
                // Start or the next click moves on.
                if (event_id == 49 || event_id == 50)
                {
                    showGuideDialogue();
                }
                else if (event_id == 52)//行会老手教南模式指导
                {
                    showOldManGuideDialogue();
                }
                break;
            case 1://日常对话
                showDialogue();
                break;
            case 2://图片UI

            // Type 2 has no statements of its own and falls through to this label, so both types
            // use showImage.
            case 3://图片UI
                showImage();
                break;
            case 4://动画UI
            case 5:
            case 6:
            case 7:
                showAnimation();
                break;
            case 8://赞助
                showEmail();
                break;
            case 9://梅开二度
                showHabit();
                break;
            case 10://动画UI
                showAnimation();
                break;
        }

        // This runs after the first row's view exists, because checkWinChampionshipDay hides
        // currentEventObject while its own dialogue is shown.
        if (event_id == 5 && event_seq == 0)
        {
            checkWinChampionshipDay();
        }
    }

    //指导性对话
    private void showGuideDialogue()
    {
        // All rows of the event are shown in one guide dialogue, in table order, rather than one
        // row per click.
        List<string> contentList = new List<string>();
        for (int i = 0; i < ConfigManage.Data["event"].Count; ++i)
        {
            var node = ConfigManage.Data["event"][i];
            int eventId2 = node["event_id"].AsInt;
            int eventOrder = node["event_order"].AsInt;
            if (eventId2 == event_id)
            {
                contentList.Add(CommonManage.getLanguageByID(node["L_event_des"], string.Empty));
            }
        }

        GameObject eventObject = Instantiate(EventDialogueGuide);
        currentEventObject = eventObject;
        eventObject.transform.SetParent(transform, false);
        eventObject.GetComponent<EventDialogueGuide>().initData(contentList, () =>
        {
            // Every row has already been shown, so jumping to the last index makes checkNextEvent
            // reach the end and run the callback. For example, with 3 rows event_seq becomes 2,
            // and the increment makes it 3, which equals the count.
            this.event_seq = eventList.Count - 1;
            checkNextEvent();
        });
    }

    //行会老手教南模式指导
    private void showOldManGuideDialogue()
    {
        // Picks one random line from this event's rows and skips the line chosen last time.
        // clubController.lastRandomChatStr stores the raw text key, not the translated text,
        // because the filter compares keys.
        List<string> contentList = new List<string>();
        List<string> contentList2 = new List<string>();
        for (int i = 0; i < ConfigManage.Data["event"].Count; ++i)
        {
            var node = ConfigManage.Data["event"][i];
            int eventId2 = node["event_id"].AsInt;
            if (eventId2 == event_id)
            {
                //相同界面内容过滤掉
                if (clubController.lastRandomChatStr != string.Empty && clubController.lastRandomChatStr == node["L_event_des"].ToString())
                {
                    continue;
                }
                contentList.Add(CommonManage.getLanguageByID(node["L_event_des"], string.Empty));
                contentList2.Add(node["L_event_des"]);
            }
        }

        // The int overload of Range excludes the upper bound, so index runs from 0 to Count - 1.
        // contentList and contentList2 are filled together, so the same index picks both the shown
        // text and its key.
        int index = UnityEngine.Random.Range(0, contentList.Count);
        List<string> contentList3 = new List<string>();
        contentList3.Add(contentList[index]);
        clubController.lastRandomChatStr = contentList2[index];
        GameObject eventObject = Instantiate(EventDialogueGuide);
        currentEventObject = eventObject;
        eventObject.transform.SetParent(transform, false);

        // Closing this dialogue destroys the event UI and opens the random shop directly. It does
        // not go through checkNextEvent, so event_call_back is not invoked on this path.
        System.Action act = () =>
        {
            DestroyUI();
            uiController.showNode(UI_NODE.UI_ShopRandom);
        };

        eventObject.GetComponent<EventDialogueGuide>().initData(contentList3, act, 2);
    }

    //日常对话
    private void showDialogue()
    {
        RoleAttribute roleInfo = null;
        string name = string.Empty;
        // npc_type chooses whose avatar and name speak the line. Types 1 to 3 are cast to
        // RoleStaffType and use the staff member returned by getIdMaxStaffByStaffType. Types 4, 5
        // and 9 look up related_id, and type 10 uses a fixed NPC attribute.
        switch (npc_type)
        {
            case 1://自己的教练做头像
            case 2:
            case 3:
                {
                    RoleAnimation mgr = clubController.getIdMaxStaffByStaffType((RoleStaffType)npc_type);
                    if (mgr != null)
                    {
                        roleInfo = mgr.roleInfo.attribute;
                        name = roleInfo.staffName;
                    }
                }
                break;
            case 4://队员做头像  播放房间介绍
                roleInfo = BaseRole.createPlayerAttribute(RoleManage.PlayerList[related_id]);
                name = roleInfo.nickname;
                break;
            case 5://自己的员工做头像
                roleInfo = BaseRole.createStaffAttribute(RoleManage.StaffList[related_id]);
                name = roleInfo.staffName;
                break;
            case 9://对战队员做头像 播放
                roleInfo = RoleManage.getMatchRoleAttribute(related_id);
                name = roleInfo.nickname;
                break;
            case 10://播报解说
                roleInfo = RoleManage.getNpcRoleAttribute(10);
                name = roleInfo.nickname;
                break;
        }

        // Any other npc type, or a staff type the club has nobody for, ends here without a view.
        // The panel stays open and the next click advances the sequence.
        if (roleInfo == null)
        {
            Debug.Log("找不到队里的NPC Type = " + (RoleStaffType)npc_type + " 的职员来提示事件" + event_id);
            return;
        }

        currentEventObject = Instantiate(EventDialogue);
        currentEventObject.transform.SetParent(transform, false);
        // These paths are child names inside the EventDialogue prefab; renaming those children
        // breaks the Find calls.
        currentEventObject.transform.Find("Text/Text1").GetComponent<Text>().text = event_content;
        currentEventObject.transform.Find("ImageName/Text").GetComponent<Text>().text = name;

        GameObject role = createRole(roleInfo);
        // Scale and position are set before parenting with worldPositionStays false, so they are
        // kept as local values under NpcImage.
        role.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        role.transform.localPosition = new Vector3(0, -154f, 0);
        role.transform.SetParent(currentEventObject.transform.Find("NpcImage"), false);
    }

    //图片ui
    private void showImage()
    {
        if (event_id == 2)//新建球队 方能音效
        {
            AudioCenter.playSound("upgrade2");
        }

        currentEventObject = Instantiate(EventImage);
        currentEventObject.transform.SetParent(transform, false);
        currentEventObject.transform.Find("ImageLine/Text").GetComponent<Text>().text = event_content;
        // Subtracting 2 maps type 2 to sprite 0 and type 3 to sprite 1.
        currentEventObject.transform.Find("Image/Mask/Image").GetComponent<Image>().sprite = ImageList[event_type - 2];
    }

    //动画UI
    private void showAnimation()
    {
        currentEventObject = Instantiate(EventAnimation);
        currentEventObject.transform.SetParent(transform, false);
        currentEventObject.transform.Find("ImageLine/Text").GetComponent<Text>().text =event_content;

        // Type 10 uses slot 6, and types 4 to 7 map to slots 2 to 5 by subtracting 2.
        int index = 0;
        if (event_type == 10)
        {
            index = 6;
        }
        else
        {
            index = event_type - 2;
        }

        GameObject imageSet = Instantiate(AnimationList[index]);
        imageSet.transform.SetParent(currentEventObject.transform.Find("Image/Mask"), false);

        switch (event_type)
        {
            case 7://对战
                int index7 = 0;
                // Players in kdaList0 fill player1, player2 and so on in list order, so the prefab
                // needs one child for each entry.
                foreach (KDAData data in clubController.matchInfo.kdaList0)
                {
                    RoleUIAnimation role = imageSet.transform.Find("player" + (index7 + 1)).GetComponent<RoleUIAnimation>();
                    role.initRoleInfo(BaseRole.createPlayerAttribute(RoleManage.PlayerList[data.roleid]));
                    role.changeUniformAvatar();
                    index7++;
                }
                imageSet.transform.Find("npc").GetComponent<RoleUIAnimation>().initRoleInfo(RoleManage.getNpcRoleAttribute(2));
                // Adds one manager skill point tip through the countdown UI along with the match
                // animation.
                UIController.singleton.uicountdown.addManagerSkillPointTips(1);
                break;
            case 6://梅开二度
                imageSet.transform.Find("player").GetComponent<RoleUIAnimation>().initRoleInfo(BaseRole.createPlayerAttribute(RoleManage.PlayerList[related_id]));
                imageSet.transform.Find("player").GetComponent<RoleUIAnimation>().changeUniformAvatar();
                imageSet.transform.Find("woman").GetComponent<RoleUIAnimation>().initRoleInfo(RoleManage.getNpcRoleAttribute(3));
                break;
            case 5://新选手到来
                imageSet.transform.Find("bg/Coach").GetComponent<RoleUIAnimation>().initRoleInfo(clubController.getWillWorkStaff().roleInfo.attribute);
                break;
            case 4://发布房间
                imageSet.transform.Find("player1").GetComponent<RoleUIAnimation>().initRoleInfo(clubController.getIdMaxStaffByStaffType(RoleStaffType.assistant).roleInfo.attribute);
                imageSet.transform.Find("player2").GetComponent<RoleUIAnimation>().initRoleInfo(RoleManage.getNpcRoleAttribute(4));
                break;
            case 2://开启新的一天
                int index2 = 0;
                // The counter is raised before the check, so only the first three players fill
                // bg/player1 to bg/player3, and a fourth player stops the loop.
                foreach (RoleAttribute role in clubController.playerList)
                {
                    index2++;
                    if (index2 > 3)
                    {
                        break;
                    }

                    imageSet.transform.Find("bg/player" + index2).GetComponent<RoleUIAnimation>().initRoleInfo(role);
                }
                imageSet.transform.Find("bg/npc").GetComponent<RoleUIAnimation>().initRoleInfo(clubController.getIdMaxStaffByStaffType(RoleStaffType.coach).roleInfo.attribute);
                break;
            case 3://解约队员
                int index3 = 0;
                foreach (RoleAttribute role in clubController.playerList)
                {
                    index3++;
                    if (index3 > 3)
                    {
                        break;
                    }

                    RoleUIAnimation ui = imageSet.transform.Find("bg/player" + index3).GetComponent<RoleUIAnimation>();
                    ui.initRoleInfo(role);
                }

                RoleUIAnimation ui3 = imageSet.transform.Find("bg/npc").GetComponent<RoleUIAnimation>();
                ui3.initRoleInfo(clubController.getIdMaxStaffByStaffType(RoleStaffType.coach).roleInfo.attribute);
                // Same scene as type 2, except that the coach gets a sad face.
                ui3.changeFace(FaceType.sad);
                break;
            case 10://选手升级
                RoleUIAnimation player1 = imageSet.transform.Find("bg/player").GetComponent<RoleUIAnimation>();
                RoleUIAnimation player2 = imageSet.transform.Find("bg/player (1)").GetComponent<RoleUIAnimation>();

                var playerInfo = clubController.getRoleAttributeByRoleId(related_id, RoleType.player);
                player1.initRoleInfo(playerInfo);

                // The second figure is the player recorded as the last master of related_id's
                // talent upgrade.
                int lastpalyerId = UpgradeTalentManage.getPlayerUpgradeTalentLastMasterId(related_id);
                player2.initRoleInfo(clubController.getRoleAttributeByRoleId(lastpalyerId, RoleType.player));

                RoleUIAnimation player3 = imageSet.transform.Find("bg/player (2)").GetComponent<RoleUIAnimation>();
                RoleUIAnimation player4 = imageSet.transform.Find("bg/player (3)").GetComponent<RoleUIAnimation>();
                // The two background figures are not real roles. Each gets a blank attribute with
                // male gender and a random fan avatar.
                player3.attribute = new RoleAttribute();
                player3.attribute.gender = RoleGender.man;
                player3.changeAvatar(RoleManage.getRandomFansAvatar(0));
                player4.attribute = new RoleAttribute();
                player4.attribute.gender = RoleGender.man;
                player4.changeAvatar(RoleManage.getRandomFansAvatar(0));
                break;
                
        }
    }

    //赞助事件UI
    private void showEmail()
    {
        currentEventObject = Instantiate(EventEmail);
        currentEventObject.transform.SetParent(transform, false);

        // npc_type 6 is a sponsor from SponsorManage.sponsorConfig keyed by related_id; npc_type 7
        // is a webcast entry.
        if (npc_type == 6)
        {
            JSONNode node = SponsorManage.sponsorConfig[related_id];
            // The icon resource is UI/sponsor/ plus sponsor_pic plus a suffix. The suffix is 1_1
            // only for an inserted sponsor under the Chinese language, and _1 in every other case.
            if (SponsorManage.isInsertSponsor(related_id))
            {
                if (ConfigManage.isChineseLanguage())
                {
                    currentEventObject.transform.Find("Image_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/sponsor/" + node["sponsor_pic"] + "1_1");
                }
                else
                {
                    currentEventObject.transform.Find("Image_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/sponsor/" + node["sponsor_pic"] + "_1");
                }
            }
            else
            {
                currentEventObject.transform.Find("Image_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/sponsor/" + node["sponsor_pic"] + "_1");
            }

            currentEventObject.transform.Find("Image/Text_desc").GetComponent<Text>().text = CommonManage.getLanguageByID(node["L_sponsor_contract"], string.Empty);
            currentEventObject.transform.Find("Image (1)/Text_name").GetComponent<Text>().text = CommonManage.getLanguageByID(node["L_sponsor"], string.Empty);
        }
        else if (npc_type == 7)
        {
            // related_id is treated as one-based here: related_id 1 reads webcast row 0 and sprite
            // 0.
            JSONNode node = ConfigManage.Data["webcast"][related_id - 1];
            currentEventObject.transform.Find("Image_icon").GetComponent<Image>().sprite = uiController.webcast2Sprites[related_id - 1];
            currentEventObject.transform.Find("Image/Text_desc").GetComponent<Text>().text = CommonManage.getLanguageByID(node["L_webcast_contract"], string.Empty);
            currentEventObject.transform.Find("Image (1)/Text_name").GetComponent<Text>().text = CommonManage.getLanguageByID(node["L_webcast_name"], string.Empty);
        }
    }

    //梅开二度事件UI
    private void showHabit()
    {
        currentEventObject = Instantiate(EventHabit);
        currentEventObject.transform.SetParent(transform, false);

        RoleAttribute attribute = clubController.getRoleAttributeByRoleId(related_id, RoleType.player);
        currentEventObject.GetComponent<list_player_new_habit>().initWithData(attribute);
    }

    //创建角色
    private GameObject createRole(RoleAttribute attribute)
    {
        // The prefab path comes from the gender enum name; for example, RoleGender.man gives
        // Prefabs/man_ui.
        string path = "Prefabs/" + attribute.gender + "_ui";

        GameObject role = (GameObject)Instantiate(Resources.Load(path));
        role.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);
        return role;
    }

    //根据事件类型，制作内容文本
    private string getEventContent(string eventContent)
    {
        // Placeholders %s1 to %s4 are replaced according to event_id, not event_type. Several
        // cases fill them only on the first row (event_seq 0), and some replace the whole text
        // with a string from another table. Ids with no case, or with an empty case, keep the text
        // unchanged.
        switch (event_id)
        {
            case 1://日常对战
                // match_id, match_turn and matchNode are declared here, but the whole switch
                // shares one scope, so later cases assign them without declaring them again.
                int match_id = clubController.matchInfo.id;
                int match_turn = CompetitionManage.getMatchTurn(clubController.matchInfo); ;
                JSONNode matchNode = CompetitionManage.getMatchConfig(match_id);
                JSONNode matchteamNode = CompetitionManage.getTeamConfig(clubController.matchInfo.teamId);

                eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(match_id));
                eventContent = eventContent.Replace("%s2", match_turn.ToString());
                eventContent = eventContent.Replace("%s3", CompetitionManage.getTeamName(clubController.matchInfo.teamId));
                break;
            case 2://胜利开启新的一天
                if (event_seq == 0)
                {
                    match_id = clubController.yesterdayMatch.id;
                    match_turn = CompetitionManage.getMatchTurn(clubController.yesterdayMatch);
                    matchNode = CompetitionManage.getMatchConfig(match_id);
                    eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(match_id));
                    eventContent = eventContent.Replace("%s2", match_turn.ToString());
                    // %s3 gets the win_emotion_up value from the first row of the other table.
                    eventContent = eventContent.Replace("%s3", ConfigManage.Data["other"][0]["win_emotion_up"]);
                }
                break;
            case 3://失败开启新的一天
                if (event_seq == 0)
                {
                    match_id = clubController.yesterdayMatch.id;
                    match_turn = CompetitionManage.getMatchTurn(clubController.yesterdayMatch);
                    matchNode = CompetitionManage.getMatchConfig(match_id);
                    eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(match_id));
                    eventContent = eventContent.Replace("%s2", match_turn.ToString());
                    eventContent = eventContent.Replace("%s3", ConfigManage.Data["other"][0]["lose_emotion_down"]);
                }

                break;
            case 4://选手判断是否加入行会
                JSONNode matchNode2 = CompetitionManage.getMatchConfig(clubController.matchInfo.id);
                JSONNode matchteamNode2 = CompetitionManage.getTeamConfig(clubController.matchInfo.teamId);
                eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(clubController.matchInfo.id));
                eventContent = eventContent.Replace("%s2", CompetitionManage.getTeamName(clubController.matchInfo.teamId));
                break;
            case 5://新手首胜开启新的一天
                if (event_seq == 0)
                {
                    match_id = clubController.yesterdayMatch.id;
                    matchNode = CompetitionManage.getMatchConfig(match_id);
                    eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(match_id));
                    eventContent = eventContent.Replace("%s2", ConfigManage.Data["other"][0]["win_emotion_up"]);
                }
                break;
            case 6://新手首败开启新的一天
                if (event_seq == 0)
                {
                    match_id = clubController.yesterdayMatch.id;
                    matchNode = CompetitionManage.getMatchConfig(match_id);
                    eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(match_id));
                    eventContent = eventContent.Replace("%s2", ConfigManage.Data["other"][0]["lose_emotion_down"]);
                }
                break;
            case 7://决赛
                break;
            case 8://加入行会
                break;
            case 9://梅开二度
                break;
            case 10://升级选手
                break;
            case 11://荣誉转化熟练度
                break;
            case 12://潜力值熟练度
                break;
            case 13://赞助商提醒
                if (event_seq == 0)
                {
                    eventContent = eventContent.Replace("%s1", CommonManage.getLanguageByID(SponsorManage.sponsorConfig[related_id]["L_sponsor"], string.Empty));
                }
                else if (event_seq == 1)
                {
                    // The second row of this event shows the sponsor's contract text instead of
                    // the configured row text.
                    eventContent = CommonManage.getLanguageByID(SponsorManage.sponsorConfig[related_id]["L_sponsor_contract"], string.Empty);
                }
                break;
            case 14://战术手册解锁提示
                eventContent = eventContent.Replace("%s1", CommonManage.getLanguageByID(TacticManage.getTacticNode(related_id)["L_tactic_name"], string.Empty));
                break;
            case 15://招聘选手
                if (event_seq == 0)
                {
                    eventContent = eventContent.Replace("%s1", RoleManage.PlayerList[related_id]["player_name"]);
                }
                else if (event_seq == 1)
                {
                    // The second row is replaced entirely by the hire text of the negotiation
                    // entry for related_id.
                    eventContent = CommonManage.getLanguageByID(NegotiateManage.negotiateList[related_id]["L_player_hire"], string.Empty);
                }
                break;
            case 16://解约选手
                eventContent = CommonManage.getLanguageByID(NegotiateManage.negotiateList[related_id]["L_player_dismiss"], string.Empty);
                break;
            case 17://招聘员工
                eventContent = CommonManage.getLanguageByID(RoleManage.StaffList[related_id]["L_staff_hire"], string.Empty);
                break;
            case 18://解约员工
                eventContent = CommonManage.getLanguageByID(RoleManage.StaffList[related_id]["L_staff_dismiss"], string.Empty);
                break;
            case 19://宣传发布会收获
                // Only the third row (event_seq 2) carries the webcast name and sign bonus.
                if (event_seq == 2)
                {
                    var webcastNode = NightWorkManage.getWebcastConfig(related_id);
                    eventContent = eventContent.Replace("%s1", CommonManage.getLanguageByID(webcastNode.nameId, string.Empty));
                    eventContent = eventContent.Replace("%s2", webcastNode.signBonus.ToString());
                }
                break;
            case 20://选手休假
            case 21:
            case 22://员工休假
            case 23:
                RoleAttribute attribute = null;
                // Ids 22 and 23 look up a staff member, and ids 20 and 21 look up a player; both
                // use related_id.
                if (event_id == 22 || event_id == 23)
                {
                    attribute = clubController.getRoleAttributeByRoleId(related_id, RoleType.staff);
                }
                else
                {
                    attribute = clubController.getRoleAttributeByRoleId(related_id, RoleType.player);
                }

                eventContent = eventContent.Replace("%s1", attribute.nickname);
                eventContent = eventContent.Replace("%s2", attribute.day.ToString());
                // %s3 is the salary before the configured raise: salary / (1 + salary_up),
                // rounded. For example, salary 1200 with salary_up 0.2 gives 1200 / 1.2 = 1000,
                // while %s4 shows 1200.
                eventContent = eventContent.Replace("%s3", Mathf.RoundToInt(attribute.salary * (1f / (1f + ConfigManage.Data["other"][0]["salary_up"].AsFloat))).ToString());
                eventContent = eventContent.Replace("%s4", attribute.salary.ToString());
                break;
            case 24://休假锦标赛
                eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(related_id));
                break;
            case 25://报名杯赛
                // %s2 is the number of days left to sign up for the cup match given by related_id.
                int day = CompetitionManage.getSignupCupMatchLeftDay(related_id);
                eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(related_id));
                eventContent = eventContent.Replace("%s2", day.ToString());
                break;
            case 26://俱乐部上线一周年
                eventContent = eventContent.Replace("%s1", clubController.Season.ToString());
                break;
            case 27://每新增一个赛季
                break;
            case 28://自己的选手首次上场
                eventContent = eventContent.Replace("%s1", clubController.getRoleAttributeByRoleId(related_id, RoleType.player).nickname);
                break;
            case 34://房间升级
                eventContent = eventContent.Replace("%s1", RoomManage.getRoomName(related_id));
                break;
            case 38://赛事邀请
                eventContent = CommonManage.getLanguageByID(CompetitionManage.getMatchConfig(related_id)["L_match_invitation"], string.Empty);
                break;
            case 39://赞助商提醒
                eventContent = CommonManage.getLanguageByID(SponsorManage.sponsorConfig[related_id]["L_sponsor_contract"], string.Empty);
                break;
            case 41://名气不足自动降级
                JSONNode businessNode = UnlockManage.getBusinessNode(related_id, 1);
                eventContent = CommonManage.getLanguageByID(businessNode["L_campaign_levelup"], string.Empty);
                break;
            case 42://赛事邀请结果
                eventContent = CommonManage.getLanguageByID(CompetitionManage.getMatchConfig(related_id)["L_match_invitation_result"], string.Empty);
                break;
            case 51:
                eventContent = eventContent.Replace("%s1", clubController.getRoleAttributeByRoleId(related_id, RoleType.player).nickname);
                eventContent = eventContent.Replace("%s2", CommonManage.getTalentLevelShow(clubController.getRoleAttributeByRoleId(related_id, RoleType.player).talentLevel));
                break;
            case 53:
                if (event_seq == 0)
                {
                    match_id = clubController.yesterdayMatch.id;
                    eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(match_id));
                }
                break;
            case 54:
                if (event_seq == 0)
                {
                    match_id = clubController.yesterdayMatch.id;
                    eventContent = eventContent.Replace("%s1", CompetitionManage.getMatchName(match_id));
                }
                break;
        }

        return eventContent;
    }

    //点击关闭按钮
    public void onClick(GameObject go, PointerEventData eventData)
    {
        AudioCenter.playSound("tap1");
        // Type 8 is the sponsor mail view. It plays its Emaildown animation and waits 0.5 seconds
        // through DelayToInvokeDoUnscaleTime before acting.
        if (event_type == 8) //播放动画，延迟关闭
        {
            //赞助事件
            if (event_id == 39 && TipsManage.tipsUnlockSponorList.Count > 0)
            {
                // For event 39 with sponsors queued in tipsUnlockSponorList, the same row is shown
                // again for the next queued sponsor instead of advancing. event_seq does not
                // change, so the sequence moves on only after the queue is empty and a click takes
                // the else branch.
                currentEventObject.GetComponent<Animator>().Play("Emaildown");
                IEnumerator t = CommonManage.DelayToInvokeDoUnscaleTime(delegate
                {
                    if (TipsManage.tipsUnlockSponorList.Count > 0)
                    {
                        // related_id must be set before showEvent, because getEventContent and
                        // showEmail both read it. The queue entry is removed only after it has
                        // been shown.
                        related_id = TipsManage.tipsUnlockSponorList[0];
                        showEvent(eventList[this.event_seq]);
                        TipsManage.tipsUnlockSponorList.RemoveAt(0);
                    }
                }, 0.5f);
                StartCoroutine(t);
            }
            else
            {
                currentEventObject.GetComponent<Animator>().Play("Emaildown");
                IEnumerator t = CommonManage.DelayToInvokeDoUnscaleTime(delegate
                {
                    checkNextEvent();
                }, 0.5f);
                StartCoroutine(t);
            }
        }
        else
        {
            checkNextEvent();
        }
    }

    //检查下一个事件
    public void checkNextEvent()
    {
        // When event_seq reaches the row count, the event is finished: the UI is destroyed, the
        // caller's callback runs, and then TipsManage is told which event and related id just
        // ended.
        this.event_seq++;
        if (event_seq == eventList.Count)
        {
            DestroyUI();
            if (this.event_call_back != null)
            {
                event_call_back();
            }
            TipsManage.eventTriggerGuide(this.event_id, this.related_id);
        }
        else if(event_seq <= eventList.Count)
        {
            // Otherwise the current view is destroyed and replaced by the next row's view.
            Destroy(currentEventObject);
            showEvent(eventList[this.event_seq]);
        }
    }

    //检查是否获取了冠军
    private void checkWinChampionshipDay()
    {
        //冠军日（只能显示一次）
        if (event_id == 5 && clubController.yesterdayMatch != null && clubController.yesterdayMatch.id == ClubController.championshipLeagueMatchSecondId && CompetitionManage.isCupMatchEnd(clubController.yesterdayMatch))
        {
            // Runs only when yesterday's match was the second championship league match and the
            // cup match has ended. The finish rate picks a grade and a reward: 3 gives B and 2000,
            // 4 gives A and 4000, 5 gives S and 8000. Any other rate leaves an empty grade and 0
            // money.
            int rate = CompetitionManage.getGameFinishRate();
            string rateStr = string.Empty;
            int money = 0;
            // index2 selects which order-2 row of event 43 is used: rate 3 takes the first, rate 4
            // the second, and rate 5 the third.
            int index2 = rate - 3;
            switch (rate)
            {
                case 3:
                    rateStr = "B";
                    money = 2000;
                    break;
                case 4:
                    rateStr = "A";
                    money = 4000;
                    break;
                case 5:
                    rateStr = "S";
                    money = 8000;
                    break;
            }

            int sequen2 = 0;
            // The event's own view is hidden while the summary dialogue plays, and showOldEvent
            // shows it again when the dialogue closes.
            currentEventObject.SetActive(false);
            List<string> contentList = new List<string>();
            for (int i = 0; i < ConfigManage.Data["event"].Count; ++i)
            {
                var node = ConfigManage.Data["event"][i];
                int eventId2 = node["event_id"].AsInt;
                int eventOrder = node["event_order"].AsInt;
                if (eventId2 == 43)
                {
                    // Rows with order 2 are alternatives, and only the index2-th of them is kept,
                    // with the championship day count as %s1. Every other row of event 43 gets the
                    // grade as %s1 and the money as %s2.
                    if (eventOrder == 2)
                    {
                        if (sequen2 == index2)
                        {
                            string thisContent = CommonManage.getLanguageByID(node["L_event_des"], string.Empty).ToString().Replace("%s1", clubController.winChampionshipDay.ToString());
                            contentList.Add(thisContent);
                        }
                        sequen2++;
                    }
                    else
                    {
                        string thisContent2 = CommonManage.getLanguageByID(node["L_event_des"], string.Empty).ToString().Replace("%s1", rateStr);
                        thisContent2 = thisContent2.Replace("%s2", money.ToString());
                        contentList.Add(thisContent2);
                    }
                }
            }

            GameObject eventObject = Instantiate(EventDialogueGuide);
            eventObject.transform.SetParent(transform, false);
            eventObject.GetComponent<EventDialogueGuide>().initData(contentList, showOldEvent);

            // The reward is added as soon as the dialogue is created, not when it closes.
            clubController.addMoney(money);
        }
    }

    /// <summary>
    /// Callback of the summary dialogue; restores the view that checkWinChampionshipDay hid.
    /// </summary>
    private void showOldEvent()
    {
        currentEventObject.SetActive(true);
    }
}
