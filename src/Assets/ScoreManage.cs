/*
 * Turns the config "score" rows into player, club and team scores. Each row gives a factor and
 * contributes floor(stat / s1) × score_up. A row with a percentage of 1 adds to a multiplier that
 * starts at 1, and any other row adds to a base sum. The result is floor(base × multiplier).
 * Player scores use rows whose match_score is nonzero, and club scores use rows whose match_score
 * is not 1.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ScoreManage
{
    /// <summary>
    /// Only factor 1, the sum of the real battle attributes, gives a value; other factors add 0.
    /// For example, attributes summing to 250 with s1 50 and score_up 3 give 15.
    /// </summary>
    public static int getPlayerScore(RoleAttribute attribute)
    {
        float addValue = 0;
        float baifenbi = 1;
        for (int i = 0; i < ConfigManage.Data["score"].Count; i++)
        {
            LitJson.JSONNode node = ConfigManage.Data["score"][i];
            int factor_id = node["factor_id"].AsInt;
            int m1 = node["s1"].AsInt;
            float m2 = node["score_up"].AsFloat;
            int m3 = node["percentage"].AsInt;
            int m4 = node["match_score"].AsInt;
            if (m4 != 0)
            {
                float value = 0;
                switch (factor_id)
                {
                    case 1:
                        List<float> allValueList = attribute.getRealBattleAttributeList();
                        float allValue = 0;
                        foreach (var item in allValueList)
                        {
                            allValue += item;
                        }
                        value = Mathf.FloorToInt(allValue / m1) * m2;
                        break;
                }
                if (m3 == 1)
                {
                    baifenbi += value;
                }
                else
                {
                    addValue += value;
                }
            }
            else
            {
                continue;
            }
        }
        addValue *= baifenbi;
        return Mathf.FloorToInt(addValue);
    }

    /// <summary>
    /// For integer stats the division already truncates, so 7 cup wins with s1 3 count as 2 steps.
    /// s1 must be nonzero for such factors, or the division throws. For example, a base of 200 with
    /// percentage rows adding 0.25 gives floor(200 × 1.25) = 250.
    /// </summary>
    public static int getClubScore()
    {
        float addValue = 0;
        float baifenbi = 1;
        for (int i = 0; i < ConfigManage.Data["score"].Count; i++)
        {
            LitJson.JSONNode node = ConfigManage.Data["score"][i];
            int factor_id = node["factor_id"].AsInt;
            int m1 = node["s1"].AsInt;
            float m2 = node["score_up"].AsFloat;
            int m3 = node["percentage"].AsInt;
            int m4 = node["match_score"].AsInt;
            if (m4 != 1)
            {
                float value = 0;
                switch (factor_id)
                {
                    case 9:
                        value = Mathf.FloorToInt(CompetitionManage.getLeagueMatchChampionCount() / m1) * m2;
                        break;
                    case 10:
                        value = Mathf.FloorToInt(CompetitionManage.getCupMatchChampionCount() / m1) * m2;
                        break;
                    case 11:
                        value = Mathf.FloorToInt(ClubController.singleton.Reputation / m1) * m2;
                        break;
                    case 12:
                        value = Mathf.FloorToInt(ClubController.singleton.Professional / m1) * m2;
                        break;
                    case 13:
                        value = Mathf.FloorToInt(ClubController.singleton.Fans / m1) * m2;
                        break;
                    case 14:
                        value = Mathf.FloorToInt(RoomManage.getAllRomeLevel() / m1) * m2;
                        break;
                    case 15:
                        value = Mathf.FloorToInt(RoleManage.getAllStaffQuality() / m1) * m2;
                        break;
                    case 16:
                        value = Mathf.FloorToInt(UnlockManage.getAllBusinessLevel() / m1) * m2;
                        break;
                    case 17:
                        value = Mathf.FloorToInt(SponsorManage.getSignSponsorCount() / m1) * m2;
                        break;
                    case 18:
                        value = Mathf.FloorToInt(TacticManage.getCompeleteTacticList().Count / m1) * m2;
                        break;
                    case 19:
                        value = Mathf.FloorToInt(NegotiateManage.getFullPercentageMarketPlayerList().Count / m1) * m2;
                        break;
                }
                if (m3 == 1)
                {
                    baifenbi += value;
                }
                else
                {
                    addValue += value;
                }
            }
            else
            {
                continue;
            }
        }
        addValue *= baifenbi;
        return Mathf.FloorToInt(addValue);
    }

    //战队： max（位置1，位置2.....）其中只有前五个有效，计算五个位置克队伍的总和
    public static int getTeamScore()
    {
        int allValue = 0; 
        Dictionary<string, int> teamPlayerList = new Dictionary<string, int>();
        teamPlayerList.Add("TOP", 0);
        teamPlayerList.Add("JUN", 0);
        teamPlayerList.Add("MID", 0);
        teamPlayerList.Add("ADC", 0);
        teamPlayerList.Add("SUP", 0);
        foreach (var item in ClubController.singleton.playerList)
        {
            int playerScore = ScoreManage.getPlayerScore(item);
            if (playerScore > teamPlayerList[item.battlePosId])
            {
                teamPlayerList[item.battlePosId] = playerScore;
            }
        }
        foreach (var item in teamPlayerList.Values)
        {
            allValue += item;
        }
        return allValue;
    }

    /// <summary>
    /// Adds the team and club scores, each already rounded down.
    /// </summary>
    public static int getCompositeScore()
    {
        return getTeamScore() + getClubScore();
    }

}
