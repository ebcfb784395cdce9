/*
 * Fills the MVP panel: it picks the player with the highest KDA score from kdaList0 and shows that
 * player's kills, deaths, assists, damage and gold shares, portrait, hero and ranks. When opened
 * from the player settlement screen, it also grants the MVP popularity bonus from that screen's
 * event values. Without that screen, the popularity line is hidden.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;

public class UI_MatchMvp : UI_Base {

    #region 界面元素
    public Text matchNameText;
    public Text titleText;
    public Text levelText;
    public Image talentLevelImage;
    public Text[] dataList;
    public Text popularText;

    public RoleUIAnimation mvpPlayer;
    public team_logo teamLogo;
    public Image heroImage;
    public Image battlePosImage;
    public Text nicknameText;
    public Animator loopAnimator1;
    public Animator loopAnimator2;
    public GameObject nextButton;
    public Text renqihuodeText;
    #endregion

    public override void Start()
    {
        base.Start();
        // The pop-up animation restarts from its first frame while the two looping animators play
        // their own clips.
        GetComponent<Animator>().Play("PopUp6", 0, 0f);
        loopAnimator1.Play("GameMvp1");
        loopAnimator2.Play("GameMvp2");
    }

    public void initData(UI_MatchPlayerSettlement ui_MatchPlayerSettlement)
    {
        titleText.text = clubController.teamName + " VS " + CompetitionManage.getTeamName(clubController.matchInfo.teamId);
        // Only strictly higher scores replace the pick, so ties keep the earlier player; if no
        // score is above 0, maxData stays the freshly created KDAData.
        float maxScore = 0f;
        KDAData maxData = new KDAData();
        float sumDamage = 0f;
        float sumMoney = 0f;
        foreach (KDAData kdaData in clubController.matchInfo.kdaList0)
        {
            sumDamage += kdaData.heroDamage;
            sumMoney += kdaData.money;
            float score = kdaData.getKDAScore();
            if (score > maxScore)
            {
                maxScore = score;
                maxData = kdaData;
            }
        }
        RoleAttribute attribute = clubController.getRoleAttributeByRoleId(maxData.roleid);
        mvpPlayer.initRoleInfo(attribute);
        mvpPlayer.changeUniformAvatar();
        // Integer Random.Range excludes its upper bound, so this picks finish_win2 to finish_win5.
        int finish_type = UnityEngine.Random.Range(2, 6);
        mvpPlayer.changeAnimation((ActionType)Enum.Parse(typeof(ActionType), "finish_win" + finish_type), true, 0f);
        dataList[0].text = maxData.killCount.ToString();
        dataList[1].text = maxData.dieCount.ToString();
        dataList[2].text = maxData.assistCount.ToString();
        // Shares are the MVP's fraction of team totals, shown to one decimal: 3000 of 10000 damage
        // gives 30.0%, 2000 of 8000 gold gives 25.0%, and the last cell divides them, 0.30 / 0.25
        // giving 120.0%.
        dataList[3].text = ((maxData.heroDamage / sumDamage) * 100).ToString("#0.0") + "%";
        dataList[4].text = ((maxData.money / sumMoney) * 100).ToString("#0.0") + "%";
        dataList[5].text = (((maxData.heroDamage / sumDamage) / (maxData.money / sumMoney)) * 100).ToString("#0.0") + "%";

        teamLogo.initWithTeamId(0);
        // The hero is looked up on the blue side at the MVP's battle position.
        int heroId = clubController.matchInfo.getTeamUseHero(teamType.blue, attribute.battlePosId).heroId;
        heroImage.sprite = HeroInfo.getBigHeroHead(heroId);
        nicknameText.text = attribute.nickname;
        ResManage.setBattlePosImage(attribute.battlePosId, battlePosImage);
        levelText.text = CommonManage.getLevelString(attribute.level);
        talentLevelImage.sprite = ResManage.getLevelSprite(attribute.talentLevel);
        // Unity's bool conversion is false for a missing or destroyed settlement screen, which
        // leads to the branch that hides the popularity line.
        if (ui_MatchPlayerSettlement)
        {
            // Entry 4 of event 6's values, scaled by the bonus skills and rounded up: a
            // coefficient of 7 with skill values summing to 0.5 gives ceil(10.5) = 11 popularity.
            float fansCoefficient = ui_MatchPlayerSettlement.getMatchEventValue(6)[4];
            int mvpPopularity = Mathf.CeilToInt(fansCoefficient * (1 + SkillManage.getSkillValue(46) +
                                                                   SkillManage.getSkillValue(99, attribute)));
            attribute.addPopularity(mvpPopularity);
            popularText.text = "+" + mvpPopularity;
        }
        else
        {
            popularText.text = string.Empty;
            renqihuodeText.gameObject.SetActive(false);
        }

    }

    private void addMVPPopularity()
    {

    }

}
