/*
 * Runs a single-team simulation mode: it fills the four world-event groups and the eight-team
 * playoff seeding, signs the chosen team up for group, playoff or single matches, and moves the
 * calendar on day by day. Init must run first, because nearly every other method reads
 * s8GroupConfig or lplSpringPlayOffs2019. saveMatch is the daily step: for group-stage days it
 * settles the groups that lack the player's team before Day is incremented, then checks whether
 * the player has reached the cup stage. Match data is kept in strings, with "_" separating team
 * ids or results and "-" separating rounds.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public static class SimulationMatchManage
{

    /// <summary>
    /// Group number (1 to 4) mapped to that group's team ids, in the order written in Init's group
    /// strings.
    /// </summary>
    public static Dictionary<int, List<int>> s8GroupConfig = new Dictionary<int, List<int>>();

    /// <summary>
    /// Eight playoff team ids in seed order; getLPLMatchTeamList and setReadyLPLMatch read them by
    /// index 0 to 7.
    /// </summary>
    public static List<int> lplSpringPlayOffs2019 = new List<int>();

    /// <summary>
    /// 初始化模拟赛世界赛赛程表
    /// </summary>
    public static void Init(int worldSeason)
    {
        // Cleared before the four Adds below, because Dictionary.Add throws on a key that already
        // exists when Init runs again.
        s8GroupConfig.Clear();
        string group1Config = "1001_1008_1002_1003";
        string group2Config = "1005_1007_1006_1012";
        string group3Config = "1014_1013_1016_1015";
        string group4Config = "1004_1009_1011_1010";

        // Season 9 swaps in its own team ids and points the names of matches 1001 to 1005 at other
        // language keys; every other season uses the default set.
        if (worldSeason == 9) {
            group1Config = "1202_1204_1201_1203";
            group2Config = "1205_1208_1207_1206";
            group3Config = "1211_1210_1209_1212";
            group4Config = "1215_1214_1213_1216";

            CompetitionManage.matchConfig[1001]["L_match_name"] = "match_name_1007";
            CompetitionManage.matchConfig[1002]["L_match_name"] = "match_name_1008";
            CompetitionManage.matchConfig[1003]["L_match_name"] = "match_name_1009";
            CompetitionManage.matchConfig[1004]["L_match_name"] = "match_name_1010";
            CompetitionManage.matchConfig[1005]["L_match_name"] = "match_name_1011";
        }
        else {
            CompetitionManage.matchConfig[1001]["L_match_name"] = "match_name_1001";
            CompetitionManage.matchConfig[1002]["L_match_name"] = "match_name_1002";
            CompetitionManage.matchConfig[1003]["L_match_name"] = "match_name_1003";
            CompetitionManage.matchConfig[1004]["L_match_name"] = "match_name_1004";
            CompetitionManage.matchConfig[1005]["L_match_name"] = "match_name_1005";
        }

        List<int> group1 = CommonManage.splitStringToList(group1Config);
        s8GroupConfig.Add(1, group1);

        List<int> group2 = CommonManage.splitStringToList(group2Config);
        s8GroupConfig.Add(2, group2);

        List<int> group3 = CommonManage.splitStringToList(group3Config);
        s8GroupConfig.Add(3, group3);

        List<int> group4 = CommonManage.splitStringToList(group4Config);
        s8GroupConfig.Add(4, group4);

        // The same underscore strings become the team_list of group matches 1001 to 1004, so the
        // config and s8GroupConfig stay in step.
        CompetitionManage.getMatchConfig(1001)["team_list"] = group1Config;
        CompetitionManage.getMatchConfig(1002)["team_list"] = group2Config;
        CompetitionManage.getMatchConfig(1003)["team_list"] = group3Config;
        CompetitionManage.getMatchConfig(1004)["team_list"] = group4Config;

        // Cleared so a repeated Init still leaves exactly eight seeds.
        lplSpringPlayOffs2019.Clear();
        //LPL季后赛
        lplSpringPlayOffs2019.Add(1101);
        lplSpringPlayOffs2019.Add(1102);
        lplSpringPlayOffs2019.Add(1103);
        lplSpringPlayOffs2019.Add(1104);
        lplSpringPlayOffs2019.Add(1105);
        lplSpringPlayOffs2019.Add(1106);
        lplSpringPlayOffs2019.Add(1107);
        lplSpringPlayOffs2019.Add(1108);

    }




    /// <summary>
    /// Records the chosen team and season on the club, recruits that roster, and builds the
    /// season's hero list. It then clears isLock on every locked hero and stamps each one with the
    /// current heroVersion. The main club room is shown for the length of this setup and hidden
    /// again at the end.
    /// </summary>
    public static void initSimulationInfo(int teamId, int season_id)
    {
        ClubController.singleton.teamName = CompetitionManage.getTeamName(teamId);
        ClubController.singleton.teamSeason = season_id;
        ClubController.singleton.simulationTeamId = teamId;
        ClubController.mainClubRoom.gameObject.SetActive(true);
        initSimulationRoleList(teamId, season_id);
        ClubController.singleton.allHeroIdList = HeroManage.createLockHeroList(season_id);
        foreach (heroStatus hero in HeroManage.allHeroList) {
            if (hero.isLock) {
                hero.isLock = false;
                hero.unlockVersion = ClubController.singleton.heroVersion;
            }
        }
        ClubController.mainClubRoom.gameObject.SetActive(false);
    }

    /// <summary>
    /// Recruits every player whose team and season both match. Only the first player found for each
    /// battlePosId is flagged inMatch. For example, if two players share a position, the one met
    /// first in PlayerList starts and the other is recruited as a reserve.
    /// </summary>
    public static void initSimulationRoleList(int teamId, int season_id)
    {
        List<string> roleList = new List<string>();
        foreach (JSONNode aRole in RoleManage.PlayerList.Values) {
            if (aRole["player_team"].AsInt == teamId && aRole["season_id"].AsInt == season_id) {
                RoleAttribute playerInfo = BaseRole.createPlayerAttribute(aRole);
                if (!roleList.Contains(playerInfo.battlePosId)) {
                    roleList.Add(playerInfo.battlePosId);
                    playerInfo.inMatch = true;
                }
                BaseRole.recruitPlayer(playerInfo);
            }
        }
    }

    /// <summary>
    /// Signs the simulation team up for all four group matches, then leaves the calendar on day 2.
    /// </summary>
    public static void setReadyLeagueMatch()
    {
        CompetitionManage.signupLeagueMatch(1001, ClubController.singleton.simulationTeamId);
        CompetitionManage.signupLeagueMatch(1002, ClubController.singleton.simulationTeamId);
        CompetitionManage.signupLeagueMatch(1003, ClubController.singleton.simulationTeamId);
        CompetitionManage.signupLeagueMatch(1004, ClubController.singleton.simulationTeamId);


        ClubController.singleton.Day = 2;
    }

    //  设置某场比赛的敌方队伍id
    public static void setMatchEnemyTeamId(matchInformation match)
    {
        // Reads the pairings from the last "-" segment of match.result, two ids per pairing.
        // Example: with own id 1108, the segment "1105_1108_1106_1107" gives enemy 1105. If no
        // pairing contains the team, the enemy stays 0. If several do, the last one wins.
        int teamId = ClubController.singleton.simulationTeamId;
        int enemyId = 0;
        string[] resultSplit = match.result.Split('-');
        string enemyKey = resultSplit[resultSplit.Length - 1];
        List<int> scoreList = CommonManage.splitStringToList(enemyKey);
        // Integer division drops an unpaired trailing id.
        for (int i = 0; i < scoreList.Count / 2; i++)
        {
            int num = i * 2;
            if (scoreList[num] == teamId)
            {
                enemyId = scoreList[num + 1];
            }
            else if (scoreList[num + 1] == teamId)
            {
                enemyId = scoreList[num];
            }
        }
        match.teamId = enemyId;
    }

    /// <summary>
    /// 初始化配置季后赛
    /// </summary>
    public static void setReadyLPLMatch()
    {
        // Match 1006 is the playoff. Seeds 0 and 1 enter at turn 3, seeds 2 and 3 at turn 2, and
        // seeds 4 to 7 at turn 1. Rounds before the team's entry turn are settled between NPCs
        // here.
        int matchId = 1006;
        ClubController.singleton.Day = 1;
        int teamId = ClubController.singleton.simulationTeamId;
        string matchResult = string.Empty;
        int turn = 1;

        if (teamId == lplSpringPlayOffs2019[0] || teamId == lplSpringPlayOffs2019[1])
        {
            turn = 3;
            // Turn 1 pairs seed 4 with seed 7 and seed 5 with seed 6. Turn 2 then pairs seed 3
            // with the first winner and the second winner with seed 2.
            string turnOnelist = getLPLMatchTeamList(1);
            List<int> lplTeamList = CommonManage.splitStringToList(turnOnelist);
            int getwin1_2 = CompetitionManage.getNpcWinTeamId(lplTeamList[0], lplTeamList[1]);
            int getwin3_4 = CompetitionManage.getNpcWinTeamId(lplTeamList[2], lplTeamList[3]);

            string turntwoList = getLPLMatchTeamList(2, getwin1_2 + "_" + getwin3_4);
            lplTeamList = CommonManage.splitStringToList(turntwoList);
            getwin1_2 = CompetitionManage.getNpcWinTeamId(lplTeamList[0], lplTeamList[1]);
            getwin3_4 = CompetitionManage.getNpcWinTeamId(lplTeamList[2], lplTeamList[3]);

            // Result layout for a top seed: the turn-1 list, the turn-2 list and the two turn-2
            // winners, with the three parts joined by "-".
            matchResult = turnOnelist + "-" + turntwoList + "-" + getwin1_2 + "_" + getwin3_4;
        }
        else if (teamId == lplSpringPlayOffs2019[2] || teamId == lplSpringPlayOffs2019[3])
        {
            turn = 2;
            string turnOnelist = getLPLMatchTeamList(1);
            List<int> lplTeamList = CommonManage.splitStringToList(turnOnelist);
            int getwin1 = CompetitionManage.getNpcWinTeamId(lplTeamList[0], lplTeamList[1]);
            int getwin2 = CompetitionManage.getNpcWinTeamId(lplTeamList[2], lplTeamList[3]);
            matchResult = turnOnelist + "-" + getwin1 + "_" + getwin2;
        }
        else
        {
            turn = 1;
            matchResult = getLPLMatchTeamList(1);
        }

        // The config team_list is always the turn-1 list, whatever turn the team enters at.
        string enemyTeamList = getLPLMatchTeamList(1);

        CompetitionManage.getMatchConfig(matchId)["team_list"] = enemyTeamList;
        // Signup happens while Day is 1; the result and turn are then overwritten and the enemy is
        // worked out from that result.
        matchInformation match = CompetitionManage.signupCupMatch(matchId, ClubController.singleton.simulationTeamId);
        match.result = matchResult;
        match.turn = turn;
        setMatchEnemyTeamId(match);
        ClubController.singleton.Day = 2;

    }
    /// <summary>
    /// Sets up a one-off match 1005 against redTeamId alone and signs up selfTeamId, leaving Day at
    /// 2.
    /// </summary>
    public static void setReadyOneMatch(int blueTeamId, int redTeamId)
    {
        int matchId = 1005;
        ClubController.singleton.Day = 1;
        CompetitionManage.getMatchConfig(matchId)["team_list"] = redTeamId.ToString();
        CompetitionManage.signupCupMatch(matchId, CompetitionManage.selfTeamId);
        ClubController.singleton.Day = 2;

    }

    /// <summary>
    /// 设置下一天对局
    /// </summary>
    public static void saveMatch()
    {
        // Type 1 matches are settled for the other groups before Day is incremented, because the
        // settlement looks matches up by the current Day.
        if (ClubController.singleton.matchInfo.type == 1)
        {
            settlementOtherSimulationTeamResult();
        }
        ClubController.singleton.Day++;


        // Every player's spirit and vitality is reset to 75 before the archive is written.
        foreach (RoleAttribute aRole in ClubController.singleton.playerList)
        {
            aRole.spirit = 75;
            aRole.vitality = 75;
        }
        ArchiveController.saveArchive();
        
    }

    /// <summary>
    /// 完成AI队伍的赛程，模拟方案为提前完结
    /// </summary>
    public static void settlementOtherSimulationTeamResult()
    {
        // A selfTeamId of 0 means no team is chosen, so nothing is settled and the cup check is
        // skipped as well.
        int selfTeamId = CompetitionManage.selfTeamId;
        if (selfTeamId == 0)
        {
            return;
        }
        bool isPull = false;
        foreach (KeyValuePair<int, List<int>> kvGroup in s8GroupConfig)
        {
            int group = kvGroup.Key;
            List<int> teamIds = kvGroup.Value;
            // Only groups without the player's team are auto-resolved. One team's match for today
            // is enough, since it holds the whole group's pairings.
            if (!teamIds.Contains(selfTeamId))
            {
                int otherTeamId = teamIds[0];
                matchInformation match = CompetitionManage.getMatchInfoByDay(ClubController.singleton.Day, otherTeamId);

                // Example: the result "1005_1007_1006_1012" splits into two pairings. Their judged
                // outcomes are appended as "-r1_r2", and step is advanced by one.
                string[] splitResult = match.result.Split('_');
                int matchNum = splitResult.Length / 2;
                string tank = string.Empty;
                string resultString = string.Empty;
                for (int k = 0; k < matchNum; k++)
                {
                    int blueTeam = int.Parse(splitResult[k * 2]);
                    int redTeam = int.Parse(splitResult[k * 2 + 1]);
                    int result = CompetitionManage.judgeTwoTeamResult(blueTeam, redTeam, false);
                    resultString += tank + result;
                    tank = "_";

                }
                match.result = match.result + "-" + resultString;
                match.step++;

            }

        }
        // Runs after every group is settled, so the cup check sees final standings.
        checkIntoCupMatch();

    }

    public static void checkIntoCupMatch()
    {
        int selfTeamId = CompetitionManage.selfTeamId;
        matchInformation match = CompetitionManage.getMatchInfoByDay(ClubController.singleton.Day, selfTeamId);
        // The cup is prepared only once the player's own league has ended with a rank of 1 or 2.
        if (CompetitionManage.isLeagueMatchEnd(match))
        {
            leagueMatchResult selfLeagueMatchResult = CompetitionManage.getLeagueMatchResult(match.signupId, selfTeamId);
            if (selfLeagueMatchResult.rank <= 2)
            {
                setReadyCupMatch();
            }
        }
    }

    /// <summary>
    /// Returns the rank 1 and 2 results of the teams in one group whose league has ended, taken in
    /// the group's team order.
    /// </summary>
    private static List<leagueMatchResult> get12RankTeamList(int groupId)
    {
        List<leagueMatchResult> rankList = new List<leagueMatchResult>();
        foreach (int teamId in s8GroupConfig[groupId])
        {
            matchInformation match = CompetitionManage.getMatchInfoByDay(ClubController.singleton.Day, teamId);
            if (CompetitionManage.isLeagueMatchEnd(match))
            {
                leagueMatchResult result = CompetitionManage.getLeagueMatchResult(match.signupId, teamId);
                if (result.rank <= 2)
                {
                    rankList.Add(result);
                }
            }
        }
        return rankList;
    }

    /// <summary>
    /// Maps cup pairing 1 to 4 to two indexes into setReadyCupMatch's rankList, where each group
    /// adds two entries in turn. With groups 1 to 4 in order, pairing 1 is group 1's first entry
    /// against group 2's second, and pairing 3 does the same for groups 3 and 4. Any other num
    /// returns 0 and 0.
    /// </summary>
    private static List<int> getCupVSTeamConfig(int num)
    {
        int index1 = 0;
        int index2 = 0;
        switch (num)
        {
            case 1:
                index1 = 0;
                index2 = 3;
                break;
            case 2:
                index1 = 1;
                index2 = 2;
                break;
            case 3:
                index1 = 4;
                index2 = 7;
                break;
            case 4:
                index1 = 5;
                index2 = 6;
                break;
        }
        List<int> rankIndex = new List<int>();
        rankIndex.Add(index1);
        rankIndex.Add(index2);
        return rankIndex;
    }

    public static void setReadyCupMatch()
    {
        UnityEngine.Debug.Log("初始化杯赛数据");
        List<leagueMatchResult> rankList = new List<leagueMatchResult>();
        // Takes the first two entries of each group's full result list, in the dictionary's
        // enumeration order, so rankList is expected to hold eight entries.
        foreach (int group in s8GroupConfig.Keys)
        {
            matchInformation match1 = CompetitionManage.getMatchInfoByDay(ClubController.singleton.Day, s8GroupConfig[group][0]);
            List<leagueMatchResult> groupResultList = CompetitionManage.getAllLeagueMatchResult(match1.signupId);
            int rank = 1;
            foreach (leagueMatchResult result in groupResultList)
            {
                if (rank <= 2)
                {
                    rankList.Add(result);
                }
                rank++;
            }
        }
        int selfTeamId = CompetitionManage.selfTeamId;
        string match1VS = string.Empty;
        string cupMatchEnemyConfig = string.Empty;
        List<string> otherList = new List<string>();
        for (int i = 1; i <= 4; i++)
        {
            List<int> rankIndex = getCupVSTeamConfig(i);
            int index1 = rankIndex[0];
            int index2 = rankIndex[1];
            int team1 = rankList[index1].teamId;
            int team2 = rankList[index2].teamId;
            if (team1 == selfTeamId)
            {
                match1VS = team2.ToString();
            }
            else if (team2 == selfTeamId)
            {
                match1VS = team1.ToString();
            }
            else
            {
                otherList.Add(team1 + "_" + team2);
            }
        }
        // The player's opponent goes first and the other pairings follow as id pairs. Example:
        // "1003_1005_1012_1014_1013_1004_1010". If the player is in no pairing, the string starts
        // with "_".
        cupMatchEnemyConfig = match1VS + "_" + string.Join("_", otherList.ToArray());
        int matchId = 1005;
        CompetitionManage.getMatchConfig(matchId)["team_list"] = cupMatchEnemyConfig;
        // The cup reuses match id 1005, whose team_list is overwritten here.
        CompetitionManage.signupCupMatch(matchId, CompetitionManage.selfTeamId);
    }

    public static void printAllMatch()
    {
        foreach (matchInformation match in CompetitionManage.matchList)
        {
            UnityEngine.Debug.Log(match.id+" :"+match.signupId+":第" + match.day + "天" +match.result);
        }
    }

    /// <summary>
    /// Builds one playoff turn's id list from the seeds. Turns 2 and 3 wrap the two winners passed
    /// in lastMatchResult between a fixed pair of seeds. Any other turn gives an empty string.
    /// </summary>
    public static string getLPLMatchTeamList(int turn, string lastMatchResult = "")
    {
        if (turn == 1)
        {
            return lplSpringPlayOffs2019[4] + "_" + lplSpringPlayOffs2019[7] + "_" + lplSpringPlayOffs2019[5] + "_" + lplSpringPlayOffs2019[6];
        }
        else if (turn == 2)
        {
            return lplSpringPlayOffs2019[3] + "_" + lastMatchResult + "_" + lplSpringPlayOffs2019[2];
        }
        else if (turn == 3)
        {
            return lplSpringPlayOffs2019[0] + "_" + lastMatchResult + "_" + lplSpringPlayOffs2019[1];
        }
        return string.Empty;
    }

    /// <summary>
    /// Picks a language key for title types 1 to 4, with season 9 using its own set. An unknown
    /// type returns an empty string.
    /// </summary>
    public static string getSimulationMatchTitle(int worldSeaon, int type)
    {
        string worldTitle = string.Empty;
        if (worldSeaon == 9)
        {
            switch (type)
            {
                case 1:
                    worldTitle = CommonManage.getLanguageByID("UI_words_691");
                    break;
                case 2:
                    worldTitle = CommonManage.getLanguageByID("UI_words_690");
                    break;
                case 3:
                    worldTitle = CommonManage.getLanguageByID("UI_words_692");
                    break;
                case 4:
                    worldTitle = CommonManage.getLanguageByID("UI_words_693");
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case 1:
                    worldTitle = CommonManage.getLanguageByID("UI_words_527");
                    break;
                case 2:
                    worldTitle = CommonManage.getLanguageByID("UI_words_524");
                    break;
                case 3:
                    worldTitle = CommonManage.getLanguageByID("UI_words_528");
                    break;
                case 4:
                    worldTitle = CommonManage.getLanguageByID("UI_words_529");
                    break;
            }
        }
        return worldTitle;
    }
}
