/*
 * Runs the personal settlement screen after a match, advancing one step per click. init decides
 * win or loss, poses each player's figure, sums their popularity and builds one popularity row per
 * player, which also grants match experience. Each click, accepted only while
 * playerSettlementCanClick is true, raises playerSettlementSeq: queued match events play until one
 * has something to show, then vitality is settled, then the MVP panel opens on a win.
 * getMatchEventValue turns config rows into effect values scaled by the summed popularity, for the
 * events, the MVP panel and addClubRes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Globalization;
public class UI_MatchPlayerSettlement : UI_Base
{

    #region 界面元素

    public UI_Game ui_Game;
    public GameObject nextButton;
    public Text personalSettlementTitleText;
    public Text personalSettlementFansText;
    public Text personalSettlementProfessionText;
    public Text personalSettlementReputationText;
    public Text personalSettlementAddFansText;
    public Text personalSettlementAddProfessionText;
    public Text personalSettlementAddReputationText;
    public Transform personalSettlementResultMask;
    public GameObject finishWinPrefab;
    public GameObject finishLosePrefab;

    public Transform popularityListTransform;
    public GameObject listPlayerPopularityPrefab;
    public UI_MatchMvp ui_MatchMvpPrefab;

    #endregion

    #region 变量

    private matchInformation matchInfo;
    /// <summary>
    /// Figure for each player in kdaList0, keyed by role id; the event checks find players here.
    /// </summary>
    private Dictionary<int, RoleUIAnimation> roleDic;
    private bool isWin;
    /// <summary>
    /// Cleared at the start of each handled click and set again by a delayed callback, so clicks
    /// that arrive during an animation are dropped.
    /// </summary>
    private bool playerSettlementCanClick;
    /// <summary>
    /// Settlement step: 1 plays events and 3 opens the MVP panel; it is raised at the start of
    /// every handled click.
    /// </summary>
    private int playerSettlementSeq;
    private float animationDelayTime = 1f;
    /// <summary>
    /// Seconds per delay unit returned by the event checks.
    /// </summary>
    private float unitDelayTime = 0.5f;
    /// <summary>
    /// Popularity rows keyed by role id, filled by showPlayerPopularityList and used for
    /// experience, popularity popups and vitality.
    /// </summary>
    private Dictionary<int, list_player_popularity> matchPlayerList = new Dictionary<int, list_player_popularity>();

    /// <summary>
    /// Sum of the players' popularity, gathered in init before any event values are read, since
    /// getMatchEventValue scales by it.
    /// </summary>
    private int popularitySum = 0;
    /// <summary>
    /// The match's "match_rank", which selects the match_settlements rows that apply.
    /// </summary>
    private int matchLevel = 1;

    /// <summary>
    /// Event ids still to play, consumed from the front by clickPlayerSettlement.
    /// </summary>
    private List<int> match_event_list = new List<int>();

    private static Action cachedAction;

    #endregion

    public override void Start()
    {
        base.Start();
        // The whole panel is the click target that advances the settlement.
        EventTriggerListener.Get(gameObject).onClick = clickPlayerSettlement;
        init();
    }
    private ActionType loseIdleType
    {
        get
        {
            // Integer Random.Range excludes 6, so each read picks anew from finish_lose1 to
            // finish_lose5.
            int finish_type = UnityEngine.Random.Range(1, 6);
            return (ActionType)Enum.Parse(typeof(ActionType), "finish_lose" + finish_type);
        }
    }

    private ActionType winIdleType
    {
        get
        {
            int finish_type = UnityEngine.Random.Range(1, 6);
            return (ActionType)Enum.Parse(typeof(ActionType), "finish_win" + finish_type);
        }
    }


    /*
        创建数值变化列表
     */
    public void showPlayerPopularityList()
    {
        // Rows start at x = -312 and step 156 to the right, so the fifth row sits at x = 312.
        Vector3 basePosition = new Vector3(-312f, -157f, 0);
        foreach (KeyValuePair<int, RoleUIAnimation> kvp in roleDic)
        {
            GameObject item = Instantiate(listPlayerPopularityPrefab);
            item.transform.SetParent(popularityListTransform, false);
            item.transform.localPosition = basePosition;
            list_player_popularity listItem = item.GetComponent<list_player_popularity>();
            listItem.initWithData(kvp.Value.attribute);
            // Keys match roleDic's, so roleDic's unique keys keep this Add from meeting a
            // duplicate.
            matchPlayerList.Add(listItem.attribute.roleid, listItem);
            basePosition = basePosition + new Vector3(156f, 0, 0);
        }
        // Experience is granted only after all rows exist, because addPlayerExp walks
        // matchPlayerList.
        addPlayerExp();
    }

    public void addPlayerExp()
    {
        // The level comes from the config of matchInfo.teamId, the team named after "VS" in the
        // MVP title.
        int teamLevel = CompetitionManage.getTeamConfig(matchInfo.teamId)["team_professional"].AsInt;
        foreach (KeyValuePair<int, list_player_popularity> kvp in matchPlayerList)
        {
            // Per-hour experience times the configured match time, halved on a loss, then scaled
            // by the skills: 200 becomes 100 on a loss, and skill values summing to 0.25 raise it
            // to 125.
            float exp = Player.eachHourMatchExp(teamLevel) * ConfigManage.Data["other"][0]["match_exp_time"].AsInt;
            if (!isWin)
            {
                exp /= 2;
            }
            // 战术训练技能，出赛人经验增加
            exp *= 1 + SkillManage.getSkillValue(37) + SkillManage.getSkillValue(88, kvp.Value.attribute);
            kvp.Value.addMatchExp(exp);
        }
    }
    /// <summary>
    /// 点击按钮事件
    /// 1.每点一次，显示一件事件
    /// 2.当显示完所有事件之后，进行术后状态值变化
    /// </summary>
    private void clickPlayerSettlement(GameObject go, PointerEventData eventData)
    {

        if (!playerSettlementCanClick)
        {
            return;
        }
        playerSettlementCanClick = false;
        // By default the next click unlocks after one unit, 0.5 s, on the unscaled helper below.
        float delayTime = unitDelayTime;
        // Raised before the switch, so the first click lands on step 1.
        playerSettlementSeq++;
        switch (playerSettlementSeq)
        {
            case 0:
                Debug.Log("已经结算过经验了，不应该执行到这里");
                break;
            case 1:
                int eventDelayTime = 0;

                // Each event is removed before it is settled, and one that returns 0 (nothing to
                // show, or any event but 1 after a loss) is passed over within the same click. The
                // first event returning a positive count stops the loop, locks clicks for that
                // many units and steps the sequence back so the next click resumes the list; two
                // rampage players lock clicks for 1 s.
                while (match_event_list.Count > 0)
                {
                    int event_id = match_event_list[0];
                    match_event_list.RemoveAt(0);
                    eventDelayTime = settleMatchEvent(event_id);
                    if (eventDelayTime > 0)
                    {
                        delayTime = eventDelayTime * unitDelayTime;
                        playerSettlementSeq--;
                        break;
                    }
                }

                //略过没有事件的剩余动画
                if (eventDelayTime == 0)
                {
                    // Reached when the list runs out with nothing left to show, so vitality is
                    // settled on this click and the sequence moves to 2; the next click then opens
                    // the MVP step.
                    settleMatchVitality();
                    playerSettlementSeq++;
                }

                break;
            case 2:
                settleMatchVitality();
                playerSettlementSeq++;
                break;
            case 3:
                // The sequence stays at 3, so later clicks fall through the switch and only re-arm
                // the click lock.
                showMvpUI();
                break;
        }

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(
            delegate { playerSettlementCanClick = true; }, delayTime));
    }

    public void init()
    {
        // Events play in the order 1, 7, 2, 3, 4, 5; event 6 is not queued here, and its values
        // are read by the MVP panel.
        match_event_list.Add(1);
        match_event_list.Add(7);
        match_event_list.Add(2);
        match_event_list.Add(3);
        match_event_list.Add(4);
        match_event_list.Add(5);

        matchInfo = clubController.matchInfo;
        matchLevel = CompetitionManage.getMatchConfig(matchInfo.id)["match_rank"].AsInt;
        int matchResult = CompetitionManage.getMatchResult(matchInfo);
        // Only a result of 1 counts as a win; any other value leaves isWin false.
        if (matchResult == 1)
        {
            isWin = true;
            AudioCenter.playSound("cheer");
        }

        roleDic = new Dictionary<int, RoleUIAnimation>();
        GameObject winOrLoseObj;
        if (isWin)
        {
            winOrLoseObj = Instantiate(finishWinPrefab);
            winOrLoseObj.transform.SetParent(personalSettlementResultMask, false);
        }
        else
        {
            winOrLoseObj = Instantiate(finishLosePrefab);
            winOrLoseObj.transform.SetParent(personalSettlementResultMask, false);
        }

        int idx = 0;
        foreach (KDAData kdaData in matchInfo.kdaList0)
        {
            RoleAttribute playerAttritube = clubController.getRoleAttributeByRoleId(kdaData.roleid);
            // Summed here, before showPlayerPopularityList and any event, so every later
            // getMatchEventValue sees the full total.
            popularitySum += playerAttritube.popularity;
            // Figures are found by the path bg1/man_ui1, man_ui2 and so on in list order, and
            // shrink 0.08 per place, so the fifth is scaled to 0.68.
            RoleUIAnimation ui = winOrLoseObj.transform.Find("bg1/man_ui" + (idx + 1)).GetComponent<RoleUIAnimation>();
            ui.transform.localScale = Vector3.one - new Vector3(idx * 0.08f, idx * 0.08f, idx * 0.08f);
            ui.initRoleInfo(playerAttritube);
            // A separate avatar takes the player's look, so the loss branch can change the face
            // without writing to the player's own avatar object.
            RoleAvatar avatar = new RoleAvatar(0, 0, 0, 5, 5);
            avatar.hair = playerAttritube.roleAvatar.hair;
            avatar.face = playerAttritube.roleAvatar.face;
            avatar.head = playerAttritube.roleAvatar.head;
            avatar.glass = playerAttritube.roleAvatar.glass;
            avatar.glass1 = playerAttritube.roleAvatar.glass1;
            avatar.skinColor = playerAttritube.roleAvatar.skinColor;
            avatar.hairColor = playerAttritube.roleAvatar.hairColor;
            avatar.skirtColor = playerAttritube.roleAvatar.skirtColor;
            if (isWin)
            {
                // Win poses start 0.2 s apart per figure and then return to idle; loss poses start
                // together and have no idle queued after them.
                ui.changeAnimation(winIdleType, false, idx * 0.2f);
                ui.addAnimation(ActionType.idle);
            }
            else
            {
                avatar.face = 18;
                ui.changeAnimation(loseIdleType, false, 0);
            }
            ui.changeAvatar(avatar);

            roleDic.Add(playerAttritube.roleid, ui);
            idx++;
        }
        showPlayerPopularityList();
        if (isWin)
        {
            personalSettlementTitleText.text = CommonManage.getLanguageByID("UI_words_170");
        }
        else
        {
            personalSettlementTitleText.text = CommonManage.getLanguageByID("UI_words_171");
        }
        // Clicks unlock 1 s after the screen is set up.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(
            delegate { playerSettlementCanClick = true; }, 1));
    }

    private int settleMatchEvent(int event_id)
    {
        // Returns how many delay units the event's animation needs, with 0 meaning nothing to
        // show. After a loss only event 1 runs, so the other queued events are skipped.
        int delayDisplayEventMultiple = 0;
        if (!isWin && event_id != 1)
        {
            return delayDisplayEventMultiple;
        }

        switch (event_id)
        {
            case 1:
                // Event 1 always counts as one unit, whatever checkMatchResult returns.
                checkMatchResult(getMatchEventValue(event_id));
                delayDisplayEventMultiple = 1;
                break;
            case 2:
                delayDisplayEventMultiple = checkLegendary(getMatchEventValue(event_id));
                break;
            case 3:
                delayDisplayEventMultiple = checkMultipleKill(3, getMatchEventValue(event_id));
                break;
            case 4:
                delayDisplayEventMultiple = checkMultipleKill(4, getMatchEventValue(event_id));
                break;
            case 5:
                delayDisplayEventMultiple = checkMultipleKill(5, getMatchEventValue(event_id));
                break;
            case 6:
                delayDisplayEventMultiple = checkMVP(getMatchEventValue(event_id));
                break;
            case 7:
                delayDisplayEventMultiple = checkRampage(getMatchEventValue(event_id));
                break;
        }
        return delayDisplayEventMultiple;
    }

    private void settleMatchVitality()
    {
        int vitalityRecover = 0;
        if (isWin)
        {
            // The win bonus is truncated to an int and added as spirit to every player; on a loss
            // it is 0.
            vitalityRecover = (int)SkillManage.getSkillValue(148);
        }
        foreach (list_player_popularity playerPopularity in matchPlayerList.Values)
        {
            RoleAttribute playerItem = playerPopularity.attribute;
            //以2小时为基准时间，进行计算体力
            int vitalityExpend = -Mathf.CeilToInt(matchInfo.time / 120f);
            //战术精通 技能，比赛中减少的体力减少。
            float skillValue = SkillManage.getSkillValue(127, playerItem);
            // 击杀大于死亡，体力增加
            float skillValue1 = 0f;
            // The kill-over-death bonus applies only when this player's own KDA entry has more
            // kills than deaths.
            foreach (KDAData kdaData in clubController.matchInfo.kdaList0)
            {
                if (kdaData.roleid == playerPopularity.attribute.roleid)
                {
                    if (kdaData.killCount > kdaData.dieCount)
                    {
                        skillValue1 = SkillManage.getSkillValue(146);
                    }
                }
            }

            float staffBuffValue = playerItem.getStaffSkillBuffValue(staffSkillBuff.VitalityExpend);
            // All modifiers add into one factor before rounding: -2 with a factor of 1.5 gives -3.
            vitalityExpend = Mathf.RoundToInt(vitalityExpend * (1 + skillValue + skillValue1 + staffBuffValue));
            playerPopularity.showReduceMatchVitality(vitalityExpend);
            playerPopularity.attribute.addSpirit(vitalityRecover);
        }

        // The guide event fires 0.9 s later, after the vitality display has begun.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate { GuideManage.triggerEvent(GuideEvent.SettleMatchPlayer); }, 0.9f));
    }

    private void addPlayerPopularity(int value, RoleUIAnimation role, float delay_time = 0f)
    {
        // The popup is placed 2.2 units above the figure, scaled by its height scale, so the fifth
        // figure at 0.68 gets about 1.5 units. The delay lets several players' popups appear one
        // after another.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
        {
            matchPlayerList[role.attribute.roleid].addMatchPopularity(value,
                role.transform.position + new Vector3(0, 2.2f, 0) * role.transform.localScale.y);
        }, delay_time));

    }

    private void doPlayPersonalAnimation(RoleUIAnimation role, Dictionary<int, float> eventValue, string tips, float delay_time)
    {
        // Sets the title for one player; the multi-player checks then overwrite it with all names
        // joined.
        personalSettlementTitleText.text = role.attribute.nickname + " " + tips;
        role.changeAnimation(ActionType.finish_win6, false, 0f);
        role.addAnimation(ActionType.idle);
        // The Clappers value is rounded up before it is applied.
        addPlayerPopularity(Mathf.CeilToInt(eventValue[(int)MatchSettlementEffect.Clappers]), role, delay_time);
    }

    /// <summary>
    /// 比赛结果
    /// </summary>
    /// <returns></returns>
    private int checkMatchResult(Dictionary<int, float> eventValue)
    {
        // On a win every player gains the Clappers value rounded up, and on a loss every player
        // loses 5, all without delay.
        int animationLength = 0;
        if (isWin)
        {
            foreach (KDAData kdaData in matchInfo.kdaList0)
            {
                RoleUIAnimation role = roleDic[kdaData.roleid];
                addPlayerPopularity(Mathf.CeilToInt(eventValue[(int)MatchSettlementEffect.Clappers]), role);
            }
        }
        else
        {
            foreach (KDAData kdaData in matchInfo.kdaList0)
            {
                RoleUIAnimation role = roleDic[kdaData.roleid];
                addPlayerPopularity(-5, role);
            }
        }
        animationLength = 5;
        return animationLength;
    }

    private int checkMVP(Dictionary<int, float> eventValue)
    {
        // Only strictly higher scores change the pick, and if no score exceeds 0 the first figure
        // in roleDic is used.
        float maxScore = 0;
        RoleUIAnimation ui = roleDic.Values.First();
        foreach (KDAData kdaData in matchInfo.kdaList0)
        {
            float score = kdaData.getKDAScore();
            if (score > maxScore)
            {
                maxScore = score;
                ui = roleDic[kdaData.roleid];
            }
        }
        doPlayPersonalAnimation(ui, eventValue, CommonManage.getLanguageByID("match_settlements_8"), 0f);
        return 1;
    }
    private int checkRampage(Dictionary<int, float> eventValue)
    {
        int animationLength = 0;
        List<string> roleNames = new List<string>();
        foreach (KDAData kdaData in matchInfo.kdaList0)
        {
            // 获得记分牌达人奇迹
            if (kdaData.continuousKill >= 4 && kdaData.continuousKill < 8)
            {
                // Streaks from 4 to 7 count here, while 8 and above belong to checkLegendary, so
                // no player is shown by both.
                roleNames.Add(roleDic[kdaData.roleid].attribute.nickname);
                AimsManage.tryDoneAims(13);
                // Each qualifying player's popup waits one unit longer than the previous one, so
                // the third starts after 1.0 s.
                doPlayPersonalAnimation(roleDic[kdaData.roleid], eventValue, CommonManage.getLanguageByID("match_settlements_3"), (animationLength) * unitDelayTime);
                animationLength++;
            }
        }
        // When anyone qualified, the title ends up listing all their names, and the returned count
        // locks clicks for that many units.
        if (roleNames.Count > 0) personalSettlementTitleText.text = String.Join(",", roleNames.ToArray()) + " " + CommonManage.getLanguageByID("match_settlements_3");

        return animationLength;
    }

    private int checkLegendary(Dictionary<int, float> eventValue)
    {
        int animationLength = 0;
        List<string> roleNames = new List<string>();
        foreach (KDAData kdaData in matchInfo.kdaList0)
        {
            if (kdaData.continuousKill >= 8)
            {
                roleNames.Add(roleDic[kdaData.roleid].attribute.nickname);
                doPlayPersonalAnimation(roleDic[kdaData.roleid], eventValue, CommonManage.getLanguageByID("match_settlements_4"), (animationLength) * unitDelayTime);
                animationLength++;
            }
        }
        if (roleNames.Count > 0) personalSettlementTitleText.text = String.Join(",", roleNames.ToArray()) + " " + CommonManage.getLanguageByID("match_settlements_4");

        return animationLength;
    }

    private int checkMultipleKill(int killNum, Dictionary<int, float> eventValue)
    {
        int animationLength = 0;
        List<string> roleNames = new List<string>();
        foreach (KDAData kdaData in matchInfo.kdaList0)
        {
            //多杀
            if (kdaData.multipleKill == killNum)
            {
                // Only an exact multipleKill match counts, so a player with a five-kill is shown
                // for event 5 but not for 3 or 4.
                roleNames.Add(roleDic[kdaData.roleid].attribute.nickname);
                // 获得记分牌达人奇迹
                AimsManage.tryDoneAims(14);
                // Tags 5, 6 and 7 go with kill counts 3, 4 and 5.
                string languageTag = "match_settlements_5";
                if (killNum == 4) languageTag = "match_settlements_6";
                if (killNum == 5) languageTag = "match_settlements_7";
                doPlayPersonalAnimation(roleDic[kdaData.roleid], eventValue, CommonManage.getLanguageByID(languageTag), (animationLength) * unitDelayTime);
                animationLength++;
            }
        }
        if (roleNames.Count > 0)
        {
            string languageTag = "match_settlements_5";
            if (killNum == 4) languageTag = "match_settlements_6";
            if (killNum == 5) languageTag = "match_settlements_7";
            personalSettlementTitleText.text = String.Join(",", roleNames.ToArray()) + " " + CommonManage.getLanguageByID(languageTag);
        }

        return animationLength;
    }

    /// <summary>
    /// 取出该赛事对影响值
    /// </summary>
    /// <param name="event_type"></param>
    /// <returns></returns>
    public Dictionary<int, float> getMatchEventValue(int event_type)
    {
        Dictionary<int, float> eventValue = new Dictionary<int, float>();
        // Only the first row whose event_type and team_League_level both match is used; with no
        // match the result is empty.
        for (int i = 0; i < ConfigManage.Data["match_settlements"].Count; i++)
        {
            JSONNode node = ConfigManage.Data["match_settlements"][i];
            if (node["event_type"].AsInt == event_type && node["team_League_level"].AsInt == matchLevel)
            {
                // The text holds dash-separated key-value pairs joined by underscores, so
                // "1-2.5_3-10" gives {1: 2.5, 3: 10}, and a repeated key makes Add throw. Values
                // parse with the invariant culture, so a dot is the decimal mark on any device
                // locale.
                string[] effects = node["campaign_effect_coefficient"].ToString().Split('_');
                foreach (string effect in effects)
                {
                    string[] kv = effect.Split('-');
                    eventValue.Add(int.Parse(kv[0]), float.Parse(kv[1], CultureInfo.InvariantCulture));
                }
                break;
            }
        }
        Dictionary<int, float> eventValueRevise = new Dictionary<int, float>();
        //不同效果的修正
        foreach (KeyValuePair<int, float> kv in eventValue)
        {
            // Contribution and Sponsorship grow by 1 + 0.1·p^0.55 and Attention by 10 + p^0.55,
            // where p is the summed popularity; Clappers is kept and any other key is dropped.
            // With p = 100, p^0.55 ≈ 12.6, so a Contribution of 10 becomes about 22.6 and an
            // Attention of 10 about 226.
            switch (kv.Key)
            {
                case (int)MatchSettlementEffect.Contribution:
                    eventValueRevise.Add((int)MatchSettlementEffect.Contribution, eventValue[(int)MatchSettlementEffect.Contribution] * (1f + 0.1f * UnityEngine.Mathf.Pow(popularitySum, 0.55f)));
                    break;
                case (int)MatchSettlementEffect.Sponsorship:
                    eventValueRevise.Add((int)MatchSettlementEffect.Sponsorship, eventValue[(int)MatchSettlementEffect.Sponsorship] * (1f + 0.1f * UnityEngine.Mathf.Pow(popularitySum, 0.55f)));
                    break;
                case (int)MatchSettlementEffect.Attention:
                    eventValueRevise.Add((int)MatchSettlementEffect.Attention, eventValue[(int)MatchSettlementEffect.Attention] * (10f + 1f * UnityEngine.Mathf.Pow(popularitySum, 0.55f)));
                    break;
                case (int)MatchSettlementEffect.Clappers:
                    eventValueRevise.Add((int)MatchSettlementEffect.Clappers, eventValue[(int)MatchSettlementEffect.Clappers]);
                    break;
            }
        }

        return eventValueRevise;
    }

    //下一步按钮
    public void clickNext()
    {
        // Staff buffs, which vitality settlement reads, are cleared for every club player before
        // the game moves on.
        foreach (RoleAttribute playerAttribute in clubController.playerList)
        {
            playerAttribute.resetStaffSkillBuff();
        }

        ui_Game.clickPersonalSettlementNext();
    }

    private void showMvpUI()
    {
        if (isWin)
        {
            // Existing children are hidden before the MVP panel is parented, so the panel itself
            // stays visible; on a loss only the next button appears.
            foreach (Transform item in transform)
            {
                item.gameObject.SetActive(false);
            }
            UI_MatchMvp ui_MatchMvp = Instantiate(ui_MatchMvpPrefab);
            // initData receives this screen so it can read event 6's values and grant the MVP
            // popularity.
            ui_MatchMvp.initData(this);
            ui_MatchMvp.transform.SetParent(transform, false);
        }
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate
         {
             nextButton.SetActive(true);
             nextButton.GetComponent<CanvasGroup>().DOFade(1, 1f).SetUpdate(true);
         }, 1f));
    }

    /// <summary>
    /// 在这里就增加俱乐部属性，倒计时之后就会显示了
    /// </summary>
    public void addClubRes()
    {
        // The totals are shown before the rewards are applied, and the Add texts below receive the
        // new totals.
        personalSettlementFansText.text = clubController.Fans.ToString();
        personalSettlementProfessionText.text = clubController.Professional.ToString();
        personalSettlementReputationText.text = clubController.Reputation.ToString();

        Dictionary<int, float> eventValue = getMatchEventValue(1); ;

        if (isWin)
        {
            // When isChampionOfMatch returns false the full event 1 values are added; when it
            // returns true they are halved, so a Contribution of 22.6 adds 11.3.
            bool reMatch = !CompetitionManage.isChampionOfMatch(matchInfo.id);

            //只有非首冠才会减半
            if (reMatch)
            {
                clubController.addReputation(eventValue[(int)MatchSettlementEffect.Contribution], 0f);
                clubController.addProfessional(eventValue[(int)MatchSettlementEffect.Sponsorship], 0f);
                clubController.addFans(eventValue[(int)MatchSettlementEffect.Attention], 0f);
            }
            else
            {
                print("非首胜，奖励减半");
                clubController.addReputation(eventValue[(int)MatchSettlementEffect.Contribution] / 2f, 0f);
                clubController.addProfessional(eventValue[(int)MatchSettlementEffect.Sponsorship] / 2f, 0f);
                clubController.addFans(eventValue[(int)MatchSettlementEffect.Attention] / 2f, 0f);
            }
        }
        else
        {
            // A loss subtracts half of each value.
            clubController.addReputation(-eventValue[(int)MatchSettlementEffect.Contribution] / 2f, 0f);
            clubController.addProfessional(-eventValue[(int)MatchSettlementEffect.Sponsorship] / 2f, 0f);
            clubController.addFans(-eventValue[(int)MatchSettlementEffect.Attention] / 2f, 0f);
        }

        if (isWin)
        {
            // Win numbers get a green fill with a dark green outline, and loss numbers a red fill
            // with a dark red outline.
            personalSettlementAddFansText.color = new Color32(0, 255, 65, 255);
            personalSettlementAddFansText.GetComponent<CircleOutline>().effectColor = new Color32(0, 101, 17, 255);
            personalSettlementAddProfessionText.color = new Color32(0, 255, 65, 255);
            personalSettlementAddProfessionText.GetComponent<CircleOutline>().effectColor = new Color32(0, 101, 17, 255);
            personalSettlementAddReputationText.color = new Color32(0, 255, 65, 255);
            personalSettlementAddReputationText.GetComponent<CircleOutline>().effectColor = new Color32(0, 101, 17, 255);
        }
        else
        {
            personalSettlementAddFansText.color = new Color32(255, 68, 68, 255);
            personalSettlementAddFansText.GetComponent<CircleOutline>().effectColor = new Color32(129, 0, 0, 255);
            personalSettlementAddProfessionText.color = new Color32(255, 68, 68, 255);
            personalSettlementAddProfessionText.GetComponent<CircleOutline>().effectColor = new Color32(129, 0, 0, 255);
            personalSettlementAddReputationText.color = new Color32(255, 68, 68, 255);
            personalSettlementAddReputationText.GetComponent<CircleOutline>().effectColor = new Color32(129, 0, 0, 255);
        }
        personalSettlementAddFansText.text = clubController.Fans.ToString();
        personalSettlementAddProfessionText.text = clubController.Professional.ToString();
        personalSettlementAddReputationText.text = clubController.Reputation.ToString();
    }

}
