/*
 * Fills the post-match statistics screen from clubController.matchInfo. It sets the result
 * banners, team names and logos, per-hero damage, names and portraits, banned heroes, summed KDA,
 * gold, towers and dragons, then builds the gold-difference chart with its axis labels and grid
 * lines. In every paired text array, index 0 is the player's club and index 1 the opponent; hero
 * slots 0–4 hold the blue team and 5–9 the red team. Start runs the fill, zeroes the enemy
 * difficulty entries, plays music and fades in the next button; clickNextStep can first show an
 * MVP view before leaving for the game node.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_BattleStatistics : UI_Base
{

    public Text battleTimeText;

    public Text[] teamNameTextList;

    public Text[] KDATextList;

    public Text[] MoneyTextList;

    public Text[] PushTowerTextList;

    public Text[] SmallDragonTextList;

    public Text[] BigDragonTextList;

    public Text[] ResultTextList;

    public team_logo[] teamLogoList;

    public GameObject nextGO;

    public UI_MatchLeagueResult ui_MatchLeagueResult;

    public UI_MatchMvp ui_MatchMvpPrefab;

    public Text[] heroAttackDamageList;

    public Image[] banHeroImageList;

    public Image[] heroDamagePercentList;

    public Text[] heroNameList;

    public TimeSharingChart chart;

    public BattleData[] battleDataList;

    public Image leftResutImage;

    public Image rightResutImage;

    public Sprite winImageBG;

    public Sprite loseImageBG;

    public Text MoneyMidText;

    public Text TimeLeftText;

    public Text TimeRightText;

    public Transform originPoint;

    public GameObject moneyLine;

    public GameObject timeLine;

    /// <summary>
    /// Text colours for the winning and losing columns, applied together with the win and lose
    /// banner sprites.
    /// </summary>
    Color32 winColor = new Color32(255, 144, 0, 255);

    Color32 loseColor = new Color32(151, 151, 151, 255);

    /// <summary>
    /// Set by the first next click after a won simulation match, so that the second click skips the
    /// MVP view and proceeds.
    /// </summary>
    bool isShowSimulationMvp;

    public UI_BattleStatistics()
    {

    }


    public override void Start()
    {
		base.Start();

        initWithBattleManage();

        resetEnemyPlayerDifficulty();

        uiController.playMusic(MusicType.BattleReady);


        // The next button appears after a 2-second delay and fades to full alpha over 1 second;
        // SetUpdate(true) makes the DOTween tween ignore Time.timeScale.
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=>
		   {
               nextGO.SetActive(true);
               nextGO.GetComponent<CanvasGroup>().DOFade(1, 1).SetUpdate(true);                              
           }, 2));
    }


    void initWithBattleManage()
    {
        //匹配
        matchInformation matchInfo = clubController.matchInfo;
       

        LitJson.JSONNode teamJson = CompetitionManage.getTeamConfig(matchInfo.teamId);

        // A result of 1 for side 0 makes the left column the winner; any other value shows the
        // left column as the loser.
        if(CompetitionManage.getMatchResult(matchInfo, 0) == 1)
        {
            ResultTextList[0].text = CommonManage.getLanguage("胜利");
            ResultTextList[1].text = CommonManage.getLanguage("失败");

            ResultTextList[0].color = winColor;
            ResultTextList[1].color = loseColor;

            leftResutImage.sprite = winImageBG;
            rightResutImage.sprite = loseImageBG;

            leftResutImage.transform.localScale = new Vector3(1, 1, 1);
            rightResutImage.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            ResultTextList[0].text = CommonManage.getLanguage("失败");
            ResultTextList[1].text = CommonManage.getLanguage("胜利");

            ResultTextList[0].color = loseColor;
            ResultTextList[1].color = winColor;

            leftResutImage.sprite = loseImageBG;
            rightResutImage.sprite = winImageBG;

            // A negative x scale mirrors both banner images, so the win and lose art face the
            // other way when the left side loses.
            leftResutImage.transform.localScale = new Vector3(-1, 1, 1);
            rightResutImage.transform.localScale = new Vector3(-1, 1, 1);
        }

        teamNameTextList[0].text = clubController.teamName;

        teamNameTextList[1].text = CompetitionManage.getTeamName(matchInfo.teamId);

        teamLogoList[0].initWithTeamId(0);
        // The left logo uses team id 0 and the right logo uses the opponent's matchInfo.teamId,
        // matching the name texts set just above.
        teamLogoList[1].initWithTeamId(matchInfo.teamId);

        battleTimeText.text = CommonManage.timeFormat(matchInfo.time);

        // Totals of kills, deaths and assists for side 0, in that order, summed over every entry
        // of kdaList0.
        List<int> kda = new List<int>();

        float myMoney = 0;
        kda.Add(0);
        kda.Add(0);
        kda.Add(0);

        int index = 0;
        // maxDamage is shared by both hero loops, so every damage bar is scaled against the
        // highest damage on either team.
        float maxDamage = 0;
        foreach(KDAData data in matchInfo.kdaList0)
        {
            kda[0] += data.killCount;
            kda[1] += data.dieCount;
            kda[2] += data.assistCount;
            myMoney += data.money;
            float heroDamage = data.heroDamage * showMultiplierCoefficient;//角色总伤害

            // This text is what the damage bars read back with int.Parse at the end of the method,
            // so it is the value both the label and the bar use.
            heroAttackDamageList[index].text = heroDamage.ToString();

            if(heroDamage > maxDamage)
            {
                maxDamage = heroDamage;
            }

            heroNameList[index].text = clubController.getRoleAttributeByRoleId(data.roleid, RoleType.player).nickname;
            // The portrait is found by the fixed child path "Image/Image/Image" under the name
            // text's parent, so the prefab hierarchy must keep that path.
            var heroImage = heroNameList[index].transform.parent.Find("Image/Image/Image").GetComponent<Image>();
            // The portrait comes from the hero that the blue team used at the player's battle
            // position, not from the order of kdaList0.
            heroImage.sprite = HeroInfo.getBigHeroHead(matchInfo.getTeamUseHero(teamType.blue, RoleManage.getPlayerBattlePos(data.roleid)).heroId);

            //根据英雄坐标调整图标位置
            heroImage.transform.localPosition = new Vector3(0, HeroManage.config[matchInfo.heroList0[index].heroId]["pic_y"].AsFloat * 0.23f, 0);

            index++;

        }

        List<int> kda1 = new List<int>();

        float herMoney = 0;
        kda1.Add(0);
        kda1.Add(0);
        kda1.Add(0);

        // Starting at 5 puts the red team in slots 5–9 of the same arrays; heroList1 is read with
        // index-5 to return to a 0-based position.
        index = 5;
        foreach (KDAData data in matchInfo.kdaList1)
        {
            kda1[0] += data.killCount;
            kda1[1] += data.dieCount;
            kda1[2] += data.assistCount;
            herMoney += data.money;
            float heroDamage = data.heroDamage * showMultiplierCoefficient;//角色总伤害

            heroAttackDamageList[index].text = heroDamage.ToString();

            if (heroDamage > maxDamage)
            {
                maxDamage = heroDamage;
            }

            // Opponent names come from RoleManage.PlayerList's "player_name" entry instead of the
            // club's role attributes.
            heroNameList[index].text = RoleManage.PlayerList[data.roleid]["player_name"];
            var heroImage = heroNameList[index].transform.parent.Find("Image/Image/Image").GetComponent<Image>();
            heroImage.sprite = HeroInfo.getBigHeroHead(matchInfo.getTeamUseHero(teamType.red, RoleManage.getPlayerBattlePos(data.roleid)).heroId);

            //根据英雄坐标调整图标位置
            heroImage.transform.localPosition = new Vector3(0, HeroManage.config[matchInfo.heroList1[index-5].heroId]["pic_y"].AsFloat * 0.23f, 0);

            index++;
        }


        // Blue bans fill the first image slots and red bans continue from where the index stopped;
        // with 3 blue bans, the first red ban lands in slot 3.
        index = 0;
        foreach (int heroid in matchInfo.banHeroList0)
        {
            banHeroImageList[index].sprite = HeroInfo.getSmallHeroHead(heroid);
            index++;
        }

        foreach (int heroid in matchInfo.banHeroList1)
        {
            banHeroImageList[index].sprite = HeroInfo.getSmallHeroHead(heroid);
            index++;
        }
  

    


        KDATextList[0].text = kda[0] + "/" + kda[1] + "/" + kda[2];
        KDATextList[1].text = kda1[0] + "/" + kda1[1] + "/" + kda1[2];

        // Gold is shown in thousands with one decimal, e.g. 45300 becomes "45.3" followed by the
        // quantifier.
        MoneyTextList[0].text = (myMoney / 1000f).ToString("0.0") + CommonManage.quantifier;
        MoneyTextList[1].text = (herMoney / 1000f).ToString("0.0") + CommonManage.quantifier;

        PushTowerTextList[0].text = matchInfo.towerMe.ToString();
        PushTowerTextList[1].text = matchInfo.towerEnemy.ToString();

        SmallDragonTextList[0].text = matchInfo.sDragonMe.ToString();
        SmallDragonTextList[1].text = matchInfo.sDragonEnemy.ToString();

        BigDragonTextList[0].text = matchInfo.bDragonMe.ToString();
        BigDragonTextList[1].text = matchInfo.bDragonEnemy.ToString();

		// showTimeMoneyLine places its time labels from chart.pointPosList, so it runs after the
		// chart receives the same gold list.
		chart.UpdateDate(matchInfo.timeSharingMoney);

        showTimeMoneyLine(matchInfo.timeSharingMoney);


        //maxDamage = 1x,100%
        index = 0;
        // Example: with displayed damages of 3600 and 1800, the top hero's bar fills to 1 and the
        // other's to 0.5.
        foreach(Image image in heroDamagePercentList)
        {
            //填充=英雄伤害/最大伤害
            image.fillAmount = int.Parse(heroAttackDamageList[index].text) / maxDamage;
            index++;
        }
    }



    /// <summary>
    /// Raw hero damage is multiplied by this before display, e.g. 1200 becomes 3600; the bars
    /// divide by the largest scaled value, so the factor cancels in the fill.
    /// </summary>
    float showMultiplierCoefficient = 3;

    public void clickNextStep()
    {
        //模拟赛
        if (ConfigManage.isSimulationMatch  && !isShowSimulationMvp && CompetitionManage.getMatchResult(clubController.matchInfo, 0) == 1)
        {
            isShowSimulationMvp = true;

            showSimulationMvp();

            return;
        }

        if (ConfigManage.isSimulationMatch)
        {
            // Simulation types 2 and 3 save the match before the screen is destroyed; other types
            // leave without saving.
            if (ConfigManage.simulationMatchType == 2 || ConfigManage.simulationMatchType == 3)
            {
                SimulationMatchManage.saveMatch(); 
            }
        }

        // This screen is destroyed before the game node is shown.
        DestroyUI();


        //show game 是goback
        uiController.showNode(UI_NODE.UI_Game);
    }

    /// <summary>
    /// Writes 0 for all five position keys of the static ClubController.enemyPlayerDifficulty each
    /// time the result screen starts.
    /// </summary>
    void resetEnemyPlayerDifficulty()
    {
        ClubController.enemyPlayerDifficulty["TOP"] = 0;
        ClubController.enemyPlayerDifficulty["JUN"] = 0;
        ClubController.enemyPlayerDifficulty["MID"] = 0;
        ClubController.enemyPlayerDifficulty["ADC"] = 0;
        ClubController.enemyPlayerDifficulty["SUP"] = 0;
    }


    /// <summary>
    /// 根据队伍的金币数
    /// </summary>
    /// <param name="timeMoneyList"></param>
    void showTimeMoneyLine(List<int> timeMoneyList)
    {

        //创造金钱参考点
        float moneyStepY = MoneyMidText.transform.localPosition.y - originPoint.localPosition.y;

        //最大值到y轴的距离
        float timepointToYAxis = TimeRightText.transform.localPosition.x - originPoint.localPosition.x;

        //y轴上的点
        float yPointPosition = MoneyMidText.transform.localPosition.y;

        // Largest absolute gold difference in the list; the money axis spans from minus this value
        // to plus this value.
        float timeMaxLength = 0;

        //time lenght（分钟）
        int battleTimeLength = Mathf.FloorToInt( clubController.matchInfo.time / 60);

        //y轴上的点的参考坐标
        List<float> moneyPos = new List<float>();

        //time 为x轴上的点的参考坐标
        List<float> timePos = new List<float>();


        foreach (int timeMoney in timeMoneyList)
        {
            if (Mathf.Abs(timeMoney) > timeMaxLength)
            {
                timeMaxLength = Mathf.Abs(timeMoney);
            }
        }


        int stepCount = 3;

        int timeStepCount = 5;

        // One third of the maximum per step, e.g. a maximum of 4550 gives 1516.7, which the floor
        // to a multiple of 100 below turns into 1500.
        float moneyUintStep = timeMaxLength / (stepCount * 1.0f);

        // Match minutes split into five ranges, e.g. a 23-minute match gives 4.6, which becomes a
        // label every 4 points after the floor below.
        float time_uintStep = battleTimeLength / (timeStepCount * 1.0f);

       


		//为了可读性，单位数要为100的整数倍
		int moneyStep = Mathf.FloorToInt(moneyUintStep / 100) * 100;

        //一定要为1的整数倍
        int timeStep = Mathf.Max(1, Mathf.FloorToInt(time_uintStep));

        // Seven money labels for i from -3 to 3: both ends use the exact maximum, and the five
        // middle ones use multiples of moneyStep.
        for (int i = -stepCount; i <= stepCount; i++)
        {
            Text cloneText = Instantiate(MoneyMidText);
            cloneText.transform.SetParent(MoneyMidText.transform.parent, false);
            cloneText.gameObject.SetActive(true);

            //金币轴
            float tempPointY = 0;

            ////创建参考线
            if (i == -stepCount)
            {
                // The bottom label sits on the origin point, and the top label at origin plus
                // twice moneyStepY, so MoneyMidText's height marks zero gold.
                tempPointY = originPoint.localPosition.y;

                cloneText.text = System.Math.Round(-timeMaxLength / 1000.0f, 1) + "K";
            }
            else if (i == stepCount)
            {

                tempPointY = originPoint.localPosition.y + 2 * moneyStepY;


                //丑陋的显示
                cloneText.text = timeMaxLength.ToString();

                cloneText.text = System.Math.Round(timeMaxLength / 1000.0f, 1) + "K";

            }
            else
            {

                // Middle labels sit at the proportional height, e.g. i = 1 with moneyStep 1500 and
                // maximum 4500 lands one third of moneyStepY above zero and reads "1.5K".
                tempPointY = yPointPosition + (i * moneyStep * 1.0f / (timeMaxLength * 1.0f) * moneyStepY);

                cloneText.text = System.Math.Round((i * moneyStep / 1000.0f) ,1) + "K";
   
                drawMoneyLine(tempPointY);
            }

            // When the maximum is 0, the division above gives NaN, so the label is not moved or
            // recorded and drawMoneyLine skips its line too.
            if (float.IsNaN(tempPointY))
            {
                continue;
            }

            cloneText.transform.localPosition = new Vector3(MoneyMidText.transform.localPosition.x, tempPointY, 0);

            moneyPos.Add(tempPointY);
        }

       
        // idex counts chart points from 1, so every timeStep-th point gets a vertical line and a
        // label written as idex minutes, e.g. "4:00", "8:00".
        int idex = 0;
        foreach (Vector3 pos in chart.pointPosList)
        {
            idex += 1;
            if (idex % timeStep == 0)
            {
                drawTimeLine(pos.x);

                Text cloneText = Instantiate(TimeLeftText);
                cloneText.gameObject.SetActive(true);
                cloneText.transform.SetParent(TimeLeftText.transform.parent, false);
                // Unlike the money labels, time labels are placed by world position: x comes from
                // the chart point and y and z from the TimeLeftText template.
                cloneText.transform.position = new Vector3(pos.x, TimeLeftText.transform.position.y, TimeLeftText.transform.position.z);
                cloneText.text = idex + ":00";
            }
        }
    }

    /// <summary>
    /// 横线
    /// </summary>
    void drawMoneyLine(float y)
    {
        // Skips the same NaN heights that the label loop leaves unplaced.
        if (float.IsNaN(y))
        {
            return;
        }
        // Each line is a copy of the moneyLine template in the same parent, with the template's x
        // and only the height changed.
        GameObject clone = Instantiate(moneyLine);
        clone.transform.SetParent(moneyLine.transform.parent, false);
        clone.gameObject.SetActive(true);
        clone.transform.localPosition = new Vector3(moneyLine.transform.localPosition.x, y, 0);

      }

    /// <summary>
    /// 竖线
    /// </summary>
    void drawTimeLine(float x)
    {
        // Vertical lines copy the timeLine template and are placed in world space at the given x,
        // keeping the template's y and z.
        GameObject clone = Instantiate(timeLine);
        clone.transform.SetParent(timeLine.transform.parent, false);
        clone.gameObject.SetActive(true);
        clone.transform.position = new Vector3(x, timeLine.transform.position.y, timeLine.transform.position.z);
    }

    void showSimulationMvp()
    {
        // Hides the child named "root" and adds an MVP view built with null data on top of this
        // screen.
        transform.Find("root").gameObject.SetActive(false);
        UI_MatchMvp ui_mvp = Instantiate(ui_MatchMvpPrefab);
        ui_mvp.initData(null);
        ui_mvp.transform.SetParent(transform, false);

        // The next button is hidden and its alpha reset to 0 so the 2-second delayed fade from
        // Start plays again over the MVP view.
        nextGO.SetActive(false);
        nextGO.GetComponent<CanvasGroup>().alpha = 0;

        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            nextGO.SetActive(true);
            nextGO.GetComponent<CanvasGroup>().DOFade(1, 1).SetUpdate(true);
        }, 2));
    }
}
