/*
 * Runs one match day's screens from intro to return, for a normal match, a cup continuation or a
 * simulation panel, as Start chooses. In the normal path the VS intro leads to fan and commentator
 * lines, then the hall with the popularity bar or cup route, then lineup selection, hero
 * selection, lineup confirmation, and finally startMatch opens the battle screen and destroys this
 * one. When the screen opens again with a positive match step, it goes to personal settlement,
 * optional new habits, money and point rewards, and league or cup results, and ends in
 * checkFinalWin and the loading transition back to the club. matchInfo, matchNode and matchType
 * are loaded at the start and read by almost every step. Click gates such as canNext,
 * vsAnimationCanClick and startMatchCanClick are opened by unscaled-time delays, so taps cannot
 * run ahead of the animations.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UI_Game : UI_Base {

    /// <summary>
    /// Shifted up by the screen height offset in Start when the screen is not extra long;
    /// bottomTransform is shifted down by the same amount.
    /// </summary>
    public Transform topTransform;
    public Transform bottomTransform;
    public GameObject node_battle_show;
    public GameObject node_hall;
    public GameObject node_selectPlayer;
    public GameObject node_confirmPlayer;
    public GameObject node_Settlement;
    public GameObject node_SettlementHabit;
    public GameObject node_SettlementPlayer;
    public GameObject node_MatchDialogue;
    public GameObject node_Loading;
    public UI_MatchLeagueResult ui_MatchLeagueResult;
    public UI_MatchSelectHero ui_MatchSelectHero;

    public UI_MatchSimulation ui_MatchSimulation;
    public UI_MatchSimulationSingle ui_MatchSimulationSingle;
    public UI_MatchSimulationLPL ui_MatchSimulationLPL;

    /// <summary>
    /// Faded in one second after the confirm page opens, together with startMatchCanClick, and
    /// hidden again by startMatch.
    /// </summary>
    public GameObject confirmNextObject;
    public GameObject personSettlementNextObject;
    public GameObject settlementHabitNextObject;
    public GameObject settlementNextObject;
    public GameObject settlement1NextObject;
    public GameObject settlement2NextObject;
    public GameObject fansDialogueNextObject;
    public GameObject commentaryGO;
    public Text commentaryNameText;
    public Text commentaryText;
    public Animator commentaryTextAnimator;
    public Animator topAnimator;
    public Animator leftAnimator;
    public Animator rightAnimator;
    public Animator bottomAnimator;
    public Animator bottomMidAnimator;

    public GameObject blastBlue;
    public GameObject blastRed;
    public GameObject blastMid;
    public GameObject championPrefab;
    public Text titleText;
    public Animator teamLogoBattleAnimator;
    public Text vsTeamNameText1;
    public Text vsTeamNameText2;
    public team_logo teamLogo1;
    public team_logo teamLogo2;

    public GameObject myInfoObject;
    public GameObject enemyInfoObject;
    public GameObject barInfoObject;

    public AudioSource musicAudioSource;
    public AudioClip talkMusic;
    public AudioClip winCheer1Music;

    /// <summary>
    /// Set to true in showFinalSettlement only when a cup win ends the cup; checkFinalWin reads it
    /// to choose the champion flow. None of these three flags is reset here, so each instance
    /// starts with them false.
    /// </summary>
    bool isFinalWin = false;
    bool isWin = false;

    bool isCupEnd = false;
    /// <summary>
    /// Starter rows built by showSelectPlayer; changePlayer searches them for a matching position
    /// and showHeroSelect applies starter bonuses to them.
    /// </summary>
    List<list_player_5> playerMatchList = new List<list_player_5>();
    List<list_player_6> playerBenchList = new List<list_player_6>();
    /// <summary>
    /// Rows of both teams on the confirm page; updateConfigEnemyDifficulty destroys them all before
    /// rebuilding.
    /// </summary>
    List<list_player_8> playerConfirmList = new List<list_player_8>();
    // 队伍基本信息
    public Text teamNameText1;
    public Text levelText1;
    public Text rankText1;
    public Text scoreText1;

    public Text teamNameText2;
    public Text levelText2;
    public Text rankText2;
    public Text scoreText2;
    // 人气横条
    public Text barTeamNameText1;
    public Text barReputationText1;
    public Text barPeopleText1;
    public Image barImage1;
    public Transform barDebuffImage1;
    /// <summary>
    /// Own supporter count, rolled and capped in startAnimation1, then compared with supportPeople2
    /// in startAnimation3.
    /// </summary>
    int supportPeople1;
    public Text barTeamNameText2;
    public Text barReputationText2;
    public Text barPeopleText2;
    public Image barImage2;
    public Transform barDebuffImage2;
    int supportPeople2;
    /// <summary>
    /// Own share of all supporters, from 0 to 1, which sets how the 1316 bar width is split between
    /// blue and red.
    /// </summary>
    float supportPercent;
    // 比赛阵容选择
    public Transform playerList1;
    public Transform playerList2;
    /// <summary>
    /// Indexed by each starter's slot number in showSelectPlayer, so it needs at least as many
    /// entries as there are starters.
    /// </summary>
    public list_player_7[] playerMapList;
    public InputField enemyDifficultyInput;

    // 主力阵容确认
    public Image[] posImageList;
    public Text confirmTeamNameText1;
    public Text confirmTeamNameText2;
    public team_logo confirmTeamLogo1;
    public team_logo confirmTeamLogo2;
    public Text confirmScoreText1;
    public Text confirmScoreText2;

    // 习惯
    public bool canNext;
    /// <summary>
    /// Rebuilt on every clickPersonalSettlementNext. settleHabits fills it with the drawn players,
    /// and it is then passed on to the habit trigger.
    /// </summary>
    private List<RoleAttribute> getHabitPlayerList;
    public GameObject listHabitPrefab;
    public Text matchMoneyText;
    public Text sponsorMoneyText;
    public Text salesAroundMoneyText;
    public Text fansGiftText;
    public Text[] pointsListText;
    public GameObject settlementScrollView;
    public GameObject settlementListPlayerWidget;
    private List<RoleAttribute> matchGetHabitList = new List<RoleAttribute>();
    /// <summary>
    /// Fan lines, taken from the front one per tap, before any commentary is shown.
    /// </summary>
    private List<string> fansSentencesList = new List<string>();
    /// <summary>
    /// Cleared for one second after each dialogue tap, so quick taps cannot skip lines while the
    /// bubbles animate.
    /// </summary>
    private bool fansSentencesCanClick = true;
    /// <summary>
    /// Commentator lines shown after the fan lines run out; once both lists are empty, the next tap
    /// opens the hall.
    /// </summary>
    private List<matchStartCommentary> commentarySentencesList = new List<matchStartCommentary>();
    private Dictionary<int, list_player_popularity> matchPlayerList = new Dictionary<int, list_player_popularity>();
    /// <summary>
    /// Loaded in init, or in Start on the cup-continuation path, and replaced in
    /// checkHaveNextMatchAndSignUpCupMatch once the cup advances.
    /// </summary>
    matchInformation matchInfo;
    JSONNode matchNode;
    int matchType;
    public GameObject mask;
    private Dictionary<int, RoleUIAnimation> roleDic;
    public Animator fansDialogueAnimator;
    // 杯赛
    cup_route cupMatchRoute;

    /// <summary>
    /// Public and read in Start to skip the VS intro and go to the staff skill page. It also
    /// empties the fan lines in the dialogue, and it is set to true here once a cup advances to its
    /// next round.
    /// </summary>
    public bool isHaveNextCupMatch;

    private bool playerSettlementCanClick;
    private int playerSettlementSeq;

    // 工作人员
    public UI_StaffSkill UI_StaffSkill_Prefab;
    /// <summary>
    /// Speaker of the previous commentary line. Each new line's npc id is compared with it to
    /// choose between a full panel pop-up and a text-only change.
    /// </summary>
    int last_Commentator_id = 0;

    public override void Start()
    {
        base.Start();

        // The battle-ready music is requested before any branch, so the simulation and
        // cup-continuation paths start with it as well.
        uiController.playMusic(MusicType.BattleReady);


        matchGetHabitList = new List<RoleAttribute>();
        // Called with true for the whole match flow; every delay in this class uses the
        // unscaled-time helper, and every tween uses SetUpdate(true), so the screens keep running
        // even if time scale is stopped.
        ClubController.setTimeStop(true);

        // For the first second, taps on the VS node are ignored, so the intro logo animation
        // cannot be skipped before it settles.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            vsAnimationCanClick = true;
        }, 1f));
        EventTriggerListener.Get(node_battle_show).onClick = clickBattleVS;
        EventTriggerListener.Get(node_MatchDialogue).onClick = clickShowFansSentence;

        // Moves this UI one place earlier among its siblings; in Unity UI that draws it behind the
        // sibling that was just before it.
        transform.SetSiblingIndex(transform.GetSiblingIndex() - 1);

        setClubVisible(false);

        // On extra-long screens the bottom bar is widened to the adaptive length and the two
        // lineup lists are pushed outward by the width offset; otherwise the top and bottom groups
        // move apart vertically, placed relative to this transform's own position.
        if (CommonManage.isScreenLonger()) {
            node_hall.transform.Find("bottom/Image (3)").GetComponent<RectTransform>().sizeDelta = new Vector2(CommonManage.getScreenAdaptiveLength(), 172);
            node_selectPlayer.transform.Find("LineupList").transform.localPosition -= new Vector3(CommonManage.getScreenWidthOffset(), 0f, 0f);
            node_selectPlayer.transform.Find("ReserveList").transform.localPosition += new Vector3(CommonManage.getScreenWidthOffset(), 0f, 0f);
        } else {
            topTransform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + CommonManage.getScreenHeightOffset(), transform.localPosition.z);
            bottomTransform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - CommonManage.getScreenHeightOffset(), transform.localPosition.z);
        }

        // Three entry paths: simulation shows a simulation panel and skips all match data; a
        // pending cup round loads the match and goes straight to the staff skill page; anything
        // else runs init.
        if (ConfigManage.isSimulationMatch) {
            startSimulationGame();
        } else {
            if (isHaveNextCupMatch) {
                matchInfo = CompetitionManage.getMatchInfoByDay(clubController.Day, 0);
                matchNode = CompetitionManage.getMatchConfig(matchInfo.id);
                matchType = matchNode["match_type"].AsInt;
                showStaffSkillPage();
            } else {
                startNormalGame();
            }
        }
    }

    private void startSimulationGame()
    {
        node_battle_show.SetActive(false);
        // Simulation types 2, 1 and 3 each open their own panel; any other value leaves the screen
        // with only the hidden VS node.
        if (ConfigManage.simulationMatchType == 2){
            ui_MatchSimulation.gameObject.SetActive(true);
        } else if(ConfigManage.simulationMatchType == 1){
            ui_MatchSimulationSingle.gameObject.SetActive(true);
        } else if (ConfigManage.simulationMatchType == 3) {
            ui_MatchSimulationLPL.gameObject.SetActive(true);
        }
    }

    public void startNormalGame()
    {
        init();
    }

    /// <summary>
    /// The match for today is looked up at index 0 and its config gives matchType. A positive step
    /// means the match has already been played, so settlement is shown instead of the VS intro.
    /// Match types other than 1 and 2 show nothing.
    /// </summary>
    private void init() {
        matchInfo = CompetitionManage.getMatchInfoByDay(clubController.Day, 0);
        matchNode = CompetitionManage.getMatchConfig(matchInfo.id);
        matchType = matchNode["match_type"].AsInt;

        if (matchType == 1) {
            if (matchInfo.step > 0) {
                showPersonalSettlement();
            } else {
                showVS();
            }
        } else if (matchType == 2) {
            if (matchInfo.step > 0) {
                // With the fan-skip test flag, a played cup match goes straight to the cup result
                // and skips personal settlement.
                if (ClubController.testSkipMatchFans) {
                    clickSettlement();
                } else {
                    showPersonalSettlement();
                }
            } else {
                showVS();
            }
        }
    }

    private void showVS()
    {
        node_battle_show.gameObject.SetActive(true);

        // Own team on the left with the club's logo data, opponent on the right drawn from its
        // team id.
        vsTeamNameText1.text = clubController.teamName;
        JSONNode team2Config = CompetitionManage.getTeamConfig(matchInfo.teamId);
        vsTeamNameText2.text = CompetitionManage.getTeamName(matchInfo.teamId);
        teamLogo1.initWithData(clubController.teamLogoData);
        teamLogo2.initWithTeamId(matchInfo.teamId);
        teamLogoBattleAnimator.Play("LogoVs");

        AudioCenter.playSound("show1");
    }

    bool vsAnimationCanClick;
    /// <summary>
    /// One-shot handler: the gate closes on the first accepted tap and stays closed. The 0.5 s wait
    /// gives LogoVsOut time to play before the node is hidden.
    /// </summary>
    void clickBattleVS(GameObject go, PointerEventData eventData)
    {
        if (!vsAnimationCanClick){
            return;
        }
        vsAnimationCanClick = false;
        teamLogoBattleAnimator.Play("LogoVsOut");

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            node_battle_show.SetActive(false);
            // The test skip and simulation flags go straight to the hall; otherwise the
            // match-entry guide event runs first, and its callback starts the dialogue.
            if ((ClubController.testSkipMatchFans) || (ConfigManage.isSimulationMatch)) {
                showMatchInfo();
            } else {
                GuideManage.triggerEvent(GuideEvent.IntoMatch, () =>
                {
                    showMatchStartSentences();
                }, null);
            }
        }, 0.5f));
    }

    public void showMatchStartSentences()
    {
        node_battle_show.SetActive(false);
        node_MatchDialogue.SetActive(true);

        // Unless the opponent's team id is 1, the next prompt is turned on after one second and
        // faded in over another second.
        if (matchInfo.teamId != 1) {
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
            {
                fansDialogueNextObject.SetActive(true);
                fansDialogueNextObject.GetComponent<CanvasGroup>().DOFade(1f, 1f).SetUpdate(true);
            }, 1f));
        }

        // Team id 0 stands for the player's own club in these score lookups, as showLeagueInfo
        // also shows.
        int score1 = RoleManage.getNpcTeamScore(0);
        int score2 = RoleManage.getNpcTeamScore(matchInfo.teamId);
        string team_name_1 = string.Empty;
        string team_name_2 = string.Empty;
        float score_percent = 0.0f;
        // The stronger team is named first, and score_percent is its relative lead. For example,
        // 120 against 100 gives 1.2 - 1 = 0.2, and equal scores give 0. The commentary lookup
        // receives this figure.
        if (score1 >= score2){
            team_name_1 = clubController.teamName;
            team_name_2 = CompetitionManage.getTeamName(matchInfo.teamId);
            score_percent = 1f * score1 / score2 - 1f;
        } else {
            team_name_1 = CompetitionManage.getTeamName(matchInfo.teamId);
            team_name_2 = clubController.teamName;
            score_percent = 1f * score2 / score1 - 1f;
        }
        fansSentencesList = CompetitionManage.getMatchStartSentences(team_name_1, team_name_2);
        int match_commentator_id = matchNode["Commentator_id"].AsInt;
        // When this flag is set, the commentator id comes from the alternate config field instead.
        if (ConfigManage.isUseJiDeLuoXin) {
            match_commentator_id = matchNode["Commentator_id_sp"].AsInt;
        }
        commentarySentencesList = CompetitionManage.getMatchStartCommentary(team_name_1, team_name_2, score_percent, match_commentator_id,isHaveNextCupMatch);
        // In a cup continuation only commentary is played: the fan list is emptied and the fan
        // bubble's parent is hidden.
        if (isHaveNextCupMatch) {
            fansSentencesList.Clear();
            fansDialogueAnimator.transform.parent.gameObject.SetActive(false);
        }
        // Passing a null object marks a call from code, so the first fan bubble plays straight in
        // without the out animation a tap would play first.
        clickShowFansSentence(null, null);
        // Uses this screen's own audio source, which only plays when the sound volume is above
        // zero.
        playMusic(talkMusic);
    }

    /// <summary>
    /// Each call shows one line. It takes a fan line if any are left; otherwise it takes a
    /// commentary line; and once both lists are empty it moves on to the hall through
    /// showMatchInfo.
    /// </summary>
    void clickShowFansSentence(GameObject go, PointerEventData eventData)
    {
        if (!fansSentencesCanClick){
            return;
        }
        fansSentencesCanClick = false;
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            fansSentencesCanClick = true;
        }, 1f));

        string sentence = string.Empty;
        if (fansSentencesList.Count > 0) {
            sentence = fansSentencesList[0];
            fansSentencesList.RemoveAt(0);
        }
        if (sentence == string.Empty) {
            if (commentarySentencesList.Count > 0) {
                var item = commentarySentencesList[0];
                sentence = item.content;
                commentarySentencesList.RemoveAt(0);
                int npcId = item.npcId;
                commentaryNameText.text = RoleManage.getNpc2Name(npcId);

                // All four portraits are hidden first, so only the current speaker's portrait,
                // found by the npc id in its child name, stays visible.
                commentaryGO.transform.Find("mask/NPC3").gameObject.SetActive(false);
                commentaryGO.transform.Find("mask/NPC4").gameObject.SetActive(false);
                commentaryGO.transform.Find("mask/NPC5").gameObject.SetActive(false);
                commentaryGO.transform.Find("mask/NPC6").gameObject.SetActive(false);

                commentaryGO.transform.Find("mask/NPC" + npcId).gameObject.SetActive(true);
                // Npc 6 uses its own panel and name-plate sprites; every other speaker uses the
                // shared pair.
                if (npcId == 6) {
                    commentaryGO.transform.Find("Image (1)").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Panel48_11_1");
                    commentaryGO.transform.Find("ImageName").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Panel48_13_1");
                } else {
                    commentaryGO.transform.Find("Image (1)").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Panel48_11");
                    commentaryGO.transform.Find("ImageName").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Panel48_13");
                }

                // The first time the commentary panel appears, the fan bubble is animated out and
                // the text is set at once.
                if (!commentaryGO.activeSelf){
                    fansDialogueAnimator.Play("MatchDialogueOut",0,0);
                    commentaryGO.SetActive(true);
                    commentaryText.text = sentence;
                }
                // A change of speaker replays the whole panel pop-up. The same speaker only
                // animates the text, and the new sentence is swapped in after 0.3 s, partway
                // through that animation.
                if (last_Commentator_id != npcId) {
                    commentaryGO.GetComponent<Animator>().Play("PopUp2", 0, 0f);
                    commentaryText.text = sentence;
                } else {
                    commentaryTextAnimator.Play("DialogueText", 0, 0);
                    StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
                    {
                        commentaryText.text = sentence;
                    }, 0.3f));
                }

                last_Commentator_id = npcId;
            } else {
                showMatchInfo();
            }
        } else {
            // The integer overload of Random.Range is used, so the bubble lands from -400 to 399
            // on x and from -200 to 199 on y around its parent.
            float x = UnityEngine.Random.Range(-400, 400);
            float y = UnityEngine.Random.Range(-200, 200);
            // A tap first plays the out animation and moves and refills the bubble 0.5 s later; a
            // call from code refills it at once.
            if (go == null){
                fansDialogueAnimator.transform.parent.localPosition = new Vector3(x, y, 0f);
                fansDialogueAnimator.transform.Find("Text").GetComponent<Text>().text = sentence;
                fansDialogueAnimator.Play("MatchDialogueIn", 0, 0);
            } else {
                fansDialogueAnimator.Play("MatchDialogueOut");
                StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
                {
                    fansDialogueAnimator.transform.parent.localPosition = new Vector3(x, y, 0f);
                    fansDialogueAnimator.transform.Find("Text").GetComponent<Text>().text = sentence;
                    fansDialogueAnimator.Play("MatchDialogueIn", 0, 0);
                }, 0.5f));
            }
        }
    }

    private void showMatchInfo() {
        node_MatchDialogue.SetActive(false);
        node_battle_show.SetActive(false);
        node_hall.SetActive(true);

        // A hall tap leads to lineup selection, but showSelectPlayer ignores it until canNext is
        // set.
        EventTriggerListener.Get(node_hall).onClick = showSelectPlayer;

        mask.SetActive(true);
        topAnimator.Play("MatchHall_in1");
        leftAnimator.Play("MatchHall_in2_left");
        rightAnimator.Play("MatchHall_in2_right");
        bottomAnimator.Play("MatchHall_in3");

        // League matches show both teams' standings; cup matches show the route, and a simulated
        // cup match skips the hall and goes straight to selection.
        if (matchType == 1) {
            showLeagueInfo();
        } else if (matchType == 2) {
            if (ConfigManage.isSimulationMatch) {
                canNext = true;
                showSelectPlayer(null,null);
            } else {
                showCupInfo();
            }
        }

        // Simulation hides the popularity bar, so canNext cannot come from the bar animation and
        // is opened after one second instead.
        if (ConfigManage.isSimulationMatch) {
            barInfoObject.SetActive(false);
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
                canNext = true;
            }, 1f));
        }

        // The bar animation runs only while the bar is visible; showCupInfo hides it for a match
        // already played.
        if (barInfoObject.activeSelf) {
            startAnimation1();
        }

        stopMusic();
    }

    /// <summary>
    /// Both counts use a random factor between the two bounds of the fans_supporter setting, a
    /// dash-separated pair parsed with invariant culture. The own count scales the club's fans by 1
    /// plus skill value 30. The enemy count uses the configured team fans plus the fans that team
    /// has lost.
    /// </summary>
    private void startAnimation1() {
        // 人气
        string[] limit = ConfigManage.otherNode["fans_supporter"].ToString().Split('-');
        supportPeople1 = Mathf.RoundToInt(UnityEngine.Random.Range(float.Parse(limit[0], CultureInfo.InvariantCulture), float.Parse(limit[1], CultureInfo.InvariantCulture)) * clubController.Fans * (1f + SkillManage.getSkillValue(30)));
        JSONNode team2Config = CompetitionManage.getTeamConfig(matchInfo.teamId);
        supportPeople2 = Mathf.RoundToInt(UnityEngine.Random.Range(float.Parse(limit[0], CultureInfo.InvariantCulture), float.Parse(limit[1], CultureInfo.InvariantCulture)) * (team2Config["team_fans"].AsInt + CompetitionManage.getTeamLoseFans(matchInfo.teamId)));
        int times = ConfigManage.otherNode["fans_max_multiple"].AsInt;
        // Each side is capped at fans_max_multiple times the other, in this order, so the second
        // check sees the already capped value. For example, with a multiple of 3, 1000 against 200
        // becomes 600 against 200, and the second cap does not apply.
        if (supportPeople1 > supportPeople2 * times){
            supportPeople1 = supportPeople2 * times;
        }
        if (supportPeople2 > supportPeople1 * times){
            supportPeople2 = supportPeople1 * times;
        }
        // The final counts are stored on the match record, so the numbers shown here are the ones
        // the match keeps.
        matchInfo.fansMe = supportPeople1;
        matchInfo.fansEnemy = supportPeople2;

        // Continuing the example, 600 / 800 = 0.75, so blue grows to 987 and red to 329 of the
        // 1316 total width.
        supportPercent = (float)supportPeople1 / (float)(supportPeople1 + supportPeople2);
        barPeopleText1.text = supportPeople1.ToString();
        barPeopleText2.text = supportPeople2.ToString();
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            // 蓝色
            {
                float blue_width = 0f;
                // Both bars grow from zero over the same one second with InSine easing; only the
                // blue tween's completion calls startAnimation3.
                DOTween.To(() => blue_width, (x) => blue_width = x, supportPercent * 1316, 1f).SetEase(Ease.InSine).SetUpdate(true).
                OnUpdate(() => {
                    updateBlueBar(blue_width);
                }).
                OnComplete(startAnimation3);
            }
            // 红色
            {
                float red_width = 0f;
                DOTween.To(() => red_width, (x) => red_width = x, (1f - supportPercent) * 1316, 1f).SetEase(Ease.InSine).SetUpdate(true).
                OnUpdate(() => {
                    updateRedBar(red_width);
                });
            }
        }, 1f));
    }

    /// <summary>
    /// Only the width changes; the height stays at 16.
    /// </summary>
    void updateBlueBar(float width) {
        barImage1.rectTransform.sizeDelta = new Vector2(width, 16f);
    }

    void updateRedBar(float width) {
        barImage2.rectTransform.sizeDelta = new Vector2(width, 16f);
    }

    void startAnimation2()
    {
    }

    /// <summary>
    /// canNext is opened before the bar check, so the hall becomes tappable even when the bar is
    /// hidden and the rest is skipped.
    /// </summary>
    void startAnimation3()
    {
        blastMid.SetActive(true);
        bottomMidAnimator.Play("blast");

        canNext = true;

        if (!barInfoObject.activeSelf)
        {
            return;
        }

        // div is 1 plus supporter_difference. With 0.5 it is 1.5, so 600 against 200 (ratio 3)
        // counts as a clear crowd lead.
        float div = 1f + ConfigManage.otherNode["supporter_difference"].AsFloat;
        if ((float)supportPeople1 / (float)supportPeople2 > div)
        {
            barDebuffImage1.gameObject.SetActive(true);
            barDebuffImage1.Find("root").GetComponent<Animator>().Play("PopUp8");
            foreach (var item in clubController.playerList) {
                item.addSpirit(Mathf.RoundToInt(SkillManage.getSkillValue(81, item)), 0);
            }
            AudioCenter.playSound("cheer");
            AimsManage.tryDoneAims(12, 1);
        }
        else if ((float)supportPeople2 / (float)supportPeople1 > div)
        {
            barDebuffImage2.gameObject.SetActive(true);
            barDebuffImage2.Find("root").GetComponent<Animator>().Play("PopUp8");
            foreach (var item in clubController.playerList) {
                item.addSpirit(Mathf.RoundToInt(SkillManage.getSkillValue(79, item)), 0);
            }
        }
    }

    private void showLeagueInfo()
    {
		// Turns 2 and 3 choose their own language key for the title suffix; every other turn uses
		// the default key.
		int matchTurn = CompetitionManage.getMatchTurn(matchInfo);
		string matchTurnName = "UI_words_507";
		if (matchTurn == 2){
			matchTurnName = "UI_words_508";
		}
		if (matchTurn == 3){
			matchTurnName = "UI_words_509";
		}
		titleText.text = CompetitionManage.getMatchName(matchInfo.id) + CommonManage.getLanguageByID(matchTurnName);
        // team1
        leagueMatchResult matchResult1 = CompetitionManage.getLeagueMatchResult (matchInfo.signupId, matchInfo.deputyTeamId,"teamId");
        teamNameText1.text = clubController.teamName;
        barReputationText1.text = "(     " + clubController.Fans.ToString() + ")";
        barTeamNameText1.text = clubController.teamName;
        confirmTeamNameText1.text = clubController.teamName;
        levelText1.text = RoleManage.getNpcTeamScore(0).ToString();
        scoreText1.text = matchResult1.score.ToString();
        // A rank of zero or less is shown as "--".
        if (matchResult1.rank > 0) {
            rankText1.text = matchResult1.rank.ToString();
        } else {
            rankText1.text = "--";
        }
        // team2
        leagueMatchResult matchResult2 = CompetitionManage.getLeagueMatchResult(matchInfo.signupId, matchInfo.teamId,"teamId");
        JSONNode team2Config = CompetitionManage.getTeamConfig(matchInfo.teamId);
        teamNameText2.text = CompetitionManage.getTeamName(matchInfo.teamId);
        barTeamNameText2.text = teamNameText2.text;
        confirmTeamNameText2.text = teamNameText2.text;
        barReputationText2.text = "(     " + (team2Config["team_fans"].AsInt + CompetitionManage.getTeamLoseFans(matchInfo.teamId)) + ")";
        levelText2.text = RoleManage.getNpcTeamScore(matchInfo.teamId).ToString();
        scoreText2.text = matchResult2.score.ToString();
        if (matchResult2.rank > 0) {
            rankText2.text = matchResult2.rank.ToString();
        } else {
            rankText2.text = "--";
        }
    }

    /// <summary>
    /// Cup matches hide both team info panels and show the bracket route in the hall instead.
    /// </summary>
    private void showCupInfo()
    {
		titleText.text = CompetitionManage.getMatchName(matchInfo.id);
        myInfoObject.SetActive(false);
        enemyInfoObject.SetActive(false);
		// Once the match is played the popularity bar is hidden, which also keeps showMatchInfo
		// from starting the bar animation.
		if (matchInfo.step > 0) {
			barInfoObject.SetActive(false);
		}
        barReputationText1.text = "(     " + clubController.Fans.ToString() + ")";
        barTeamNameText1.text = clubController.teamName;
        confirmTeamNameText1.text = clubController.teamName;
        JSONNode team2Config = CompetitionManage.getTeamConfig(matchInfo.teamId);
        barTeamNameText2.text = CompetitionManage.getTeamName(matchInfo.teamId);
        confirmTeamNameText2.text = CompetitionManage.getTeamName(matchInfo.teamId);
        barReputationText2.text = "(     " + (team2Config["team_fans"].AsInt + CompetitionManage.getTeamLoseFans(matchInfo.teamId)) + ")";

        // 4-team cups are drawn at 0.8 scale and 8-team cups at 0.7; other sizes keep full scale.
        // A child named match_cup_ plus the team count must exist for every size used.
        int team_number = matchNode["team_number"].AsInt;
        float sizePer = 1f;
        if (team_number == 4) {
            sizePer = 0.8f;
        } else if (team_number == 8) {
            sizePer = 0.7f;
        }
        cupMatchRoute = transform.Find("match_cup_" + team_number).GetComponent<cup_route>();
        cupMatchRoute.transform.localScale = Vector3.one * sizePer;
        cupMatchRoute.gameObject.SetActive(true);
        cupMatchRoute.transform.Find("panel").gameObject.SetActive(false);

        JSONNode matchConfig = CompetitionManage.getMatchConfig(matchInfo.id);
        cupMatchRoute.initWithData(matchConfig, null);
        cupMatchRoute.showRoute(matchInfo.result);
        cupMatchRoute.transform.Find("route").localPosition = Vector3.zero;
        cupMatchRoute.nextButton.gameObject.SetActive(false);
        // After the match, both route sizes return to full scale, and the 4-team route is also
        // moved 35 units down.
        if ((matchInfo.step > 0) && (team_number == 4)) {
            cupMatchRoute.transform.Find("route").localPosition += new Vector3(0f, -35f, 0f);
            cupMatchRoute.transform.localScale = Vector3.one;
        } else if ((matchInfo.step > 0) && (team_number == 8)) {
            cupMatchRoute.transform.localScale = Vector3.one;
        }
        cupMatchRoute.GetComponent<Animator>().Play("UI_matchCup", 0, 0);
    }

    // 选人
    bool selectPlayerCanClick;
    /// <summary>
    /// With a positive match step this tap ends the post-match hall and goes to checkFinalWin
    /// instead of selection.
    /// </summary>
    public void showSelectPlayer(GameObject go, PointerEventData eventData)
    {
        if (!canNext) {
            return;
        }

        if (clubController.matchInfo.step > 0) {
            checkFinalWin();
            return;
        }

        node_hall.SetActive(false);
		if (cupMatchRoute != null) {
			cupMatchRoute.gameObject.SetActive(false);
		}
        node_selectPlayer.SetActive(true);

        GameObject selectPlayerObject = Resources.Load<GameObject>("Prefabs/UI/widget/list_player_5");
        GameObject selectBenchObject = Resources.Load<GameObject>("Prefabs/UI/widget/list_player_6");

        // 展示首发
        List<RoleAttribute> list1 = clubController.getMatchPlayerList(true);
        int num = 0;
        foreach (RoleAttribute item in list1)
        {
            GameObject one = GameObject.Instantiate(selectPlayerObject);
            one.transform.SetParent(playerList1, false);
            one.transform.localPosition = new Vector3(-39f, 377 - num * 117, 0f);
            one.GetComponent<list_player_5>().initWithData(item, playerMapList[num],0.15f + 0.15f * num);

            playerMatchList.Add(one.GetComponent<list_player_5>());
            num++;
        }
        // 展示备选
        List<RoleAttribute> list2 = clubController.getMatchPlayerList(false);
        num = 0;
        foreach (RoleAttribute item in list2)
        {
            GameObject one = GameObject.Instantiate(selectBenchObject);
            one.transform.SetParent(playerList2, false);
            one.transform.localPosition = new Vector3(3.6f, 226 - num * 85, 0f);
            one.GetComponent<list_player_6>().initWithData(item, this);

            playerBenchList.Add(one.GetComponent<list_player_6>());
            num++;
        }

        // When the select-player guide is already done, guide 34 is also marked finished. The
        // trigger then receives setSelectPlayerCanClick1 and the guide finger as its two
        // callbacks.
        if (GuideManage.isDoneGuide(GuideEvent.IntoMatchSelectPlayer)) {
            GuideManage.finishGuide(34);
        }
        GuideManage.triggerEvent(GuideEvent.IntoMatchSelectPlayer, setSelectPlayerCanClick1, showSelectPlayerGuideFinger);
    }

    void showSelectPlayerGuideFinger() {
        showGuideFinger(node_selectPlayer.transform.Find("Button_More").gameObject, 0.5f, false);
    }

    /// <summary>
    /// Points at the first bench row, so it needs at least one bench player.
    /// </summary>
    void showBenchPlayerGuideFinger() {
        showGuideFinger(playerBenchList[0].gameObject, 0.5f, true);
    }

    /// <summary>
    /// Debug path: the five enemy position difficulties are read from the TEST inputs with the
    /// current culture's number format. The confirm page is then rebuilt by destroying every row
    /// and running showConfirmPlayer again.
    /// </summary>
    public void updateConfigEnemyDifficulty() {
        ClubController.enemyPlayerDifficulty["TOP"] = float.Parse(node_confirmPlayer.transform.Find("TEST/InputField_TOP").GetComponent<InputField>().text);
        ClubController.enemyPlayerDifficulty["JUN"] = float.Parse(node_confirmPlayer.transform.Find("TEST/InputField_JUN").GetComponent<InputField>().text);
        ClubController.enemyPlayerDifficulty["MID"] = float.Parse(node_confirmPlayer.transform.Find("TEST/InputField_MID").GetComponent<InputField>().text);
        ClubController.enemyPlayerDifficulty["ADC"] = float.Parse(node_confirmPlayer.transform.Find("TEST/InputField_ADC").GetComponent<InputField>().text);
        ClubController.enemyPlayerDifficulty["SUP"] = float.Parse(node_confirmPlayer.transform.Find("TEST/InputField_SUP").GetComponent<InputField>().text);

        foreach (var item in playerConfirmList) {
            Destroy(item.gameObject);
        }
        playerConfirmList.Clear();
        showConfirmPlayer();
    }

    public void showConfirmPlayer()
    {
        node_selectPlayer.SetActive(false);
        ui_MatchSelectHero.gameObject.SetActive(false);

        node_confirmPlayer.SetActive(true);
        confirmTeamNameText1.text = clubController.teamName;
        confirmTeamNameText2.text = CompetitionManage.getTeamName(matchInfo.teamId);

        // The ban display is moved out of hero selection into the confirm page at the
        // placeholder's position, and the placeholder is hidden. After the move, later calls no
        // longer find it there and skip this step.
        if (ui_MatchSelectHero.transform.Find("root/mid/BAN")) {
            var selectBanHero = ui_MatchSelectHero.transform.Find("root/mid/BAN").transform;
            var confirmBanHero = node_confirmPlayer.transform.Find("BAN").transform;
            selectBanHero.SetParent(node_confirmPlayer.transform, false);
            selectBanHero.localPosition = confirmBanHero.localPosition;
            confirmBanHero.gameObject.SetActive(false);
        }

        confirmTeamLogo1.initWithData(clubController.teamLogoData);
        confirmTeamLogo2.initWithTeamId(matchInfo.teamId);
        confirmScoreText1.text = CommonManage.getLanguageByID("UI_words_17") + ":" + RoleManage.getNpcTeamScore(0).ToString();
        confirmScoreText2.text = CommonManage.getLanguageByID("UI_words_17") + ":" + RoleManage.getNpcTeamScore(matchInfo.teamId).ToString();

        // Start is blocked for one second, while the rows play their staggered entry.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            startMatchCanClick = true;
            confirmNextObject.GetComponent<CanvasGroup>().DOFade(1f, 1f).SetUpdate(true);
        }, 1f));

        GameObject selectPlayerObject = Resources.Load<GameObject>("Prefabs/UI/widget/list_player_8");
        GameObject enemyPlayerObject = Resources.Load<GameObject>("Prefabs/UI/widget/list_player_8_e");

        // 展示首发
        List<RoleAttribute> list1 = clubController.getMatchPlayerList(true);
        int num = 0;
        // Own starters sit on the left at x -226 and enemies on the right at x 226, both 110 units
        // apart from y 221. Hovering a hero icon opens the proficiency panel for that side.
        foreach (RoleAttribute item in list1)
        {
            GameObject one = GameObject.Instantiate(selectPlayerObject);
            one.transform.SetParent(node_confirmPlayer.transform, false);
            one.transform.localPosition = new Vector3(-226f, 221 - num * 110f, 0f);
            one.GetComponent<list_player_8>().initWithData(item, teamType.blue, 0.1f + num * 0.1f);
            playerConfirmList.Add(one.GetComponent<list_player_8>());
            EventTriggerListener.Get(one.GetComponent<list_player_8>().heroInfo.gameObject).onEnter = showTexingTongji;
            EventTriggerListener.Get(one.GetComponent<list_player_8>().heroInfo.gameObject).onExit = unShowTexingTongji;
            num++;
        }
        // 统计出场阵容
        foreach (RoleAttribute item in clubController.playerList) {
            if (list1.Contains(item)) {
                item.battleSerialOff = 0;
                item.battleSerialOn++;
            } else {
                item.battleSerialOn = 0;
                item.battleSerialOff++;
            }
        }
        // 敌方
        {
            num = 0;
            int enemyTeamId = matchInfo.teamId;
            // Up to five config entries are requested and each is checked against the current
            // season. num only advances for rows actually shown, so the enemy rows have no gaps.
            List<JSONNode> EnemyPlayerList = CompetitionManage.getNpcPlayerConfigListByTeamId(enemyTeamId, 5);
            foreach (JSONNode item in EnemyPlayerList) {
                if (RoleManage.isCurrentSeasonEnemy(item, enemyTeamId)) {
                    GameObject one = GameObject.Instantiate(enemyPlayerObject);
                    one.transform.SetParent(node_confirmPlayer.transform, false);
                    one.transform.localPosition = new Vector3(226f, 221 - num * 110f, 0f);
                    one.GetComponent<list_player_8>().initWithData(BaseRole.createPlayerAttribute(item), teamType.red, 0.1f + num * 0.1f);
                    playerConfirmList.Add(one.GetComponent<list_player_8>());
                    EventTriggerListener.Get(one.GetComponent<list_player_8>().heroInfo.gameObject).onEnter = showTexingTongji;
                    EventTriggerListener.Get(one.GetComponent<list_player_8>().heroInfo.gameObject).onExit = unShowTexingTongji;
                    num++;
                }
            }
        }

        // The TEST panel is only shown in debug mode, but its inputs are always filled with the
        // current difficulties, so updateConfigEnemyDifficulty can read them back.
        if (ClubController.testDebugOpen) {
            node_confirmPlayer.transform.Find("TEST").gameObject.SetActive(true);
            node_confirmPlayer.transform.Find("TEST").transform.SetAsLastSibling();
        }
        node_confirmPlayer.transform.Find("TEST/InputField_TOP").GetComponent<InputField>().text = ClubController.enemyPlayerDifficulty["TOP"].ToString();
        node_confirmPlayer.transform.Find("TEST/InputField_JUN").GetComponent<InputField>().text = ClubController.enemyPlayerDifficulty["JUN"].ToString();
        node_confirmPlayer.transform.Find("TEST/InputField_MID").GetComponent<InputField>().text = ClubController.enemyPlayerDifficulty["MID"].ToString();
        node_confirmPlayer.transform.Find("TEST/InputField_ADC").GetComponent<InputField>().text = ClubController.enemyPlayerDifficulty["ADC"].ToString();
        node_confirmPlayer.transform.Find("TEST/InputField_SUP").GetComponent<InputField>().text = ClubController.enemyPlayerDifficulty["SUP"].ToString();
    }

    // 开始比赛
    bool startMatchCanClick;
    /// <summary>
    /// One-shot: the gate closes before the battle screen opens, and this UI is then destroyed.
    /// </summary>
    public void startMatch()
    {
        if (!startMatchCanClick){
            return;
        }
        startMatchCanClick = false;
        confirmNextObject.gameObject.SetActive(false);
        uiController.showNode(UI_NODE.UI_Battle);
        DestroyUI();
    }

    /// <summary>
    /// The bench player is marked as in the match before the search, whether or not a starter is
    /// found. A swap needs a starter in the same battle position, with both rows allowing changes,
    /// and then both rows animate to each other's player.
    /// </summary>
    public void changePlayer(list_player_6 playerBench)
    {
        playerBench.attribute.inMatch = true;
        RoleAttribute playerMatch = null;
        foreach (list_player_5 item in playerMatchList)
        {
            if (item.attribute.battlePosId == playerBench.attribute.battlePosId && item.canChange && playerBench.canChange)
            {
                playerMatch = item.attribute;
                item.startAnimation(playerBench.attribute);
                playerBench.startAnimation(playerMatch);
            }
        }

        // While guide 34 is unfinished, clicks are unlocked and the finger points at the confirm
        // button.
        if (GuideManage.isNotDoneGuide(34)){
            setSelectPlayerCanClick2();
            showGuideFinger(node_selectPlayer.transform.Find("Button").gameObject,0.5f);
        }
    }

    /// <summary>
    /// A cup round that is not the last stops here and returns to the cup route. Otherwise habits
    /// are rolled: settleHabits draws the players and the trigger returns the habits they gained,
    /// and the habit page appears only when that list is not empty.
    /// </summary>
    public void clickPersonalSettlementNext() {
        if (checkHaveNextMatchAndSignUpCupMatch()) {
            return;
        }

        bool getHabit = false;
        getHabitPlayerList = new List<RoleAttribute>();
        settleHabits();
        matchGetHabitList = HabitManage.triggerNewHabitAction(1,getHabitPlayerList);
        if (matchGetHabitList.Count > 0)
        {
            getHabit = true;
        }

        if (getHabit){
            showHabitSettlement();
        } else {
            clickHabitSettlement();
        }
    }

    public void clickHabitSettlement()
    {
        showFinalSettlement();
    }

    /// <summary>
    /// Rebuilds the hall through showMatchInfo, then clears its click handler and canNext, in that
    /// order, because showMatchInfo sets the handler again. After 1.1 s the cup route shows its own
    /// next button.
    /// </summary>
    public void showCupMatchResult()
    {
        node_SettlementPlayer.SetActive(false);
        node_Settlement.SetActive(false);

        node_hall.SetActive(true);
        showMatchInfo();
        EventTriggerListener.Get(node_hall).onClick = null;
        canNext = false;

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=> {
            cupMatchRoute.showNextButton(this);
        },1.1f));
    }

    public void showLeagueMatchResult()
    {
        node_Settlement.SetActive(false);
        ui_MatchLeagueResult.gameObject.SetActive(true);
    }

    /// <summary>
    /// Habit rows are stacked 110 units apart from y 187, and each pops up 0.15 s after the one
    /// before. The third row sits at y -33 and animates at 0.3 s.
    /// </summary>
    public void showHabitSettlement()
    {
        node_SettlementPlayer.SetActive(false);
        node_SettlementHabit.SetActive(true);

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            settlementHabitNextObject.SetActive(true);
            settlementHabitNextObject.GetComponent<CanvasGroup>().DOFade(1f, 1f).SetUpdate(true);
        }, 1f));

        Vector3 pos = new Vector3(0f, 187, 0);
        int i = 0;
        foreach (var item in matchGetHabitList)
        {
            GameObject one = Instantiate(listHabitPrefab);
            one.transform.SetParent(node_SettlementHabit.transform,false);
            one.transform.localPosition = pos;
            list_player_new_habit one1 = one.GetComponent<list_player_new_habit>();
            one1.initWithData(item);
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
                one.transform.Find("root").GetComponent<Animator>().Play("PopUp7", 0, 0);
            }, i * 0.15f));
            i++;
            pos -= new Vector3(0f, 110, 0);
        }
    }

    public void showPersonalSettlement()
    {
        node_battle_show.SetActive(false);
        node_SettlementPlayer.SetActive(true);
    }

    /// <summary>
    /// The next prompt appears after 2 s, and the team-settlement guide is triggered just before
    /// it, at 1.9 s.
    /// </summary>
    public void showFinalSettlement()
    {
        node_hall.SetActive(false);
        node_SettlementPlayer.SetActive(false);
        node_SettlementHabit.SetActive(false);
        node_Settlement.SetActive(true);

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            settlementNextObject.SetActive(true);
            settlementNextObject.GetComponent<CanvasGroup>().DOFade(1f, 1f).SetUpdate(true);
        }, 2f));
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            GuideManage.triggerEvent(GuideEvent.SettleMatchTeam, null, null);
        }, 1.9f));

        // The match's Reward string is split into a dictionary; the value under key 2 is the money
        // paid for a win.
        Dictionary<int, int> rewardData = CommonManage.splitString((string)matchNode["Reward"]);

        int matchmoney = 0;
		int result = CompetitionManage.getMatchResult(matchInfo, 0);
        if (result == 1){
            isWin = true;
        }
		int winCount = CompetitionManage.getMatchWinCount(matchInfo, 0);
		// League: win money only on a win. Cup: a win that ends the cup sets isFinalWin, and the
		// champion reward replaces the per-win money.
		if (matchInfo.type == CompetitionManage.typeLeague){
            if (isWin) {
	            if (rewardData.ContainsKey(2)) {
		            matchmoney = rewardData[2];
	            }
            }
		} else if (matchInfo.type == 2){
			if (result == 1){
				isCupEnd = CompetitionManage.isCupMatchEnd(matchInfo);
				if (isCupEnd){
					isFinalWin = true;
				}
			}else{

			}
			if (isFinalWin){
				matchmoney = CompetitionManage.getMatchChampionRewardMoney(matchInfo.id);
			}else{
				if (isWin){
		            if (rewardData.ContainsKey(2)){
			            matchmoney = rewardData[2];
		            }
	            }
			}
		}
        // All match money is then scaled by 1 plus skill value 41, so 1000 with a skill value of
        // 0.1 becomes 1100.
        matchmoney = Mathf.RoundToInt(matchmoney * (1f + SkillManage.getSkillValue(41)));

		int addMoney1 = SponsorManage.getAllSponsorshipFee();
		Dictionary<int,int> addMoney2 = SponsorManage.getAllRewardPoints();
		// Only on a win, the sponsorship fee is scaled by 1 plus skill value 34, and each reward
		// point total by 1 plus skill value 35.
		if (isWin) {
            addMoney1 = Mathf.RoundToInt(addMoney1 * (1f + SkillManage.getSkillValue(34)));
			List<int> keys1 = new List<int>(addMoney2.Keys);
			foreach (int key in keys1) {
                addMoney2[key] = Mathf.RoundToInt(addMoney2[key] * (1f + SkillManage.getSkillValue(35)));
            }
		} else {
		}
        // Scales with fans to the power 0.68: 1000 fans gives 10 + 0.5 × 109.6 ≈ 64.8, which
        // rounds to 65 when skill value 107 is zero. A loss multiplies the result by
        // lose_peripheral_sell.
        float f1 = 10f + 0.5f * Mathf.Pow(clubController.Fans, 0.68f);
        int addMoney3 = Mathf.RoundToInt(f1 * (1f + SkillManage.getSkillValue(107)));
	    if (!isWin) {
		    addMoney3 = Mathf.RoundToInt(addMoney3 * ConfigManage.otherNode["lose_peripheral_sell"].AsFloat);
	    }
        // Three money amounts are added to the club. Reward points are not money; they are granted
        // as resource items below.
        clubController.addMoney(matchmoney);
        clubController.addMoney(addMoney1);
        clubController.addMoney(addMoney3);
        matchMoneyText.text = matchmoney + CommonManage.quantifier;
        sponsorMoneyText.text = addMoney1 + CommonManage.quantifier;
        salesAroundMoneyText.text = addMoney3 + CommonManage.quantifier;
        node_SettlementPlayer.GetComponent<UI_MatchPlayerSettlement>().addClubRes();

        // Point keys start at 1: key k fills text slot k - 1 and grants resource item k + 3.
        foreach (var item in addMoney2)
        {
            pointsListText[item.Key - 1].text = item.Value.ToString();
            ItemManage.addItem(item.Key + 3, itemType.res, item.Value);
        }
        uiController.uitop.updateAttributeShow();
    }

    /// <summary>
    /// Match type 1 shows the league result; every other type is handled as a cup.
    /// </summary>
    public void clickSettlement()
    {
        if (matchType == 1)
        {
            showLeagueMatchResult();
        }
        else
        {
            showCupMatchResult();
        }
    }

    public void checkFinalWin()
    {
        // The champion flow runs only after a cup win that ends the cup and only if the club is
        // not yet champion of this match. Otherwise the screen goes straight back to the club.
        if (isFinalWin && !CompetitionManage.isChampionOfMatch(clubController.matchInfo.id))
        {
            // Settlement children are removed and whichever result view is showing is hidden, so
            // the champion or end screen has the area to itself.
            CommonManage.removeAllChild(node_Settlement);
            if (cupMatchRoute)
            {
                cupMatchRoute.gameObject.SetActive(false);
            }
            else if (ui_MatchLeagueResult.gameObject.activeSelf)
            {
                ui_MatchLeagueResult.gameObject.SetActive(false);
            }
            // A match that passes isLeagueSecondMatch gets the champion overlay with its own
            // music; its callback leads back to the club.
            if (CompetitionManage.isLeagueSecondMatch(clubController.matchInfo.id)) {
                GameObject one = GameObject.Instantiate(championPrefab);
                one.transform.SetParent(transform, false);
                one.GetComponent<Champion>().setClickCallBack(showBackToHome);
                playMusic(winCheer1Music);
            } else if (clubController.matchInfo.type == CompetitionManage.typeCup) {
                bool isGameEnd = false;
                // The cup ends the whole game only when a championship day is recorded and this
                // match is the finishing match for that day. Both paths first show tip event 24.
                if (clubController.winChampionshipDay > 0) {
                    int finishMatchId = CompetitionManage.getGameFinishMatchIdByDay(clubController.winChampionshipDay);
                    if (matchInfo.id == finishMatchId) {
                        isGameEnd = true;
                    }
                }
                if (isGameEnd) {
                    TipsManage.showEvent(24,matchInfo.id, showGameEnd,0f);
                } else {
                    TipsManage.showEvent(24,matchInfo.id, showBackToHome, 0f);
                }
            } else {
                showBackToHome();
            }
        }
        else
        {
            showBackToHome();
        }
    }

    /// <summary>
    /// Last step of the flow: home music and club visuals return, this UI is destroyed, and the
    /// club moves on to the next day.
    /// </summary>
    public void comeToClub()
    {
        uiController.playMusic(MusicType.Home);
        setClubVisible(true);
        DestroyUI();
        clubController.endBattleToNextDay();
    }

    /// <summary>
    /// Page 1 toggles the detail view on selection rows, locks clicks, and 0.1 s later fires the
    /// change-player guide. Page 2 toggles the confirm rows.
    /// </summary>
    public void showPlayerMoreAttribute(int page)
    {
        if (page == 1)
        {
            foreach (var item in playerMatchList)
            {
                item.switchShowInfo(-1);
            }
            foreach (var item in playerBenchList)
            {
                item.switchShowInfo(-1);
            }
            setSelectPlayerCanNotClick();
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
                GuideManage.triggerEvent(GuideEvent.ChangeBattlePlayer, setSelectPlayerCanClick2, showBenchPlayerGuideFinger);
            },0.1f));
        }
        else if (page == 2)
        {
            foreach (var item in playerConfirmList)
            {
                item.switchShowInfo(-1);
            }
        }
    }

    /// <summary>
    /// While the change-player guide is unfinished, hero selection stays locked, so that guide's
    /// steps must be completed first.
    /// </summary>
    public void setSelectPlayerCanClick1() {
        if (GuideManage.isNotDoneGuide(GuideEvent.ChangeBattlePlayer)) {
            selectPlayerCanClick = false;
        } else {
            selectPlayerCanClick = true;
        }
    }

    public void setSelectPlayerCanClick2()
    {
        selectPlayerCanClick = true;
    }

    public void setSelectPlayerCanNotClick()
    {
        selectPlayerCanClick = false;
    }

    // 是否展示游戏背景一些功能
    private void setClubVisible(bool flag)
    {
        ClubController.mainClubRoom.gameObject.SetActive(flag);
        uiController.uitop.gameObject.SetActive(flag);
        uiController.uimenu.gameObject.SetActive(flag);
    }

    // 比赛结算时习惯习得
    private void settleHabits()
    {
        // Each habit_action entry's weight_base has the form a_b and gives weight a + b × (players
        // - 5). For example, 10_2 with 8 players gives 16. The weighted draw picks a player_number
        // value, which is how many players get a habit roll.
        int playerNumber = clubController.playerList.Count;
        List<id_weight> idWeightList = new List<id_weight>();
        for (int i = 0; i < ConfigManage.Data["habit_action"].Count; i++)
        {
            var one = ConfigManage.Data["habit_action"][i];
            string[] limit = one["weight_base"].ToString().Split('_');
            int weight = int.Parse(limit[0]) + int.Parse(limit[1]) * (playerNumber - 5);
            idWeightList.Add(new id_weight(one["player_number"].AsInt, weight));
        }
        int getNum = CommonManage.getRandomId(idWeightList);
        // 挑选
        List<RoleAttribute> checkInMatchPlayerList = new List<RoleAttribute>();
        foreach (var item in clubController.playerList)
        {
            if (item.inMatch)
            {
                checkInMatchPlayerList.Add(item);
            }
        }
        List<id_weight> weightList = new List<id_weight>();
        // Only players marked as in the match are candidates, weighted 10 minus their habit count,
        // so players with fewer habits are drawn more often.
        foreach (var item in checkInMatchPlayerList)
        {
            int weight = 10 - item.habitList.Count;
            weightList.Add(new id_weight(item.roleid, weight));
        }

        for (int i = 0; i < getNum; i++)
        {
            int getRandomPlayer = CommonManage.getRandomId(weightList);
            RoleAttribute player = clubController.getRoleAttributeByRoleId(getRandomPlayer, RoleType.player);
            getHabitPlayerList.Add(player);
            // After each draw the chosen id is removed from the weights, so no player is picked
            // twice in one settlement.
            for (int j = weightList.Count - 1; j >= 0; j--)
            {
                if (getRandomPlayer == weightList[j].id)
                {
                    weightList.RemoveAt(j);
                }
            }
        }
    }

    void showGameEnd() {
        GameObject school_n = Instantiate((GameObject)Resources.Load("Prefabs/UI/End"));
        school_n.transform.SetParent(transform, false);
        school_n.GetComponent<End>().setCallBack(showBackToHome);
        // The scrolling-text child is hidden when the language is not Chinese.
        if (!ConfigManage.isChineseLanguage()) {
            school_n.transform.Find("DanMu").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The loading cover fades in over 0.5 s and its animation starts at 0.5 s. The club returns
    /// after a random 3 to 5 seconds, with the black transition starting 0.7 s earlier. For
    /// example, with 4 s the transition starts at 3.3 s and the club returns at 4 s.
    /// </summary>
    void showBackToHome() {
        stopMusic();
        node_Loading.gameObject.SetActive(true);
        node_Loading.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).SetUpdate(true);
        float time = UnityEngine.Random.Range(3f, 5f);
        node_Loading.transform.Find("root").gameObject.SetActive(false);
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            node_Loading.transform.Find("root").gameObject.SetActive(true);
            node_Loading.transform.Find("root").GetComponent<Animator>().Play("Game_Loading");
        }, 0.5f));
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            comeToClub();
        }, time));
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() => {
            uiController.showBlackTransion();
        }, time - 0.7f));
    }

    /// <summary>
    /// Uses the sound-effect volume, so nothing plays when that volume is zero.
    /// </summary>
    public void playMusic(AudioClip clip) {
        if (AudioCenter.audioSoundVolume > 0f) {
            musicAudioSource.enabled = true;
            musicAudioSource.volume = AudioCenter.audioSoundVolume;
            musicAudioSource.clip = clip;
            musicAudioSource.Play();
        }
    }

    /// <summary>
    /// Disabling the AudioSource component stops whatever it is playing; playMusic enables it
    /// again.
    /// </summary>
    public void stopMusic() {
        musicAudioSource.enabled = false;
    }

    /// <summary>
    /// Only allowed once selection clicks are unlocked. Each call gives every starter vitality from
    /// skill 71 and every bench player popularity from skill 80.
    /// </summary>
    public void showHeroSelect() {
        if (!selectPlayerCanClick){
            return;
        }
        node_selectPlayer.SetActive(false);
        ui_MatchSelectHero.gameObject.SetActive(true);
        foreach (var player in playerMatchList) {
            var item = player.attribute;
            item.addVitality(Mathf.RoundToInt(SkillManage.getSkillValue(71, item)), 0);
        }
        foreach (var player in playerBenchList) {
            var item = player.attribute;
            item.addPopularity(Mathf.RoundToInt(SkillManage.getSkillValue(80, item)));
        }
    }

    /// <summary>
    /// The hovered hero icon's parent row gives the team and position. The hero that team uses in
    /// that position is then looked up, together with the player's proficiency bonuses for it.
    /// </summary>
    public void showTexingTongji(GameObject go, PointerEventData eventData) {
        list_player_8 info = go.transform.parent.GetComponent<list_player_8>();
        RoleHero hero = clubController.matchInfo.getTeamUseHero(info.team, info.attribute.battlePosId);
        Dictionary<int, float> dict = info.attribute.getHeroProficiencyDict(hero.heroId);
        GameObject one;
        Transform content;
        GameObject infoObject;
        if (info.team == teamType.blue) {
            one = node_confirmPlayer.transform.Find("character_left").gameObject;
            content = one.transform.Find("BG/content");
            infoObject = one.transform.Find("BG/one").gameObject;
        } else {
            one = node_confirmPlayer.transform.Find("character_right").gameObject;
            content = one.transform.Find("BG/content");
            infoObject = one.transform.Find("BG/one").gameObject;
        }
        // The panel is rebuilt on every hover: old entries are cleared and the hidden template is
        // cloned once per bonus.
        CommonManage.removeAllChild(content.gameObject);
        foreach (var item in dict) {
            // Bonuses are shown as percentages with an explicit sign: 0.15 shows as +15%, 0 as
            // +0%, and -0.1 as -10% from its own minus sign.
            string value1 = "+" + item.Value * 100f + "%";
            if (item.Value < 0f) {
                value1 = item.Value * 100f + "%";
            }
            GameObject one1 = GameObject.Instantiate(infoObject);
            one1.gameObject.SetActive(true);
            one1.transform.SetParent(content.transform, false);
            one1.transform.Find("Text").GetComponent<Text>().text = CompetitionManage.getBuffName(item.Key);
            one1.transform.Find("Text_value").GetComponent<Text>().text = value1;
            one1.transform.Find("Image").GetComponent<Image>().sprite = ResManage.getBuffSprite(item.Key);
        }

        one.SetActive(true);
        one.transform.SetAsLastSibling();
        // The panel takes the hovered row's height and is drawn last, on top of the other rows.
        one.transform.localPosition = new Vector3(one.transform.localPosition.x, info.transform.localPosition.y, 0f);
        if (dict.Count > 0) {
            one.transform.Find("BG/NoneText").gameObject.SetActive(false);
        } else {
            one.transform.Find("BG/NoneText").gameObject.SetActive(true);
        }
    }

    public void unShowTexingTongji(GameObject go, PointerEventData eventData) {
        list_player_8 info = go.transform.parent.GetComponent<list_player_8>();
        GameObject one;
        if (info.team == teamType.blue) {
            one = node_confirmPlayer.transform.Find("character_left").gameObject;
        } else {
            one = node_confirmPlayer.transform.Find("character_right").gameObject;
        }
        one.SetActive(false);
    }

    /// <summary>
    /// Only acts before the hall is open, so a repeated skip does not rebuild it.
    /// </summary>
    public void onClickSkipMatchFans() {
        if (!node_hall.activeSelf) {
            showMatchInfo();
        }
    }

    /// <summary>
    /// The cutscene is parented to the main canvas, and the delay runs on the UIController
    /// singleton rather than on this object. After 3.5 s the cutscene is destroyed and the staff
    /// skill page opens, linked back to this UI.
    /// </summary>
    public void showStaffSkillPage() {
        node_hall.gameObject.SetActive(false);
        if (cupMatchRoute != null) {
            cupMatchRoute.gameObject.SetActive(false);
        }
        barInfoObject.SetActive(true);

        GameObject cutScenePrefab = (GameObject)Resources.Load("Animation/StaffSkillAnimation");
        GameObject cutScene = Instantiate(cutScenePrefab) as GameObject;
        cutScene.transform.SetParent(uiController.canvas, false);
        cutScene.GetComponent<StaffSkillAnimation>().showStartAnimation();

        UIController.singleton.StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            Destroy(cutScene);
            UI_StaffSkill jinzhu1 = Instantiate(UI_StaffSkill_Prefab);
            jinzhu1.transform.SetParent(transform, false);
            jinzhu1.setUiGame(this);
        }, 3.5f));
    }

    bool checkHaveNextMatchAndSignUpCupMatch() {
        // check havenext
        if(clubController.matchInfo.type == CompetitionManage.typeCup && !CompetitionManage.isCupMatchEnd(clubController.matchInfo)) {
            print("杯赛还有下一场比赛");
            CompetitionManage.continueCupMatch(clubController.matchInfo);
            showCupMatchResult();
            isHaveNextCupMatch = true;
            // 更新matchInfo
            clubController.matchInfo = CompetitionManage.getMatchInfoByDay(clubController.Day, 0);
            matchInfo = clubController.matchInfo;
            CompetitionManage.saveMatchProcess();
            return true;
        }
        return false;
    }
}
