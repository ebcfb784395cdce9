/*
 * Fills a team info panel with a name, a team score and one card per player, each cloned from
 * teamInfoPrefab. initWithData shows either the club's own lineup, taking the top scorer for each
 * of five positions, or an NPC team's current-season roster; when ClubController.testDebugOpen is
 * set it adds editable difficulty fields. initSimulationTeamInfo rebuilds the roster for a
 * simulation team and destroys the cards it created on the previous call.
 * updateConfigEnemyDifficulty writes the edited difficulties into
 * ClubController.enemyPlayerIdDifficulty and refreshes the scores; it relies on attributeList and
 * teamInfoGoList lining up by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_TeamInfo : UI_Base
{
    public Text teamNameText;
    public Text teamScoreText;
    public GameObject teamInfoPrefab;
    public Image teamLogoImage;
    public Button submitTeamButton;
    public Button submitBlueTeamButton;
    public Button submitRedTeamButton;

    /// <summary>
    /// Attributes shown on the current cards, in card order.
    /// </summary>
    List<RoleAttribute> attributeList = new List<RoleAttribute>();
    /// <summary>
    /// Cards created by initSimulationTeamInfo, destroyed on its next call.
    /// </summary>
    List<list_player> playerList = new List<list_player>();
    /// <summary>
    /// Debug cards created by initWithData, matched to attributeList by index.
    /// </summary>
    List<GameObject> teamInfoGoList = new List<GameObject>();
    private int teamId;

    public override void Start()
    {
        base.Start();
        showGrayFloor(0);
        // The prefab is only a template; each clone is activated on its own.
        teamInfoPrefab.SetActive(false);
    }

    /// <summary>
    /// 传入0查看玩家战队，传入其他Id查看敌方战队
    /// </summary>
    public void initWithData(int teamId)
    {
        this.teamId = teamId;
        if (teamId == 0)
        {
            teamNameText.text = clubController.teamName;
            teamScoreText.text = CommonManage.getLanguageByID("UI_words_74") + ":" + ScoreManage.getTeamScore().ToString();

            Dictionary<string, int> battlePosScore = new Dictionary<string, int>();
            Dictionary<string, RoleAttribute> battlePosAttribute = new Dictionary<string, RoleAttribute>();
            // Each of the five positions starts at score 0 with no player, and a battlePosId
            // outside these keys makes the lookup below throw.
            battlePosScore.Add("TOP", 0);
            battlePosScore.Add("JUN", 0);
            battlePosScore.Add("MID", 0);
            battlePosScore.Add("ADC", 0);
            battlePosScore.Add("SUP", 0);

            battlePosAttribute.Add("TOP", null);
            battlePosAttribute.Add("JUN", null);
            battlePosAttribute.Add("MID", null);
            battlePosAttribute.Add("ADC", null);
            battlePosAttribute.Add("SUP", null);

            foreach (var attribute in ClubController.singleton.playerList)
            {
                var score = ScoreManage.getPlayerScore(attribute);
                // Strictly greater, so a tie keeps the earlier player and a player scoring 0 or
                // less is never chosen; e.g. MID players scoring 80 then 90 leave the 90 one. A
                // position with nobody chosen stays null and is still added below.
                if (score > battlePosScore[attribute.battlePosId])
                {
                    battlePosScore[attribute.battlePosId] = score;
                    battlePosAttribute[attribute.battlePosId] = attribute;
                }
            }

            foreach (var attribute in battlePosAttribute.Values)
            {
                attributeList.Add(attribute);
            }
        }
        else
        {
            teamNameText.text = CompetitionManage.getTeamName(teamId);
            teamScoreText.text = CommonManage.getLanguageByID("UI_words_74") + ":" + RoleManage.getNpcTeamScore(teamId).ToString();

            // The NPC roster is every role that isCurrentSeasonEnemy accepts for teamId.
            foreach (var role in RoleManage.PlayerList.Values)
            {
                if (RoleManage.isCurrentSeasonEnemy(role, teamId))
                {
                    attributeList.Add(BaseRole.createPlayerAttribute(role));
                }
            }
        }

        int index = 0;
        foreach (var attribute in attributeList)
        {
            var go = Instantiate(teamInfoPrefab);
            go.SetActive(true);
            go.transform.SetParent(teamInfoPrefab.transform.parent, false);
            // Cards sit 163 units apart to the right of the template; e.g. the third card (index
            // 2) is 326 units over.
            go.transform.localPosition = teamInfoPrefab.transform.localPosition + new Vector3(163 * index, 0);
            go.GetComponent<list_player>().initWithRoleAttribte(attribute);
            go.GetComponent<list_player>().scoreText.text = CommonManage.getLanguageByID("UI_words_17") + ":" + go.GetComponent<list_player>().scoreText.text;
            index++;

            if (ClubController.testDebugOpen)
            {
                go.transform.Find("InputField").gameObject.SetActive(true);

                teamInfoGoList.Add(go);
                // Shows a positive override from enemyPlayerIdDifficulty if one exists, and
                // otherwise the configured difficulty string from RoleManage.PlayerList.
                if (ClubController.enemyPlayerIdDifficulty.ContainsKey(attribute.roleid) && (ClubController.enemyPlayerIdDifficulty[attribute.roleid] > 0))
                {
                    go.transform.Find("InputField").GetComponent<InputField>().text = ClubController.enemyPlayerIdDifficulty[attribute.roleid].ToString();
                }
                else
                {
                    go.transform.Find("InputField").GetComponent<InputField>().text = (string)RoleManage.PlayerList[attribute.roleid]["difficulty"];
                }
            }
        }
        if (ClubController.testDebugOpen)
        {
            transform.Find("ButtonUpdateDiffcult").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化其他队对队伍
    /// </summary>
    public void initSimulationTeamInfo(int teamId)
    {
        this.teamLogoImage.sprite = ResManage.getSimulationTeamLogoSprite(teamId);
        teamNameText.text = CompetitionManage.getTeamName(teamId);
        teamScoreText.text = CommonManage.getLanguageByID("UI_words_74") + ":" + RoleManage.getNpcTeamScore(teamId).ToString();
        // Cards from the previous call are destroyed before the new roster is built, so repeated
        // calls do not pile up.
        if (attributeList.Count > 0)
        {
            attributeList.Clear();
        }
        if (playerList.Count > 0)
        {
            foreach (var go in playerList)
            {
                Destroy(go.gameObject);
            }
            playerList.Clear();
        }
        foreach (var role in RoleManage.PlayerList.Values)
        {
            if (RoleManage.isCurrentSeasonEnemy(role, teamId))
            {
                attributeList.Add(BaseRole.createPlayerAttribute(role));
            }
        }

        int index = 0;
        foreach (var attribute in attributeList)
        {
            var go = Instantiate(teamInfoPrefab);
            go.SetActive(true);
            go.transform.SetParent(teamInfoPrefab.transform.parent, false);
            // Spacing here is 137 units per card.
            go.transform.localPosition = teamInfoPrefab.transform.localPosition + new Vector3(137 * index, 0);
            var list_player = go.GetComponent<list_player>();
            list_player.initWithRoleAttribte(attribute);
            playerList.Add(list_player);
            list_player.scoreText.text = CommonManage.getLanguageByID("UI_words_17") + ":" + list_player.scoreText.text;
            // Cards after the fifth (index 5 and up) get a different panel sprite and a black name
            // outline; with seven players, cards 6 and 7 change.
            if (index >= 5)
            {
                go.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/s8_panel13");
                list_player.nicknameText.GetComponent<CircleOutline>().effectColor = Color.black;
            }
            index++;
        }
    }

    /// <summary>
    /// 根据当前选手的难度修改对应的值
    /// </summary>
    public void updateConfigEnemyDifficulty()
    {
        int index = 0;
        // float.Parse throws on field text that is not a number; each role's override is updated
        // if present or added if not.
        foreach (var attribute in attributeList)
        {
            if (ClubController.enemyPlayerIdDifficulty.ContainsKey(attribute.roleid))
            {
                ClubController.enemyPlayerIdDifficulty[attribute.roleid] = float.Parse(teamInfoGoList[index].transform.Find("InputField").GetComponent<InputField>().text);
            }
            else
            {
                ClubController.enemyPlayerIdDifficulty.Add(attribute.roleid, float.Parse(teamInfoGoList[index].transform.Find("InputField").GetComponent<InputField>().text));
            }
            // The card's score is recomputed after the new difficulty is stored, and the team
            // total for teamId is refreshed after the loop.
            var go = teamInfoGoList[index];
            go.GetComponent<list_player>().scoreText.text = CommonManage.getLanguageByID("UI_words_17") + ":" + ScoreManage.getPlayerScore(attribute).ToString();
            index++;
        }

        teamScoreText.text = CommonManage.getLanguageByID("UI_words_74") + ":" + RoleManage.getNpcTeamScore(teamId).ToString();
    }
}
