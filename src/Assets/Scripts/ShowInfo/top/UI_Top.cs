/*
 * Drives the top bar of the club screen: day and week, a clock, money, ability values, remaining
 * salary cap, and a panel for the nearest match. Start fits the bar to the screen, records the
 * resting heights of the Top1, Top2 and Top3 panels, and fills in the time and match displays.
 * Update then turns the clock hand every frame from the club time. Other code calls the update
 * methods when the day, time, values or matches change, and calls setVisile to slide the panels
 * away or back to the heights stored in Start.
 */
using DG.Tweening;
using I2.Loc;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UI_Top : UI_Base
{
    public Text WeekLable;
    public Text MatchLable;
    public Text DayOfWeekLable;
    public Text[] TimeList;
    public Text MoneyLable;
    public Text NearestMatchText;

    public Text GuideAbilityLable;
    public Text ManageAbilityLable;
    public Text OrganizationAbilityLable;

    public Text salaryCapText;

    public Image[] dayImageList;

    public Animator moneyAnimator;
    public Animator organizationAnimator;
    public Animator guideAnimator;
    public Animator manageAnimator;

    public Image timePointerImage;
    public Image timePointerBarImage;

    public Animator weekOfDayAnimator;

    //晚上过度页面
    public GameObject nightPassGO;

    //播放泰瑞计声音
    public AudioSource clockAudioSource;

    //比赛信息
    public team_logo meTeamLogo;
    public team_logo npcTeamLogo;
    public Text meTeamScoreText;
    public Text npcTeamScoreText;
    public Animator haveMatchAnimator;
    public GameObject haveMatchObject;
    public Image haveMatchArrow;
    matchInformation nearestMatch;

    /// <summary>
    /// Resting local Y of each panel, read in Start; setVisile returns the panels to these heights.
    /// </summary>
    float top1LocalY;
    float top2LocalY;
    float top3LocalY;

    public void updateAdaptation()
    {
        // On longer screens the bar takes the adaptive width and the canvas scales by height;
        // otherwise the bar uses the design size, shifts by the height offset and scales by width.
        if(CommonManage.isScreenLonger() == true)
        {
            this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(CommonManage.getScreenAdaptiveLength(), CommonManage.UIDesignSize.y);
            this.transform.localPosition = new Vector3(0,0,0);
            this.uiController.canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        }
        else
        {
            this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(CommonManage.UIDesignSize.x, CommonManage.UIDesignSize.y);
            this.transform.localPosition = new Vector3(0, CommonManage.getScreenHeightOffset(), 0);
            this.uiController.canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }
    }

    public override void Start()
    {
        base.Start();
        this.updateAdaptation();
        
        // Read after adaptation, so the stored heights match the adjusted layout.
        top1LocalY = this.transform.Find("Top1").localPosition.y;
        top2LocalY = this.transform.Find("Top2").localPosition.y;
        top3LocalY = this.transform.Find("Top3").localPosition.y;

        updateDayWeek();
        updateTimeShow();
        this.playTimeAnimation();

        updateNearstMatch();
        // Tapping the match panel opens the competition map; the panel is shown only once
        // GuideManage reports guide 10 as done.
        EventTriggerListener.Get(this.transform.Find("Top3").gameObject).onClick = showCompetitionManagement;

        if(GuideManage.isDoneGuide(10) == true)
        {
            this.showCompetitionTop(true);
        }
        else
        {
            this.showCompetitionTop(false);
        }

        if(ConfigManage.isExperienceVersion == true)
        {
            this.transform.Find("Top3/Image (1)").gameObject.SetActive(true);
        }


        // With the debug switch on, holding Top1 runs the game ten times faster until it is
        // released.
        if(ClubController.testDebugOpen == true)
        {
            EventTriggerListener.Get(this.transform.Find("Top1").gameObject).onDown = this.onDown;
            EventTriggerListener.Get(this.transform.Find("Top1").gameObject).onUp = this.onUp;
        }
    }

    public void Update()
    {
        float minutePercent = clubController.getMinutePercent();
        // Maps hours 8 to 24 onto 0 to 1. Time 16 with minutePercent 0.5 gives 8.5 / 16 = 0.53125,
        // which turns the hand 191.25 degrees clockwise and fills the bar just over half.
        float timePercent = (clubController.time - 8 + minutePercent) / 16f;
        timePointerImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -timePercent * 360f));
        timePointerBarImage.fillAmount = timePercent;
    }

    public void playTimeAnimation()
    {
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            weekOfDayAnimator.Play("TopWeek");
        }, 0.5f));
    }

    public string getDayOfWeekString()
    {
        // Day counts from 1, so Day % 7 is 1 on the first day of each week and 0 on the seventh,
        // which takes the last key.
        int dayOfWeek = this.clubController.Day%7;
        string key = "UI_words_258";
        switch(dayOfWeek)
        {
            case 1:
                key = "UI_words_258";
                break;
            case 2:
                key = "UI_words_259";
                break;
            case 3:
                key = "UI_words_260";
                break;
            case 4:
                key = "UI_words_261";
                break;
            case 5:
                key = "UI_words_262";
                break;
            case 6:
                key = "UI_words_263";
                break;
            case 0:
                key = "UI_words_264";
                break;
        }

        return CommonManage.getLanguageByID(key, string.Empty);
    }

    public void showCompetitionInfo()
    {
        // Does nothing when no match is shown. The arrow's vertical flip records the panel state:
        // at y 1 it plays the opening animation and flips to -1, and at -1 it plays the closing
        // animation and flips back.
        if(this.haveMatchObject.activeSelf == true)
        {
            if(this.haveMatchArrow.transform.localScale.y == 1f)
            {
                this.haveMatchArrow.transform.localScale = new Vector3(1f, -1f, 1f);
                this.haveMatchAnimator.Play("Top_game",0, 0f);
            }
            else
            {
                this.haveMatchArrow.transform.localScale = new Vector3(1f, 1f, 1f);
                this.haveMatchAnimator.Play("Top_gameOut", 0, 0f);
            }

            
        }
    }

    public void onDown(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        Time.timeScale = 10f;
    }

    public void onUp(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        Time.timeScale = 1f;
    }

    public void showCompetitionManagement(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
    {
        this.uiController.showNode(UI_NODE.UI_CompetitionMap);
    }

    public void updateNearstMatch()
    {

        nearestMatch = CompetitionManage.getNearestMatch(0);
        // A value of -1 means no match and leaves the day parameter unset; the text values are
        // localization terms given to SetTerm, and s1 carries the day count.
        int matchDayDis = -1;
        string text = "报名参加比赛";

        if (nearestMatch != null)
        {
            // Days left are counted from today, so a match today gives 0.
            matchDayDis = nearestMatch.day - ClubController.singleton.Day;
            text = "距离下场比赛还有X天";
        }
        NearestMatchText.GetComponent<Localize>().SetTerm(text);
        if (matchDayDis != -1) {
            NearestMatchText.GetComponent<LocalizationParamsManager>().SetParameterValue("s1", matchDayDis.ToString());
        }


        if(nearestMatch != null)
        {
            this.haveMatchObject.SetActive(true);
            this.haveMatchArrow.transform.localScale = new Vector3(1f, -1f, 1f);
            // Team id 0 is used for the player's own side, both for the logo and for the score.
            this.meTeamLogo.initWithTeamId(0);
            this.npcTeamLogo.initWithTeamId(nearestMatch.teamId);
            this.meTeamScoreText.text = CommonManage.getLanguageByID("UI_words_17", string.Empty) + " " + RoleManage.getNpcTeamScore(0);
            this.npcTeamScoreText.text = CommonManage.getLanguageByID("UI_words_17", string.Empty) + " " + RoleManage.getNpcTeamScore(nearestMatch.teamId);
            this.haveMatchAnimator.Play("Top_game", 0, 0f);
        }
        else
        {
            this.haveMatchObject.SetActive(false);
        }
    }

    /// <summary>
    /// 当重新回到自己的主界面的时候刷新分数情况
    /// </summary>
    public void backToClubUpdateScore()
    {
        // Scores refresh only while a nearest match is known from the last updateNearstMatch call.
        if (this.nearestMatch != null)
        {
            this.meTeamScoreText.text = CommonManage.getLanguageByID("UI_words_17",string.Empty) + " " + RoleManage.getNpcTeamScore(0);
            this.npcTeamScoreText.text = CommonManage.getLanguageByID("UI_words_17", string.Empty) + " " + RoleManage.getNpcTeamScore(nearestMatch.teamId);
        }

        //过了比赛的时间之后 联赛按钮的红点需要消失
        if (this.uiController.uimenu.iconLeagueMatch.gameObject.activeSelf)
        {
            this.uiController.uimenu.iconLeagueMatch.checkIsFinishAllCondition();
        }
    }

    public void updateDayWeek()
    {
        DayOfWeekLable.text = getDayOfWeekString();

        // The week number rounds up: Day 8 gives 8 / 7 ≈ 1.14, so week 2.
        this.WeekLable.GetComponent<LocalizationParamsManager>().SetParameterValue("s1",Mathf.CeilToInt(this.clubController.Day / 7f).ToString());
        int currentWeekOfDay = this.clubController.Day % 7;
        // The seventh day of a week gives 0 here and is mapped to 7, so all seven markers light;
        // Day 10 lights three.
        if (currentWeekOfDay == 0)
        {
            currentWeekOfDay = 7;
        }

        for (int i = 0; i < 7; i++ )
        {
            if(i < currentWeekOfDay)
            {
                this.dayImageList[i].gameObject.SetActive(true);
            }
            else
            {
                this.dayImageList[i].gameObject.SetActive(false);
            }

        }

        this.playTimeAnimation();
    }

    public void updateTimeShow()
    {
        // Splits the hour into two digit labels, so 17 shows "1" and "7". Only the tens digit of
        // the minute is written, to TimeList[3], so 45 shows "4".
        if (clubController.time < 10)
        {
            TimeList[0].text = "0";
            TimeList[1].text = clubController.time.ToString();
        }
        else if (clubController.time < 20)
        {
            TimeList[0].text = "1";
            TimeList[1].text = (clubController.time-10).ToString();
        }
        else
        {
            TimeList[0].text = "2";
            TimeList[1].text =  (clubController.time - 20).ToString();
        }

        if (clubController.minute < 10)
        {
            TimeList[3].text = "0";
        }
        else
        {
            TimeList[3].text = (clubController.minute / 10).ToString();
        }
    }

    public void updateAttributeShow()
    {
        // Compares each new value with the number currently on its label, with the quantifier
        // removed, and plays the gain animation only on an increase. This must happen before the
        // labels are rewritten below, and the labels must hold whole numbers for int.Parse.
        if (clubController.Money > int.Parse(MoneyLable.text.Replace(CommonManage.quantifier, string.Empty)))
        {
            moneyAnimator.Play("obtain");
        }
        if (clubController.OrganizationAbility > int.Parse(OrganizationAbilityLable.text.Replace(CommonManage.quantifier, string.Empty)))
        {
            organizationAnimator.Play("obtain");
        }
        if (clubController.GuideAbility > int.Parse(GuideAbilityLable.text.Replace(CommonManage.quantifier, string.Empty)))
        {
            guideAnimator.Play("obtain");
        }
        if (clubController.ManageAbility > int.Parse(ManageAbilityLable.text.Replace(CommonManage.quantifier, string.Empty)))
        {
            manageAnimator.Play("obtain");
        }

        // Shows the part of the salary cap not taken up by player salaries.
        salaryCapText.text = (clubController.salaryCap - RoomManage.getPlayerSalary()) + CommonManage.quantifier;

        MoneyLable.text = clubController.Money.ToString() + CommonManage.quantifier;
        GuideAbilityLable.text = clubController.GuideAbility.ToString();
        ManageAbilityLable.text = clubController.ManageAbility.ToString();
        OrganizationAbilityLable.text = clubController.OrganizationAbility.ToString();
    }

    public void showNightPass()
    {
        // The overlay is removed after 3 seconds.
        GameObject PassGO = GameObject.Instantiate(this.nightPassGO) as GameObject;
        PassGO.transform.SetParent(this.transform, false);

        this.StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            GameObject.Destroy(PassGO);
        }, 3.0f));
    }

    public void showCompetitionTop(bool flag)
    {
        this.transform.Find("Top3").gameObject.SetActive(flag);
    }

    /// <summary>
    /// Hiding moves each panel 300 units above its resting height over moveTime seconds with a
    /// DOTween tween; showing moves it back.
    /// </summary>
    public void setVisile(bool flag,float moveTime= 0.5f)
    {
        if(flag == false)
        {
            this.transform.Find("Top1").transform.DOLocalMoveY(top1LocalY + 300f, moveTime);
            this.transform.Find("Top2").transform.DOLocalMoveY(top2LocalY + 300f, moveTime);
            this.transform.Find("Top3").transform.DOLocalMoveY(top3LocalY + 300f, moveTime);
        }
        else
        {
            this.transform.Find("Top1").transform.DOLocalMoveY(top1LocalY, moveTime);
            this.transform.Find("Top2").transform.DOLocalMoveY(top2LocalY, moveTime);
            this.transform.Find("Top3").transform.DOLocalMoveY(top3LocalY, moveTime); 
        }
    }

    public void showAnnouncement()
    {
        VersionManage.showExperienceTips();
    }

}
