/*
 * Runs the battle screen, creating the BattleRoot battle object in Awake, starting the fight in
 * Start and then being called back by BattleManage for scores, towers, dragon buffs, commentary
 * and kill events. Scoreboard totals come from battleDataList, where entries 0 to 4 are summed as
 * blue and 5 to 9 as red. Kill and ace events are queued by addBattleEvent and released one at a
 * time by a repeating check, then placed on screen and destroyed after a delay. When the battle
 * ends, endBattle writes the result onto clubController.matchInfo; restartBattle undoes that write
 * before reopening the game node, while leaveBattle opens the statistics node instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class UI_Battle : UI_Base
{
    /// <summary>
    /// Playback speed chosen on this screen; showHelpNode and showStyleHelpNode set it to 0 while a
    /// help panel is open and put the saved value back when it closes.
    /// </summary>
    public float speedUp = 1;
    public GameObject ReturnGameObject;
    public Text commentaryText;
    public Animator commentaryAnimator;
    public BattleSystemSentence battleSystemSentence;
    public BattleSystemSentence battleSystemSentenceHero;
    public GameObject helpNode;
    public GameObject styleHelpNode;

    /// <summary>
    /// Speed saved when a help panel opens. Both help panels share this one field.
    /// </summary>
    private float currentSpeedUp = 1;
    private GameObject BattleManageObject;
    public Text DamageTowerText1;//推塔
    public Text MoneyText1;//经济
    public Text KillText1;//击杀
    public Text TeamNameText1;//队伍名
    public team_logo teamLogo1;

    public Text DamageTowerText2;//推塔
    public Text MoneyText2;//经济
    public Text KillText2;//击杀
    public Text TeamNameText2;//队伍名
    public team_logo teamLogo2;

    public Text battleTimeText;
    public time_fixed timeFixedObj;
    public Text titleText;

    /// <summary>
    /// Per-slot scoreboard data; the loops here read indices 0 to 4 as the blue team and 5 to 9 as
    /// the red team, so the array needs at least ten entries.
    /// </summary>
    public BattleData[] battleDataList;
    public GameObject resultObject;
    public GameObject winObject;
    public GameObject loseObject;

    public Button[] teamStyleButtonList;

    public GameObject DragonBuffBlue;
    public Text DragonBuffBlueTime;
    public GameObject DragonBuffRed;
    public Text DragonBuffRedTime;

    public Image SmallDragonBuffBlue;
    public Text SmallDragonBuffBlueCount;
    public Image SmallDragonBuffRed;
    public Text SmallDragonBuffRedCount;

    public Sprite[] speedUpArrowSpriteList;
    public Sprite[] changeHeadSpriteList;
    public Button[] speedUpButtonList;
    public Image SpeedUpArrowImage;
    public Animator SpeedUpPanelAnimator;
    public Animator pushStrategyAnimator;

    public Button speedUpButton;
    public Button changeHeadButton;

    /// <summary>
    /// Tracks which of the two speed-panel animations plays next.
    /// </summary>
    private bool isShowSpeedUpPanel = false;
    /// <summary>
    /// Cleared for half a second after each speed-panel click so that repeated clicks do not
    /// restart the animation mid-play.
    /// </summary>
    private bool canClickSpeedUp = true;
    /// <summary>
    /// Kept false until two unscaled seconds after endBattle, so leaveBattle ignores clicks while
    /// the result animation starts.
    /// </summary>
    private bool canClickLeaveBattle = false;
    /// <summary>
    /// Number of enemy towers damaged, counted by damageEnemyTower; AI push toggling is only
    /// accepted once it reaches 2.
    /// </summary>
    private int damageEnemyTowerCount = 0;

    private bool isWin;
    /// <summary>
    /// Starts false, and Start flips it once through changeShowHead, so the screen opens showing
    /// hero heads.
    /// </summary>
    private bool isShowHeroHead = false;

    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    private List<GameObject> systemSentenceList = new List<GameObject>();

    public GameObject debugToolsNode;
    public Toggle battleMidPushAIToggle;

    public override void Awake()
    {
        base.Awake();

        // The battle root is created here rather than in Start so that its ui_battle link exists
        // before Start calls startBattle on it.
        GameObject battleManageObject = (GameObject)Resources.Load("Prefabs/Battle/BattleRoot");

        BattleManageObject = Instantiate(battleManageObject) as GameObject;

        BattleManageObject.GetComponent<BattleManage>().ui_battle = this;
    }


    public override void Start()
    {
        base.Start();

        // ClubController.mainClubRoom is hidden while the battle screen is up.
        uiController.playMusic(MusicType.Battle);

        ClubController.mainClubRoom.SetActive(false);

        BattleManageObject.GetComponent<BattleManage>().startBattle();

        matchInformation match = CompetitionManage.getMatchInfoByDay(clubController.Day);
        JSONNode match_config = CompetitionManage.getMatchConfig(match.id);
        // match_type 1 adds the current turn number to the title, for example a name followed by "
        // TURN2".
        int match_type = match_config["match_type"].AsInt;
        if (match_type == 1)
        {
            int match_turn = CompetitionManage.getMatchTurn(match);
            titleText.text = CompetitionManage.getMatchName(match.id) + " TURN" + match_turn;
        }
        else
        {
            titleText.text = CompetitionManage.getMatchName(match.id);
        }

        teamLogo1.initWithTeamId(0);
        teamLogo2.initWithTeamId(clubController.matchInfo.teamId);

        //解说员
        int commentator_id = match_config["Commentator_id"].AsInt;
        // When this flag is set, the special commentator id replaces the normal one before the NPC
        // is chosen below.
        if (ConfigManage.isUseJiDeLuoXin)
        {
            commentator_id = match_config["Commentator_id_sp"].AsInt;
        }

        // Exactly one of the three commentator NPC objects is shown: id 4 and id 3 have their own
        // NPCs, and every other id falls through to NPC_JiDe.
        if (commentator_id == 4)
        {
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC4").gameObject.SetActive(true);
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC3").gameObject.SetActive(false);
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC_JiDe").gameObject.SetActive(false);
        }
        else if (commentator_id == 3)
        {
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC4").gameObject.SetActive(false);
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC3").gameObject.SetActive(true);
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC_JiDe").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC4").gameObject.SetActive(false);
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC3").gameObject.SetActive(false);
            transform.Find("UI_GameMap1/bottom/root/Image (1)/NPC_JiDe").gameObject.SetActive(true);
        }

        // The guide event fires one unscaled second after entering the battle.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate ()
        {
            GuideManage.triggerEvent(GuideEvent.IntoMatchBattle);
        }, 1f));
        
        speedUp = clubController.battleSpeedUp;

        // The arrow sprite matches onClickChangeSpeedUp: a saved speed of 5 or less shows sprite 1
        // and anything faster shows sprite 0.
        if (speedUp <= 5f)
        {
            speedUpButton.GetComponent<Image>().sprite = speedUpArrowSpriteList[1];
        }
        else
        {
            speedUpButton.GetComponent<Image>().sprite = speedUpArrowSpriteList[0];
        }

        // The short delay runs changeShowHead once, which flips isShowHeroHead from false to true
        // and applies hero heads to every panel.
        StartCoroutine(CommonManage.DelayToInvokeDo(delegate ()
        {
            changeShowHead();
        }, 0.1f));

        battleMidPushAIToggle.isOn = clubController.battleMidPushAI;

        // Starts the event queue pump; checkBattleEvewnt is called every second, beginning one
        // second from now, and is looked up by name, so renaming the method would silently stop
        // kill events.
        InvokeRepeating("checkBattleEvewnt", 1f, 1f);

        if (ClubController.testDebugOpen)
        {
            debugToolsNode.SetActive(true);
        }
    }

    /// <summary>
    /// Called with the elapsed battle time; it updates the clock and, on every multiple of 60
    /// including 0, stores the money gap between the teams.
    /// </summary>
    public void updateTime(int time)
    {
        timeFixedObj.updateTime(time);

        // Appends blue money minus red money, cast to int. For example, blue 12000 and red 9500
        // append 2500, and a red lead gives a negative entry.
        if (time % 60 == 0)
        {
            float blueEconomicTimeSharing = 0;
            float redEconomicTimeSharing = 0;

            for (int i = 0; i < 5; i++)
            {
                BattleData bd = battleDataList[i];

                if (bd.player != null)
                {
                    blueEconomicTimeSharing += bd.player.kdaData.money;
                }
            }

            for (int i = 5; i < 10; i++)
            {
                BattleData bd = battleDataList[i];

                if (bd.player != null)
                {
                    redEconomicTimeSharing += bd.player.kdaData.money;
                }
            }

            clubController.matchInfo.timeSharingMoney.Add((int)(blueEconomicTimeSharing - redEconomicTimeSharing));
        }

        // Each call lowers the big dragon buff timer by one and shows it on the holding team's
        // panel. A value of 1 becomes 0 and displays as zero; the next call finds 0 and hides both
        // panels.
        if (BattleManage.singleton.bigDragonBuffLeftTime > 0)
        {
            BattleManage.singleton.bigDragonBuffLeftTime--;
            int bigDragonBuff = (int)BattleManage.singleton.bigDragonBuffLeftTime;
            if (BattleManage.singleton.bigDragonBuffTeam == teamType.blue)
            {                               
                DragonBuffBlueTime.text = CommonManage.timeFormat(bigDragonBuff);
            }
            else
            {                             
                DragonBuffRedTime.text = CommonManage.timeFormat(bigDragonBuff);
            }
        }
        else
        {
            DragonBuffBlue.SetActive(false);
            DragonBuffRed.SetActive(false);
        }
    }

    /// <summary>
    /// Has an empty body.
    /// </summary>
    public void showUIAnimation()
    { 
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void refreshData()
    {
        // Totals kills and money for each half of battleDataList, skipping slots without a player.
        int blueKillCount = 0;
        int redKillCount = 0;

        float blueMoney = 0;
        float redMoney = 0;

        for (int i = 0; i < 5; i++)
        {
            BattleData bd = battleDataList[i];

            if (bd.player != null)
            {
                blueKillCount += bd.player.kdaData.killCount;
                blueMoney += bd.player.kdaData.money;
            }
        }

        for (int i = 5; i < 10; i++)
        {
            BattleData bd = battleDataList[i];

            if (bd.player != null)
            {
                redKillCount += bd.player.kdaData.killCount;
                redMoney += bd.player.kdaData.money;
            }
        }

        KillText1.text = blueKillCount.ToString();
        KillText2.text = redKillCount.ToString();

        // Money is shown in thousands with one decimal plus the shared quantifier, so 12345
        // becomes "12.3" followed by CommonManage.quantifier.
        MoneyText1.text = (blueMoney / 1000).ToString("0.0") + CommonManage.quantifier;
        MoneyText2.text = (redMoney / 1000).ToString("0.0") + CommonManage.quantifier;

        //判断解说
        int eventId = 0;
        teamType type1 = teamType.neutral;
        teamType type2 = teamType.neutral;

        // Commentary for a money lead: event 9 fires the first time either side leads by 5000 and
        // event 10 the first time either leads by 10000, each only while its flag on BattleManage
        // is still set. Because the 5000 checks come first, a lead that jumps straight past 10000
        // triggers event 9 on this call and event 10 on a later call.
        if (blueMoney - redMoney >= 5000 && BattleManage.singleton.isFirstMoneyMore5000)
        {
            BattleManage.singleton.isFirstMoneyMore5000 = false;
            eventId = 9;
            type1 = teamType.blue;
            type2 = teamType.red;
        }
        else if (redMoney - blueMoney >= 5000 && BattleManage.singleton.isFirstMoneyMore5000)
        {
            BattleManage.singleton.isFirstMoneyMore5000 = false;
            eventId = 9;
            type1 = teamType.red;
            type2 = teamType.blue;
        }
        else if (blueMoney - redMoney >= 10000 && BattleManage.singleton.isFirstMoneyMore10000)
        {
            BattleManage.singleton.isFirstMoneyMore10000 = false;
            eventId = 10;
            type1 = teamType.blue;
            type2 = teamType.red;
        }
        else if (redMoney - blueMoney >= 10000 && BattleManage.singleton.isFirstMoneyMore10000)
        {
            BattleManage.singleton.isFirstMoneyMore10000 = false;
            eventId = 10;
            type1 = teamType.red;
            type2 = teamType.blue;
        }

        if (eventId > 0)
        {
            // type1 is the leading team and type2 the trailing one; no message is sent when
            // eventId stays 0.
            BattleManage.singleton.showCommentarySentence(eventId, null, null, type1, type2);
        }
    }

    /// <summary>
    /// 破坏了一座塔
    /// </summary>
    /// <param name="type"></param>
    public void distoryTower(teamType type)
    {
        if (type == teamType.blue)
        {
            clubController.matchInfo.towerEnemy++;
            // The count is read back from the label itself, so the label must always hold a plain
            // integer.
            DamageTowerText2.text = (int.Parse((DamageTowerText2.text).ToString()) + 1).ToString();
        }
        else
        {
            clubController.matchInfo.towerMe++;
            DamageTowerText1.text = (int.Parse((DamageTowerText1.text).ToString()) + 1).ToString();
        }
    }

    /// <summary>
    /// Turns the latest score pairs in matchInfo.result into per-pair results, appends them as a
    /// new '-' separated segment, advances step and stores both teams' KDA lists.
    /// </summary>
    public void judgeMatchResult()
    {
        if (clubController.matchInfo.type == 1)
        {
            // For type 1 the whole result string is split on '_'. Scores are read as pairs (mine,
            // enemy), so an odd trailing value is ignored.
            string[] result_list = clubController.matchInfo.result.Split('_');
            int count = result_list.Length / 2;

            string split = string.Empty;

            string this_result = string.Empty;

            for (int i = 0; i < count; i++)
            {
                int my_score = int.Parse(result_list[i * 2 + 0]);
                int enemy_score = int.Parse(result_list[i * 2 + 1]);

                int this_num = CompetitionManage.judgeTwoTeamResult(my_score, enemy_score, isWin);

                this_result = this_result + split + this_num;
                split = "_";
            }

            // restartBattle relies on this format. It cuts the string back at the last '-' and
            // lowers step, undoing exactly this append.
            clubController.matchInfo.result = clubController.matchInfo.result + "-" + this_result;
            clubController.matchInfo.step++;

            clubController.matchInfo.kdaList0 = BattleManage.singleton.getKDAList();
            clubController.matchInfo.kdaList1 = BattleManage.singleton.getEnemyKDAList();
        }
        else
        {
            // Other match types read only the segment after the last '-'. For example,
            // "2_1_0_0-1_1_0_0" yields "1_1_0_0", which is two pairs (1,1) and (0,0), each judged
            // with isWin and appended as a new segment.
            string[] match_result_list = clubController.matchInfo.result.Split('-');
            string result_str = match_result_list[match_result_list.Length - 1];
            string[] result_list = result_str.Split('_');
            int count = result_list.Length / 2;

            string split = string.Empty;

            string this_result = string.Empty;

            for (int i = 0; i < count; i++)
            {
                int my_score = int.Parse(result_list[i * 2 + 0]);
                int enemy_score = int.Parse(result_list[i * 2 + 1]);


                int this_num = CompetitionManage.judgeTwoTeamResult(my_score, enemy_score, isWin);

                this_result = this_result + split + this_num;
                split = "_";
            }

            clubController.matchInfo.result = clubController.matchInfo.result + "-" + this_result;
            clubController.matchInfo.step++;

            clubController.matchInfo.kdaList0 = BattleManage.singleton.getKDAList();
            clubController.matchInfo.kdaList1 = BattleManage.singleton.getEnemyKDAList();

            // In simulation mode a win in an unfinished cup schedules the next cup match, setting
            // its day to the current match day plus the signup days left for this match id.
            if (ConfigManage.isSimulationMatch && isWin)
            {
                if (!CompetitionManage.isCupMatchEnd(clubController.matchInfo))
                {
                    matchInformation match = CompetitionManage.continueCupMatch(clubController.matchInfo);

                    match.day = clubController.matchInfo.day + CompetitionManage.getSignupCupMatchLeftDay(clubController.matchInfo.id);
                }
            }
        }
    }

    /// <summary>
    /// 结束战斗
    /// </summary>
    /// <param name="_isWin"></param>
    public void endBattle(bool _isWin)
    {
        isWin = _isWin;
        clubController.matchInfo.time = BattleManage.singleton.battleTime;

        // Time scale is reset to normal before the result screen appears.
        Time.timeScale = 1;

        judgeMatchResult();
        
        resultObject.SetActive(true);

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(delegate() 
        {
            canClickLeaveBattle = true;
        },2f));

        uiController.stopMusic();

        if (isWin)
        {
            AudioCenter.playSound("game_win");

            winObject.SetActive(true);
            loseObject.SetActive(false);

            winObject.GetComponent<Animator>().Play("Battle_win");

            // A win also counts toward aim 15, marks the opponent as beaten and adds unlock
            // progress for the current match id.
            AimsManage.tryDoneAims(15, 1);

            CompetitionManage.enemyTeamLose(clubController.matchInfo.teamId);

            UnlockManage.addUnlockValue((int)unlockType.unlock_friLeagueCup, clubController.matchInfo.id);
        }
        else
        {
            AudioCenter.playSound("game_lose");

            winObject.SetActive(false);
            loseObject.SetActive(true);

            loseObject.GetComponent<Animator>().Play("Battle_lose");
        }

        AchievementManage.triggerMatchEnd(isWin);
    }

    /// <summary>
    /// Has an empty body.
    /// </summary>
    public void handEndBattleBySystem()
    {
    }

    /// <summary>
    /// 重新比赛
    /// </summary>
    public void restartBattle()
    {
        Destroy(BattleManageObject);
        Destroy(transform.parent.gameObject);

        matchInformation match = clubController.matchInfo;
        string result = clubController.matchInfo.result;
        // Everything from the last '-' onward is removed; this assumes judgeMatchResult already
        // appended a segment.
        clubController.matchInfo.result = result.Substring(0, result.LastIndexOf("-"));
        clubController.matchInfo.step--;
        clubController.matchInfo.kdaList0 = new List<KDAData>();
        clubController.matchInfo.kdaList1 = new List<KDAData>();

        uiController.showNode(UI_NODE.UI_Game);
    }

    /// <summary>
    /// 手动结束比赛
    /// </summary>
    public void handEndBattle(bool isWin)
    {
        BattleManage.singleton.endBattle(isWin);
    }

    /// <summary>
    /// Ignored until canClickLeaveBattle is set two seconds after endBattle; the statistics node
    /// opens before the battle objects are destroyed.
    /// </summary>
    public void leaveBattle()
    {
        if (!canClickLeaveBattle)
        {
            return;
        }

        uiController.showNode(UI_NODE.UI_BattleStatistics);

        Destroy(BattleManageObject);
        Destroy(transform.parent.gameObject);
    }


    /// <summary>
    /// 点击加速
    /// </summary>
    /// <param name="up"></param>
    public void onClickSpeedUp(int up)
    {
        speedUp = up;
    }

    /// <summary>
    /// Any speed other than 10 becomes 10 with arrow sprite 0; a speed of exactly 10 becomes 5 with
    /// arrow sprite 1. The result is saved to clubController for the next battle.
    /// </summary>
    public void onClickChangeSpeedUp()
    {
        if (speedUp != 10)
        {
            speedUp = 10;
            speedUpButton.GetComponent<Image>().sprite = speedUpArrowSpriteList[0];
        }
        else if(speedUp != 5)
        {
            speedUp = 5;
            speedUpButton.GetComponent<Image>().sprite = speedUpArrowSpriteList[1];
        }
        clubController.battleSpeedUp = speedUp;
    }

    /// <summary>
    /// 点击战术
    /// </summary>
    /// <param name="type"></param>
    public void clickSelectTeamStyle(string type)
    {
        string[] types = type.Split('-');
        int number = int.Parse(types[0]);
        int select = int.Parse(types[1]);

        // Example "2-3": the group covers buttons 3 to 5, and choice 3 matches i = 5, so only that
        // button becomes non-interactable with its alternate text shown. The other two are
        // re-enabled with their normal text.
        for (int i = (number - 1) * 3; i < (number * 3); i++)
        {
            teamStyleButtonList[i].interactable = true;
            teamStyleButtonList[i].transform.Find("Text").gameObject.SetActive(true);
            teamStyleButtonList[i].transform.Find("Text (1)").gameObject.SetActive(false);

            if (select == i + 1 - (number - 1) * 3)
            {
                teamStyleButtonList[i].interactable = false;
                teamStyleButtonList[i].transform.Find("Text").gameObject.SetActive(false);
                teamStyleButtonList[i].transform.Find("Text (1)").gameObject.SetActive(true);
            }
        }

        switch (number)
        {
            case 1:
                BattleManage.singleton.attackStrategy = select;
                break;
            case 2:
                BattleManage.singleton.supportStrategy = select;
                break;
            case 3:
                BattleManage.singleton.pushStrategy = select;
                // A new push strategy is applied to living blue heroes at once instead of waiting
                // for their current route to finish.
                forceChangePushStrategy();
                break;
        }

        showTeamStyleEffect(type);
    }

    /// <summary>
    /// 无论如何强制更换推线战略
    /// </summary>
    private void forceChangePushStrategy()
    {
        foreach (BattlePlayer player in BattleManage.singleton.allHeros)
        {
            if (player.team_type == teamType.blue && player.isAlive())
            {
                player.battleAttackWay.resetAttackWay(0);

                if (player.attack_way_type != AttackWayType.attackWayNone)
                {
                    player.battleAttackWay.forceChangeWay(player.attack_way_type);
                }
            }
        }
    }

    /// <summary>
    /// 点击AI推线
    /// </summary>
    public void onClickPushStrategyAI()
    {
        // Clicks do nothing until two enemy towers have been damaged; after that each click flips
        // the saved AI push flag and re-routes the blue heroes.
        if (damageEnemyTowerCount >= 2)
        {
            clubController.battleMidPushAI = !clubController.battleMidPushAI;
            forceChangePushStrategy();
        }
    }

    /// <summary>
    /// Choices 1-3, 1-1, 2-3 and 2-1 play an animation over every blue hero and set its icon from
    /// strategySprites 0 to 3 in that order. Each other choice plays one shared effect under
    /// BattleManage: the Skill_3 effect for 1-2, 2-2 and 3-2, Skill_2_1 for 3-1, and Skill_2 for
    /// any remaining choice.
    /// </summary>
    private void showTeamStyleEffect(string type)
    {
        if (type == "1-3" || type == "1-1" || type == "2-3" || type == "2-1")
        {
            foreach (BattlePlayer player in BattleManage.singleton.allHeros)
            {
                if (player.team_type == teamType.blue)
                {
                    player.strategyAnimator.Play("Battle_skill_1", 0, 0);
                    
                    
                    switch (type)
                    {
                        case "1-3":
                            player.strategyAnimator.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = player.strategySprites[0];
                             
                            break;
                        case "1-1":
                            player.strategyAnimator.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = player.strategySprites[1];
                             
                            break;
                        case "2-3":
                            player.strategyAnimator.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = player.strategySprites[2];
                             
                            break;
                        case "2-1":
                            player.strategyAnimator.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = player.strategySprites[3];
                             
                            break;
                    }
                }
            }
        }
        else if (type == "1-2" || type == "2-2" || type == "3-2")
        {
            BattleManage.singleton.transform.Find("Strategy/Skill_3/root").GetComponent<Animator>().Play("Battle_skill_3", 0, 0);
        }
        else if (type == "3-1")
        {
            BattleManage.singleton.transform.Find("Strategy/Skill_2_1/root").GetComponent<Animator>().Play("Battle_skill_2", 0, 0);
        }
        else
        {
            BattleManage.singleton.transform.Find("Strategy/Skill_2/root").GetComponent<Animator>().Play("Battle_skill_2", 0, 0);
        }

    }

    public void showCommentarySentence(string sentence_str)
    {
        commentaryText.text = sentence_str;

        // Restarting the dialogue animation from time 0 replays it even if the previous line is
        // still showing.
        commentaryAnimator.Play("BattleDialogue", 0, 0f);
    }

    /// <summary>
    /// Both sentence panels receive their own lines; changeShowHead decides which one is visible by
    /// setting its CanvasGroup alpha.
    /// </summary>
    public void showSystemSentenceHero(string sentence_str)
    {
        battleSystemSentenceHero.showSystemSentence(sentence_str);
    }

    public void showSystemSentence(string sentence_str)
    {
        battleSystemSentence.showSystemSentence(sentence_str);
    }

    /// <summary>
    /// 点击加速按钮
    /// </summary>
    public void clickSpeedUpPanel()
    {
        if (!canClickSpeedUp)
        {
            return;
        }
        canClickSpeedUp = false;

        StartCoroutine(CommonManage.DelayToInvokeDo(delegate () 
        {
            canClickSpeedUp = true;
        }, 0.5f));

        if (isShowSpeedUpPanel)
        {
            SpeedUpPanelAnimator.Play("Battle_FastForward2", 0, 0f);
        }
        else
        {
            SpeedUpPanelAnimator.Play("Battle_FastForward1", 0, 0f);
        }
        isShowSpeedUpPanel = !isShowSpeedUpPanel;
    }

    /// <summary>
    /// 展示击杀大龙效果
    /// </summary>
    /// <param name="team"></param>
    public void showGetBigDragonBuff(teamType team)
    {
        float buffTime = BattleManage.bigDragonBufTime;

        BattleManage.singleton.bigDragonBuffLeftTime = buffTime;

        if (team == teamType.blue)
        {
            DragonBuffBlue.SetActive(true);

            // Deactivating and then reactivating the panel restarts it even if it was already
            // active from an earlier buff.
            DragonBuffBlue.SetActive(false);
            DragonBuffBlue.SetActive(true);
            DragonBuffBlueTime.text = CommonManage.timeFormat((int)buffTime);

        }
        else
        {
            DragonBuffRed.SetActive(true);
            DragonBuffRed.SetActive(false);
            DragonBuffRed.SetActive(true);
            DragonBuffRedTime.text = CommonManage.timeFormat((int)buffTime);
        }
    }

    /// <summary>
    /// 更新小龙信息
    /// </summary>
    /// <param name="team"></param>
    public void updateSmallDragonBuff(teamType team)
    {
        if (BattleManage.singleton.blueSmallDragonBuffNum > 0 && team == teamType.blue)
        {
            SmallDragonBuffBlue.color = new Color32(0, 255, 255, 255);
            SmallDragonBuffBlueCount.gameObject.SetActive(true);

            SmallDragonBuffBlue.GetComponent<Animator>().Play("Battle_Dragon", 0, 0f);
            SmallDragonBuffBlueCount.text = "X" + BattleManage.singleton.blueSmallDragonBuffNum;
        }
        if (BattleManage.singleton.redSmallDragonBuffNum > 0 && team == teamType.red)
        {
            SmallDragonBuffRed.color = new Color32(0, 255, 255, 255);
            SmallDragonBuffRedCount.gameObject.SetActive(true);

            SmallDragonBuffRed.GetComponent<Animator>().Play("Battle_Dragon", 0, 0f);
            SmallDragonBuffRedCount.text = "X" + BattleManage.singleton.redSmallDragonBuffNum;
        }
    }

    /// <summary>
    /// 显示或隐藏帮助界面
    /// </summary>
    /// <param name="flag"></param>
    public void showHelpNode(bool flag)
    {
        if (flag)
        {
            currentSpeedUp = speedUp;

            helpNode.SetActive(true);

            helpNode.GetComponent<Animator>().Play("PopUp6", 0, 0f);

            speedUp = 0;
        }
        else
        {
            speedUp = currentSpeedUp;

            helpNode.SetActive(false);
        }
    }

    /// <summary>
    /// 显示或隐藏帮助界面
    /// </summary>
    /// <param name="flag"></param>
    public void showStyleHelpNode(bool flag)
    {
        if (flag)
        {
            currentSpeedUp = speedUp;

            styleHelpNode.SetActive(true);

            styleHelpNode.GetComponent<Animator>().Play("PopUp6", 0, 0f);

            speedUp = 0;
        }
        else
        {
            speedUp = currentSpeedUp;

            styleHelpNode.SetActive(false);
        }
    }

    /// <summary>
    /// The first damaged tower plays the lock animation on the push strategy control. Every later
    /// call sets its animator speed to 1.
    /// </summary>
    public void damageEnemyTower()
    {
        damageEnemyTowerCount++;
        if (damageEnemyTowerCount == 1)
        {
            pushStrategyAnimator.Play("GameMapLock1", 0, 0f);
        }
        else if (damageEnemyTowerCount >= 2)
        {
            pushStrategyAnimator.speed = 1;
        }
    }

    /// <summary>
    /// 更换头像显示
    /// </summary>
    public void changeShowHead()
    {
        isShowHeroHead = !isShowHeroHead;

        if (isShowHeroHead)
        {
            changeHeadButton.GetComponent<Image>().sprite = changeHeadSpriteList[1];

            battleSystemSentenceHero.GetComponent<CanvasGroup>().alpha = 1f;
            battleSystemSentence.GetComponent<CanvasGroup>().alpha = 0f;
        }
        else
        {

            changeHeadButton.GetComponent<Image>().sprite = changeHeadSpriteList[0];

            battleSystemSentenceHero.GetComponent<CanvasGroup>().alpha = 0f;
            battleSystemSentence.GetComponent<CanvasGroup>().alpha = 1f;
        }
        foreach (BattleData bd in battleDataList)
        {
            if (isShowHeroHead)
            {
                bd.showHeroHead();
                // This hero loop sits inside the battleDataList loop, so every hero's effect is
                // switched once for each scoreboard slot.
                foreach (BattlePlayer player in BattleManage.singleton.allHeros)
                {
                    player.battleEffect.showHeroHead();
                }
            }
            else
            {
                 
                bd.showPlayerHead();
                foreach (BattlePlayer player in BattleManage.singleton.allHeros)
                {
                    player.battleEffect.showPlayerHead();
                }
            }
        }  
    }

    /// <summary>
    /// FIFO queue of pending kill and ace events, filled by addBattleEvent and drained by
    /// checkBattleEvewnt.
    /// </summary>
    private List<BattleEvent> battleEventList = new List<BattleEvent>();
    /// <summary>
    /// Closes the queue after an event is shown and reopens after Time.timeScale times two thirds.
    /// </summary>
    private bool checkEventTimeFlag = true;
    /// <summary>
    /// 检查战斗事件
    /// </summary>
    private void checkBattleEvewnt()
    {
        if (battleEventList.Count > 0 && checkEventTimeFlag)
        {
            checkEventTimeFlag = false;

            StartCoroutine(CommonManage.DelayToInvokeDo(delegate () 
            {
                checkEventTimeFlag = true;
            }, Time.timeScale * 2 / 3));

            BattleEvent be = battleEventList[0];

            battleEventList.RemoveAt(0);

            showBattleKillEvent(be);
        }
    }

    /// <summary>
    /// 添加战斗事件
    /// </summary>
    /// <param name="killType"></param>
    /// <param name="fromPlayer"></param>
    /// <param name="toPlayer"></param>
    public void addBattleEvent(int eventType, int killType, BattlePlayer fromPlayer, BattlePlayer toPlayer)
    {
        BattleEvent be = new BattleEvent();
        be.eventType = eventType;
        be.killType = killType;
        be.fromPlayer = fromPlayer;
        be.toPlayer = toPlayer;

        battleEventList.Add(be);
    }

    private void showBattleKillEvent(BattleEvent e)
    {
        if (e.eventType == 1)
        {
            showBattleKillEvent(e.killType, e.fromPlayer, e.toPlayer);
        }
        else if(e.eventType == 2)
        {
            showBattleAceEvent(e.fromPlayer);
        }
    }

    /// <summary>
    /// 显示击杀事件
    /// </summary>
    /// <param name="killType"></param>
    /// <param name="fromPlayer"></param>
    /// <param name="toPlayer"></param>
    public void showBattleKillEvent(int killType, BattlePlayer fromPlayer, BattlePlayer toPlayer)
    {
        GameObject go;
        string eventStr = string.Empty;

        if (killType == 1)
        {
            go = Instantiate((GameObject)Resources.Load("Prefabs/Battle/Battle_event1_1")) as GameObject;

            if (isShowHeroHead)
            {
                eventStr = HeroManage.getHeroName(fromPlayer.roleHero.heroId) + " " + CommonManage.getLanguageByID("UI_words_497") + " " + HeroManage.getHeroName(toPlayer.roleHero.heroId);
            }
            else
            {
                eventStr = fromPlayer.attribute.nickname + " " + CommonManage.getLanguageByID("UI_words_497") + " " + toPlayer.attribute.nickname;
            }
        }
        else
        {
            go = Instantiate((GameObject)Resources.Load("Prefabs/Battle/Battle_event2_1")) as GameObject;

            string type = "UI_words_492";
            switch (killType)
            {
                case 2:
                    type = "UI_words_492";

                    break;
                case 3:
                    type = "UI_words_493";

                    break;
                case 4:
                    type = "UI_words_494";

                    break;
                case 5:
                    type = "UI_words_495";

                    break;
            }

            eventStr = CommonManage.getLanguageByID(type);
        }



        go.transform.SetParent(transform, false);

        go.transform.Find("Text").GetComponent<Text>().text = eventStr;

        if (isShowHeroHead)
        {
            go.transform.Find("Image (3)").GetComponent<BattleEventHead>().showHeroHead(fromPlayer);
            go.transform.Find("Image (4)").GetComponent<BattleEventHead>().showHeroHead(toPlayer);
        }
        else
        {
            go.transform.Find("Image (3)").GetComponent<BattleEventHead>().showPlayerHead(fromPlayer);
            go.transform.Find("Image (4)").GetComponent<BattleEventHead>().showPlayerHead(toPlayer);
        }
        if (fromPlayer.team_type == teamType.red)
        {
            if (killType == 1)
            {
                go.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/battle/panel_event1_2");
            }
            else
            {
                go.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/battle/panel_event2_2");
            }
              
        }

        checkBattleEventCount(go);

    }

    /// <summary>
    /// Always uses hero heads for the ace banner, whatever the head mode, and switches to the red
    /// background when the red team scores.
    /// </summary>
    public void showBattleAceEvent(BattlePlayer fromPlayer)
    {
        //团灭
        GameObject go = Instantiate((GameObject)Resources.Load("Prefabs/Battle/Battle_event3_1")) as GameObject;
        string eventStr = CommonManage.getLanguageByID("UI_words_496");

        go.transform.Find("Text").GetComponent<Text>().text = eventStr;
        go.transform.Find("Image (3)").GetComponent<BattleEventHead>().showHeroHead(fromPlayer);

        if (fromPlayer.team_type == teamType.red)
        {
            go.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/battle/panel_event3_2");
        }

        checkBattleEventCount(go);
    }

    /// <summary>
    /// 放置战斗事件并定时销毁
    /// </summary>
    /// <param name="go"></param>
    private void checkBattleEventCount(GameObject go)
    {
        float hight = 200;
        float timeFloat = 1.6f;
        go.GetComponent<Animator>().speed = 1 * timeFloat / Time.timeScale;
        GameObject newGO = new GameObject();

        newGO.transform.localPosition = new Vector3(0, hight, 0);
        newGO.transform.localScale = Vector3.one * 0.85f;
        // The holder is created at the scene root and parented with worldPositionStays false, so
        // the position and scale set above become local to this screen.
        newGO.transform.SetParent(transform, false);

        go.transform.SetParent(newGO.transform, false);
        go.transform.localPosition = new Vector3(0, 0, 0);


        StartCoroutine(CommonManage.DelayToInvokeDo(delegate ()
        {
            Destroy(newGO);
        }, 3f * Time.timeScale));
    }
}
