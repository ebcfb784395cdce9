/*
 * Keeps the schedule of league and cup matches in one shared static list, and derives standings,
 * outcomes, unlock rewards and pre-match commentary from it. The static constructor indexes the
 * team, match, buff, audience-talk and two commentary tables from ConfigManage.Data before any
 * member runs. Signing up appends matchInformation records: a league becomes one record per
 * round-robin turn, and a cup starts as one record that continueCupMatch extends turn by turn. A
 * result string lists team ids joined by '_', with rounds joined by '-'; later segments hold the
 * winning teams, and most queries re-parse that string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Globalization;

public static class CompetitionManage
{
	/// <summary>
	/// Every schedule query reads this list. Records from all signups stay here together and are
	/// told apart by signupId, type and turn. setMatchList swaps the whole reference, while
	/// createMatchList() only clears it.
	/// </summary>
	public static List<matchInformation> matchList = new List<matchInformation>();
	/// <summary>
	/// Per-NPC-team state: extra fans from losses and growth days. An entry is created the first
	/// time enemyTeamLose sees a team.
	/// </summary>
	public static List<teamInformation> otherTeamList = new List<teamInformation>();
	/// <summary>
	/// Config rows keyed by their own id column, filled once by the static constructor.
	/// </summary>
	public static Dictionary<int, JSONNode> teamConfig = new Dictionary<int, JSONNode>();
	public static Dictionary<int, JSONNode> matchConfig = new Dictionary<int, JSONNode>();
	public static Dictionary<int, JSONNode> buffConfig = new Dictionary<int, JSONNode>();
	/// <summary>
	/// Audience-talk rows grouped by sentence_type. getMatchStartSentencesByType samples from these
	/// groups.
	/// </summary>
	public static Dictionary<int, List<JSONNode>> matchStartSentencesConfig = new Dictionary<int, List<JSONNode>>();
	/// <summary>
	/// Commentary rows with event_id 33 (before a match) and 55 (mid-match), grouped by
	/// event_order. getMatchStartCommentary reads each order as a fixed slot of the spoken
	/// sequence.
	/// </summary>
	public static Dictionary<int, List<JSONNode>> matchStartSentencesCommentaryConfig = new Dictionary<int, List<JSONNode>>();
	public static Dictionary<int, List<JSONNode>> matchMidSentencesCommentaryConfig = new Dictionary<int, List<JSONNode>>();
	/// <summary>
	/// Lineup effects keyed by player id, then by lineup_effcet_type, holding the summed effect
	/// value. updateHeroLineUpAddition rebuilds it from scratch.
	/// </summary>
	public static Dictionary<int, Dictionary<int, float>> lineUpResult = new Dictionary<int, Dictionary<int, float>>();

	/// <summary>
	/// Highest leagueMatchLevel at which triggerLeagueMatchChampion still grants title rewards.
	/// </summary>
	public static int maxLeagueLevel = 4;
	/// <summary>
	/// Match type codes as stored in the match_type config column and in matchInformation.type.
	/// createMatchList and getAllLeagueMatchResult use the literal 1 for a league, so these values
	/// must stay in step with it.
	/// </summary>
	public static int typeLeague = 1;
	public static int typeCup = 2;

	/// <summary>
	/// Own team score captured by setTmpMyTeamScore. checkNpcTeamGrowUp compares against it, so the
	/// capture must run first; otherwise the comparison uses 0 or a stale value.
	/// </summary>
	private static int tmpMyScore = 0;

	/// <summary>
	/// Runs once, before the first use of the class. Dictionary.Add throws on a repeated team_id,
	/// match_id or buff_id, and an exception here makes every later access to CompetitionManage
	/// fail. Those ids must therefore be unique in the config.
	/// </summary>
	static CompetitionManage()
	{
		for (int i = 0; i < ConfigManage.Data["team"].Count; i++) {
			JSONNode config = ConfigManage.Data["team"][i];
			teamConfig.Add(config["team_id"].AsInt, config);
		}

		for (int i = 0; i < ConfigManage.Data["match"].Count; i++) {
			JSONNode config = ConfigManage.Data["match"][i];
			matchConfig.Add(config["match_id"].AsInt, config);
		}

		for (int i = 0; i < ConfigManage.Data["buff"].Count; i++) {
			JSONNode config = ConfigManage.Data["buff"][i];
			buffConfig.Add(config["buff_id"].AsInt, config);
		}

		// Several rows may share a sentence_type, so each key holds a list that is created the
		// first time that type is seen.
		for(int i = 0;i < ConfigManage.Data["audience_talk"].Count;i++){
			JSONNode config = ConfigManage.Data["audience_talk"][i];
			int sentence_type = config["sentence_type"].AsInt;
			if(!matchStartSentencesConfig.ContainsKey(sentence_type)){
				matchStartSentencesConfig.Add(sentence_type,new List<JSONNode>());
			}
			matchStartSentencesConfig[sentence_type].Add(config);
		}


		// Only event ids 33 and 55 are cached here. The alternative commentator sets (56 to 59)
		// are scanned from the table on every request by the two helpers below.
		for(int i = 0;i < ConfigManage.Data["event"].Count;i++){
			JSONNode config = ConfigManage.Data["event"][i];
			int event_id = config["event_id"].AsInt;
			int event_order = config["event_order"].AsInt;
			if(event_id == 33){
				if(!matchStartSentencesCommentaryConfig.ContainsKey(event_order)){
					matchStartSentencesCommentaryConfig.Add(event_order,new List<JSONNode>());
				}
				matchStartSentencesCommentaryConfig[event_order].Add(config);
			}else if(event_id == 55){
				if(!matchMidSentencesCommentaryConfig.ContainsKey(event_order)){
					matchMidSentencesCommentaryConfig.Add(event_order,new List<JSONNode>());
				}
				matchMidSentencesCommentaryConfig[event_order].Add(config);
			}
		}


	}

	//准备比赛列表
	public static List<matchInformation> createMatchList()
	{
		// Empties and returns the same shared list instance rather than a new one. Callers holding
		// an earlier reference see it emptied.
		matchList.Clear();
		return matchList;
	}

	public static List<teamInformation> createOtherTeamList()
	{
		otherTeamList.Clear();
		return otherTeamList;
	}

	/// <summary>
	/// Picks one of the event ids 56, 57 and 58 at random and groups every row with that id by
	/// event_order, giving one whole commentary set per call. Random.Range with int bounds excludes
	/// the upper bound, so the index is 0, 1 or 2.
	/// </summary>
	private static Dictionary<int, List<JSONNode>> getRandomStartMatchCommentary()
	{
		Dictionary<int, List<JSONNode>> dict = new Dictionary<int, List<JSONNode>>();

		List<int> ids = new List<int>() { 56, 57, 58 };

		int id = ids[UnityEngine.Random.Range(0, ids.Count)];


		for (int i = 0; i < ConfigManage.Data["event"].Count; i++) {
			JSONNode config = ConfigManage.Data["event"][i];
			int event_id = config["event_id"].AsInt;
			int event_order = config["event_order"].AsInt;
			if (event_id == id) {
				if (!dict.ContainsKey(event_order)) {
					dict.Add(event_order, new List<JSONNode>());
				}
				dict[event_order].Add(config);
			}
		}

		return dict;
	}

	/// <summary>
	/// Groups rows the same way as the random start set, but is fixed to event id 59 for
	/// commentator 5 in mid-match commentary. The dictionary is empty if no row has that id.
	/// </summary>
	private static Dictionary<int, List<JSONNode>> getMatchMidSentencesCommentaryConfig_lxjd()
	{
		Dictionary<int, List<JSONNode>> dict = new Dictionary<int, List<JSONNode>>();
		int id = 59;
		for (int i = 0; i < ConfigManage.Data["event"].Count; i++) {
			JSONNode config = ConfigManage.Data["event"][i];
			int event_id = config["event_id"].AsInt;
			int event_order = config["event_order"].AsInt;
			if (event_id == id) {
				if (!dict.ContainsKey(event_order)) {
					dict.Add(event_order, new List<JSONNode>());
				}
				dict[event_order].Add(config);
			}
			
		}

		return dict;
	}

    /// <summary>
    /// Maps a commentary row's event_type to the npc who speaks it: "1-12" gives 6, "1-11" gives 5,
    /// and anything else gives 0.
    /// </summary>
    private static int getNpcIdByEventType(string eventType) {
        int result = 0;
        if (eventType == "1-12") {
            result = 6;
        }
        else if (eventType == "1-11") {
            result = 5;
        }
        return result;
    }

    /// <summary>
    /// Returns 0 when the ClubController singleton test fails. getTeamName treats that same id, 0,
    /// as the club's own team.
    /// </summary>
    public static int selfTeamId
    {
        get
        {
            if (ClubController.singleton)
            {
                return ClubController.singleton.simulationTeamId;
            }
            return 0;
        }
    }
		
	/// <summary>
	/// Expands a league into one record per turn and appends the records to matchList without
	/// clearing it. An odd team_list gets deputyTeamId put at the front so that every team has an
	/// opponent each turn. n teams then give n-1 turns, and turn t falls on Day +
	/// t*(match_interval_day+1). Example: 5 configured teams, Day 10 and interval 2 give six teams
	/// and five turns, on days 13, 16, 19, 22 and 25.
	/// </summary>
	public static List<matchInformation> createMatchList(int matchId, int deputyTeamId)
	{
		JSONNode configMatch = CompetitionManage.getMatchConfig(matchId);


		List<int> teamList = CommonManage.splitStringToList(configMatch["team_list"]);


		// After the insert, deputyTeamId holds index 0 of the pairing table, so it meets index 1
		// in turn 1, index 2 in turn 2, and so on.
		if (teamList.Count % 2 == 1) {
			teamList.Insert(0, deputyTeamId);
		}

		int days = getSignupCupMatchLeftDay(matchId);

		// All turns share one signup id. Standings and isLeagueMatchEnd use that id later to
		// collect the turns of this league.
		int signupId = ClubController.singleton.getMatchSigupId();//报名ID
		for (int i = 0; i < teamList.Count - 1; i++) {
			int day = ClubController.singleton.Day + (i + 1) * days;
			int teamId = teamList[i];
			matchInformation match = new matchInformation();
			match.signupId = signupId;
			match.season = 1;
			match.type = 1;
			match.id = matchId;
			match.deputyTeamId = deputyTeamId;
			match.turn = i+1;
			match.day = day;
			// The pairing table only covers 4, 6 or 8 teams. After padding, team_list must
			// therefore hold 3 to 8 teams; any other size makes getLeagueMatchTeamAgainst throw.
			match.result = CompetitionManage.getLeagueMatchTeamAgainst(teamList,match.turn);
			// Uses the '-' pair form of the same table to find the team deputyTeamId faces. The
			// value is 0 when deputyTeamId is not in this turn.
			match.teamId = getLeagueMatchEnemyId(deputyTeamId,teamList,match.turn);
			matchList.Add(match);
		}


		return matchList;
	}

	public static void setMatchList(List<matchInformation> list)
	{
		matchList = list;
	}

	public static void setOtherTeamList(List<teamInformation> list)
	{
		otherTeamList = list;
	}

	/// <summary>
	/// Returns null for an unknown id. Many callers below index the result directly, so they need a
	/// configured id.
	/// </summary>
	public static JSONNode getMatchConfig(int matchId)
	{
		if (matchConfig.ContainsKey(matchId))
		{
			return matchConfig[matchId];
		}
		return null;
	}

	/// <summary>
	/// Looks up the localized name through the L_match_name language key. Returns an empty string
	/// for an unknown id.
	/// </summary>
	public static string getMatchName(int matchId)
	{
		if (matchConfig.ContainsKey(matchId))
		{
			return CommonManage.getLanguageByID(matchConfig[matchId]["L_match_name"]);
		}
		return string.Empty;
	}

	/// <summary>
	/// Throws a NullReferenceException for an unknown id, because getMatchConfig returns null
	/// there.
	/// </summary>
	public static int getMatchType(int matchId)
	{
		JSONNode config = getMatchConfig(matchId);
		return config["match_type"].AsInt;
	}

	public static JSONNode getTeamConfig(int teamId)
	{
		if (teamConfig.ContainsKey(teamId))
		{
			return teamConfig[teamId];
		}
		return null;
	}

    /// <summary>
    /// Tests whether teamId appears anywhere in the result string, either in the pairing segment or
    /// in any later winner segment. Example: result "0_5_6_7-0_7" contains 0, 5, 6 and 7. Any piece
    /// that is not a plain integer makes int.Parse throw.
    /// </summary>
    private static bool isMatchHaveTeam(matchInformation match,int teamId){

        if (match.result.Contains("-")) {
            string[] turn_team_list = match.result.Split(new char[] { '-' } );
            foreach (string one_teamlist in turn_team_list) {
                string[] team_id_list = one_teamlist.Split(new char[] { '_' });
                foreach (string str_team_id in team_id_list) {
                    if (int.Parse(str_team_id) == teamId) {
                        return true;
                    }
                }
            }
        }
        else {
            string[] team_id_list = match.result.Split(new char[] { '_' });
            foreach (string str_team_id in team_id_list) {
                if (int.Parse(str_team_id) == teamId) {
                    return true;
                }
            }           
        }


        return false;
    }
		
	/// <summary>
	/// teamId 0 stands for selfTeamId. The loop keeps going after a hit, so when several records
	/// share the day, the last one in the list is returned. Returns null if none matches.
	/// </summary>
	public static matchInformation getMatchInfoByDay(int day,int teamId = 0)
	{
		if (teamId == 0) {
			teamId = selfTeamId;
		}

		matchInformation t = null;
		foreach (matchInformation match in matchList)
		{
			if (match.day == day && isMatchHaveTeam(match,teamId) )
			{
				t =  match;
			}
		}

		return t;
	}

	/// <summary>
	/// Returns the earliest-listed league record that includes teamId and is dated today or later.
	/// Unlike getMatchInfoByDay, teamId 0 is searched for as it is and is not replaced by
	/// selfTeamId.
	/// </summary>
	public static matchInformation getSignUpLeagueMatch(int teamId = 0)
	{
		for (int i = 0; i < matchList.Count; i++) {
			matchInformation match = matchList[i];
			if (match.type == typeLeague && isMatchHaveTeam(match,teamId) &&  match.day >= ClubController.singleton.Day) {
				return match;
			}
		}

		return null;
	}



	/// <summary>
	/// Scans from the end, so the most recently added cup record wins. A record qualifies if it
	/// belongs to a later season or is dated today or later.
	/// </summary>
	public static matchInformation getSignUpCupMatch(int teamId = 0)
	{
		for (int i = matchList.Count-1; i >=  0; i--) {
			matchInformation match = matchList[i];
			if (match.type == typeCup && isMatchHaveTeam(match,teamId) ) {
				if (match.season > ClubController.singleton.Season || match.day >= ClubController.singleton.Day) {
					return match;
				}
			}
		}

		return null;
	}



	/// <summary>
	/// Returns the most recently added league record that includes the team, whether played or not.
	/// Returns null if there is none.
	/// </summary>
	public static matchInformation getLatestLeagueMatchInfo(int teamId)
	{   
		for (int i = matchList.Count-1; i >=  0; i--) {
			matchInformation match = matchList[i];
			if (match.type == typeLeague && isMatchHaveTeam(match,teamId)) {
				return match;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the most recently added record whose step is 1 and that includes the team.
	/// </summary>
	public static matchInformation getLatestFinishedMatchInfo(int teamId)
	{   
		for (int i = matchList.Count-1; i >=  0; i--) {
			matchInformation match = matchList[i];
			if (match.step == 1 && isMatchHaveTeam(match,teamId)) {
				return match;
			}
		}
		return null;
	}

	/// <summary>
	/// Applies the same test as getLatestLeagueMatchInfo.
	/// </summary>
	public static matchInformation getLatestChampionLeagueMatchInfo(int teamId)
	{   
		for (int i = matchList.Count-1; i >=  0; i--) {
			matchInformation match = matchList[i];
			if (match.type == typeLeague && isMatchHaveTeam(match,teamId)) {
				return match;
			}
		}
		return null;
	}

	/// <summary>
	/// Collects, in config order, the config rows of cup matches that isCanSignUpMatch opens.
	/// </summary>
	public static List<JSONNode> getUnlockCupMatchList()
	{
		List<JSONNode> unlockIds = new List<JSONNode> ();

		for (int i = 0; i < ConfigManage.Data["match"].Count; i++) {
			JSONNode config = ConfigManage.Data["match"][i];
			if (config["match_type"].AsInt == typeCup && isCanSignUpMatch(config["match_id"].AsInt)) {
				unlockIds.Add(config);
			}
		}

		return unlockIds;
	}

	/// <summary>
	/// With the test flag set, every match is open. A cup needs its unlock letter to have been
	/// read. A league is open while its id is not above leagueMatchLevel, since league ids equal
	/// their level (see getLeagueMatchIdByLevel). Example: level 2 opens leagues 1 and 2.
	/// </summary>
	public static bool isCanSignUpMatch(int matchId)
	{

		if (ClubController.testAllCupMatchUnlock) {
			return true;
		}
		
		if (getMatchType(matchId) == typeCup) {
			return TipsManage.isReadLetter(unlockType.Match, matchId);
		}
		return ClubController.singleton.leagueMatchLevel >= matchId;
	}

	/// <summary>
	/// Entering league 1 with the club's own team (deputy 0) completes achievement 2 once.
	/// createMatchList then appends the schedule.
	/// </summary>
	public static void signupLeagueMatch(int matchId, int deputyTeamId = 0)
	{

        if (matchId == 1 && deputyTeamId == 0) {
            //首场联赛
            AchievementManage.finishAchievementOnce(2);
        }

        createMatchList(matchId,deputyTeamId);
	}

	/// <summary>
	/// Adds the first turn of a cup. The day is today plus match_interval_day + 1, and teamId is
	/// the first team of the configured team_list. The result starts as deputyTeamId followed by
	/// the participant string: deputy 0 and list "12_13_14" give "0_12_13_14". For promotion
	/// matches 39 to 42, the participant string comes from ClubController, where
	/// setLeagueMatchTeamListStrByTeamId wrote it earlier.
	/// </summary>
	public static matchInformation signupCupMatch(int matchId, int deputyTeamId = 0)
	{
		JSONNode configMatch = CompetitionManage.getMatchConfig(matchId);

		List<int> teamList = CommonManage.splitStringToList(configMatch["team_list"]);

        int teamId = teamList[0];
		int season = ClubController.singleton.Season;

		int day;
		day = ClubController.singleton.Day + getSignupCupMatchLeftDay(matchId);

		matchInformation match = new matchInformation();
        match.signupId = ClubController.singleton.getMatchSigupId();
		match.type = typeCup;
		match.id = matchId;
		match.teamId = teamId;
		match.deputyTeamId = deputyTeamId;
		match.season = season;
        match.day = day;
        match.turn = 1;
        match.teamList = CompetitionManage.getMatchTeamListStringById(matchId);
		match.result = deputyTeamId + "_" + match.teamList;

        matchList.Add(match);

        return match;
	}

	/// <summary>
	/// Creates the next turn record of a cup from the current one, copying signup id, season and
	/// the whole result. The opponent comes from the last result segment: if its first id is
	/// deputyTeamId, the second id is the opponent. Otherwise, or when the segment holds one team,
	/// teamId is 0. Example: "0_12_13_14-0_13" gives opponent 13 for deputy 0.
	/// </summary>
	public static matchInformation continueCupMatch(matchInformation match)
	{
		int teamId = 0;

        string[] turn_team_list = match.result.Split(new char[] {'-'});
        string last_turn_team_list = turn_team_list[turn_team_list.Length - 1];

        string[] teamlist = last_turn_team_list.Split(new char[] { '_' });

		if (teamlist.Length > 1) {
			if (int.Parse(teamlist[0]) == match.deputyTeamId) {//第一个主队
				teamId = int.Parse(teamlist[1]);//默认客队
			}
        }

		matchInformation newMatch = new matchInformation();
        newMatch.signupId = match.signupId;
		newMatch.type = typeCup;
		newMatch.id = match.id;
		newMatch.teamId = teamId;
		newMatch.deputyTeamId = match.deputyTeamId;
		newMatch.season = match.season;
        // The day is copied rather than advanced, so all turns of one cup share the same date.
        newMatch.day = match.day;
        newMatch.turn = match.turn+1;
		newMatch.result = match.result;

        matchList.Add(newMatch);

		return newMatch;
    }

    /// <summary>
    /// Returns the days from signup to the first match, which is match_interval_day plus one; an
    /// interval of 3 gives 4. An unknown matchId throws because the config is null.
    /// </summary>
    public static int getSignupCupMatchLeftDay(int matchId)
    {
        JSONNode configMatch = CompetitionManage.getMatchConfig(matchId);
        return configMatch["match_interval_day"].AsInt
           + 1;
    }

	/// <summary>
	/// Iterating backwards keeps RemoveAt from skipping the element that slides into the freed
	/// index. Only cup records in a later season or dated after today are removed; today's record
	/// and past ones stay as history.
	/// </summary>
	public static void giveUpCupMatch()
	{
		//放弃杯赛
		for (int i = matchList.Count-1; i >=  0; i--) {
			matchInformation match = matchList[i];
			if (match.type == typeCup) {
				if (match.season > ClubController.singleton.Season || match.day > ClubController.singleton.Day) {
					matchList.RemoveAt(i);
				}
			}


		}
	}

	/// <summary>
	/// Applies the same removal rule as giveUpCupMatch, to league records.
	/// </summary>
	public static void giveUpLeagueMatch()
	{
		//放弃联赛
		for (int i = matchList.Count-1; i >=  0; i--) {
			matchInformation match = matchList[i];
			if (match.type == typeLeague) {
				if (match.season > ClubController.singleton.Season || match.day > ClubController.singleton.Day) {
					matchList.RemoveAt(i);
				}
			}


		}
	}

	/// <summary>
	/// A null match counts as turn 0.
	/// </summary>
	public static int getMatchTurn(matchInformation match)
	{

		if(match != null){
			return match.turn;
		}
			
		return 0;
	}

    //取联赛赛程对家ID
    private static int getLeagueMatchEnemyId(int meTeamId, List<int> teamList,int turn) {
        // Asks for the turn's pairings with '-' inside a pair and '_' between pairs, for example
        // "10-12_11-13". It then returns the other side of the pair that holds meTeamId, or 0 when
        // that team plays no one this turn.
        string matchInfo = getLeagueMatchTeamAgainst(teamList,turn,"-");
        string[] matchInfo_all = matchInfo.Split(new char[] { '_' });
        foreach (string oneMatch in matchInfo_all) {
            string[] team_three = oneMatch.Split(new char[] { '-' });
            int team1 = int.Parse(team_three[0]);
            int team2 = int.Parse(team_three[1]);
            if (meTeamId == team1) {
                return team2;
            } else if (meTeamId == team2) {
                return team1;
            }
        }
        return 0;
    }

	/// <summary>
	/// Builds a round-robin schedule for 4, 6 or 8 teams. Each turn lists index pairs into
	/// teamList, and across its 3, 5 or 7 turns every pair of indices meets exactly once. The pairs
	/// are rewritten as team ids, joined inside a pair by team_vs_split_str and between pairs by
	/// '_'. Example: teamList [10,11,12,13] and turn 2 give pattern "0-2_1-3", which becomes
	/// "10_12_11_13". For any other size or turn the pattern stays empty, and int.Parse throws a
	/// FormatException.
	/// </summary>
	public static string getLeagueMatchTeamAgainst(List<int> teamList, int turn,string team_vs_split_str = "_")
	{
		//轮次几个队用多少轮
		string getLeagueMatchId = string.Empty;
        string matchTeams = string.Empty;

		if(teamList.Count==6){
			switch (turn) {
			case 1:
				getLeagueMatchId = "0-1_2-3_4-5";
				break;
			case 2:
				getLeagueMatchId = "0-2_1-4_3-5";
				break;
			case 3:
				getLeagueMatchId = "0-3_1-5_2-4";
				break;
			case 4:
				getLeagueMatchId = "0-4_1-3_2-5";
				break;
			case 5:
				getLeagueMatchId = "0-5_1-2_3-4";
				break;
			}
		}else if(teamList.Count==4){
			switch (turn) {
			case 1:
				getLeagueMatchId = "0-1_2-3";
				break;
			case 2:
				getLeagueMatchId = "0-2_1-3";
				break;
			case 3:
				getLeagueMatchId = "0-3_1-2";
				break;
			}
		}else if(teamList.Count==8){
			switch (turn) {
			case 1:
				getLeagueMatchId = "0-1_2-3_4-5_6-7";
				break;
			case 2:
				getLeagueMatchId = "0-2_1-3_4-6_5-7";
				break;
			case 3:
				getLeagueMatchId = "0-3_1-2_4-7_5-6";
				break;
			case 4:
				getLeagueMatchId = "0-4_1-5_2-6_3-7";
				break;
			case 5:
				getLeagueMatchId = "0-5_1-4_2-7_3-6";
				break;
			case 6:
				getLeagueMatchId = "0-6_1-7_2-4_3-5";
				break;
			case 7:
				getLeagueMatchId = "0-7_1-6_2-5_3-4";
				break;
			}
		}



		string[] team_list_id = getLeagueMatchId.Split(new char[] { '_' });

        string split_str = string.Empty;
		foreach(string id in team_list_id){
			string[] team_list_s = id.Split(new char[] { '-' });
			int team1 = int.Parse(team_list_s[0]);
			int team2 = int.Parse(team_list_s[1]);
			matchTeams = matchTeams + split_str + teamList[team1] + team_vs_split_str + teamList[team2];
            // The separator is empty before the first pair and '_' afterwards, so the string never
            // starts with a separator.
            split_str = "_";
		}
		return matchTeams;
	}

    /// <summary>
    /// Prefers the pending cup record and falls back to the next league record. Returns null when
    /// neither exists.
    /// </summary>
    public static matchInformation getNearestMatch(int teamId)
    {
		matchInformation match = getSignUpCupMatch(teamId);
        if (match == null)
        {
			match = getSignUpLeagueMatch (teamId);
        }

		return match;
    }

	/// <summary>
	/// Team id 0 is the club itself and takes the club's own name. Other ids use the abbreviation
	/// language key, or an empty string when the id is unknown.
	/// </summary>
	public static string getTeamName(int teamId)
	{
		if (teamId == 0) {
			return  ClubController.singleton.teamName;
		}
		string name = string.Empty;
		if (teamConfig.ContainsKey(teamId)) {
			name =CommonManage.getLanguageByID(teamConfig[teamId]["L_team_abbreviation"]);
		}
		return name;
	}
		
	/// <summary>
	/// Returns the standings row for team_id (0 for the club). If that team is not in the league,
	/// returns a new default leagueMatchResult.
	/// </summary>
	public static leagueMatchResult getLeagueMatchResult(int signup_id,int team_id = 0,string sortyType = "teamId")
	{
		leagueMatchResult meTeam = new leagueMatchResult();
        List<leagueMatchResult> list_team = getAllLeagueMatchResult(signup_id,sortyType);
        foreach (leagueMatchResult oneTeam in list_team) {
            if (oneTeam.teamId == team_id) {
                return oneTeam;
            }
        }
        return meTeam;
	}

	/// <summary>
	/// Rebuilds the table of one league signup from the records in matchList. The team set comes
	/// from the config of the first matching record, with selfTeamId put in front when the list is
	/// odd. Each record whose result has a second segment adds its outcomes: the first segment
	/// holds the pairs in order, and the second holds the winner of each pair. A win is worth 3
	/// points and a loss 0.
	/// </summary>
	public static List<leagueMatchResult> getAllLeagueMatchResult(int signup_id,string sortyType = "teamId")
	{
		List<leagueMatchResult> teamList = new List<leagueMatchResult>();
        Dictionary<int,leagueMatchResult> dict_all = new Dictionary<int, leagueMatchResult>(); 

		bool teamMake = false;
        bool isSet = false;
        foreach (matchInformation match in matchList) {
			// Only league records (type 1) of this signup contribute.
			if(match.signupId == signup_id && match.type == 1 ){


                //先构造联赛里所有比赛对手记录
				if(!teamMake){
					// The team rows are built once, from the first record found, since every turn
					// created for a signup carries the same match id.
					JSONNode configMatch = CompetitionManage.getMatchConfig(match.id);


					List<int> teamList_id = CommonManage.splitStringToList(configMatch["team_list"]);
					if (teamList_id.Count % 2 == 1) {
						teamList_id.Insert(0, CompetitionManage.selfTeamId);
					}

					foreach(int id in teamList_id){
						leagueMatchResult meTeam = new leagueMatchResult();
						meTeam.teamId = id;
						meTeam.teamName = getTeamName(id);
                        dict_all.Add(id, meTeam);
					}
					teamMake = true;

				}
					

                string[] turn_team_list = match.result.Split(new char[] { '-' });
                // "0_5_6_7-0_7" reads as pairs (0,5) and (6,7), won by 0 and 7. Teams 0 and 7 gain
                // 3 points and a win, 5 and 6 a loss, and all four a played match. A record
                // without '-' has not been played yet and is skipped.
                if (turn_team_list.Length > 1) { //比赛有结果了数据才有效
                    isSet = true;
                    string[] before_team = turn_team_list[0].Split(new char[] { '_' });
                    string[] one_team = turn_team_list[1].Split(new char[] { '_' });
                    // Pairs are stored as consecutive ids, so half the segment length is the
                    // number of games in the turn.
                    int loop_count = (before_team.Length / 2);
                    for (int i = 0; i < loop_count; i++) {
                        int team1 =  int.Parse(before_team[i * 2]);
                        int team2 = int.Parse(before_team[i * 2 + 1]);
                        int winTeamId = int.Parse(one_team[i]);
                        int team2_1 = 0;
                        if (winTeamId == team1) {
                            team2_1 = team2;
                        }
                        else if (winTeamId == team2) {
                            team2_1 = team1;
                        }

                        dict_all[winTeamId].score += 3;
                        dict_all[winTeamId].matchCount ++;
                        dict_all[team2_1].matchCount ++;
                        dict_all[winTeamId].winCount ++;
                        dict_all[team2_1].loseCount ++;

                    }
                }
			}
		}

        foreach (KeyValuePair<int,leagueMatchResult> one_item in dict_all) {
            teamList.Add(one_item.Value);
        }

        //正常排序
        teamList.Sort(delegate(leagueMatchResult t1, leagueMatchResult t2) {
            // Sorts by points, highest first. With "teamId", ties go to the lower team id. With
            // any other sortyType, selfTeamId goes first, then the NPC team with the higher
            // getNpcTeamScore.
            if (t1.score > t2.score) {
                return -1;
            } else if (t1.score < t2.score) {
                return 1;
            } else {                
                if (sortyType == "teamId") {
                    if (t1.teamId < t2.teamId) {
                        return -1;
                    } else if (t1.teamId > t2.teamId) {
                        return 1;
                    } else {
                        return 0;
                    }
                }
                else {
                    //选手排在前面
                    if (t1.teamId == CompetitionManage.selfTeamId && t1.teamId != t2.teamId) {
                        return -1;
                    } else if (t2.teamId == CompetitionManage.selfTeamId && t1.teamId != t2.teamId) {
                        return 1;
                    } else {
                        if (RoleManage.getNpcTeamScore(t1.teamId) < RoleManage.getNpcTeamScore(t2.teamId)) {
                            return 1;
                        } else if (RoleManage.getNpcTeamScore(t1.teamId) > RoleManage.getNpcTeamScore(t2.teamId)) {
                            return -1;
                        }
                        return 0;
                    }
                }
            }
        });

        // Ranks run 1..n in sorted order, and equal points never share a rank. Before any turn has
        // a result, every rank is 0.
        int rank = 1;
        foreach (leagueMatchResult match in teamList) {
            if (isSet) {
                match.rank = rank;
            } else {
                match.rank = 0;
            }
            rank++;
        }

        return teamList;
	}

    /// <summary>
    /// 获取比赛结果
    /// </summary>
    /// <returns>0:未结束,1:赢了,2:联赛成绩,n:杯赛名次</returns>
	public static int getMatchResult(matchInformation match,int teamId = 0)
	{
		// teamId 0 stands for selfTeamId.
		if (teamId == 0 ) {
			teamId = selfTeamId;
		}

        string[] one_turn_teamlist = match.result.Split(new char[] { '-' });

        // Step 0 means the match has not been played, so 0 is returned before the result string is
        // read.
        if (match.step == 0) {
            return 0;
        }
        // Only the last segment matters; if the team is in it, it won that round (1). Otherwise a
        // league gives 2, and a cup gives the segment size plus one as the placing. Example: a
        // last segment of two teams without this team gives 3.
        string winTeamList = one_turn_teamlist[one_turn_teamlist.Length - 1];


        //赢了
        string[] teamCrossList = winTeamList.Split(new char[] { '_' });
        foreach (string result in teamCrossList) {
			if (int.Parse(result) == teamId) {
				return 1;
			}           
        }

		if (match.type == typeLeague) {
			return 2;
        }
        else {
            return (teamCrossList.Length+1);
		}
	}

    /// <summary>
    /// A league counts as finished once every turn has been played. The size n of the configured
    /// team_list is compared with the played turns, plus 1 for an even list. An even list plays n-1
    /// turns, while an odd list was padded by createMatchList to n+1 teams and plays n turns.
    /// </summary>
    public static bool isLeagueMatchEnd(matchInformation one_match) {
        //判断联赛积分是否有效        
        JSONNode configMatch = CompetitionManage.getMatchConfig(one_match.id);
        string[] teamList = configMatch["team_list"].ToString().Split(new char[] { '_' });
        int count = 0;
        // Example: 4 configured teams start the count at 1 and reach 4 after three played turns. 5
        // teams start at 0 and reach 5 after five.
        if (teamList.Length % 2  == 0) {  
            count = 1;
        }
        foreach (matchInformation match in matchList) {
            if (match.signupId == one_match.signupId && match.type == typeLeague && match.step > 0) {
                count++;
            }
        }
        if (count == teamList.Length) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A cup is over when the last result segment holds a single team (the champion) or no longer
    /// holds deputyTeamId. Example: "0_12_13_14-0_13" still contains 0, so play goes on; a last
    /// segment of "12_13" ends it.
    /// </summary>
    public static bool isCupMatchEnd(matchInformation match) {
        //判断杯赛是否结束

        string winTeamList = match.result;
        string[] one_turn_teamlist = winTeamList.Split(new char[] { '-' });
        //取出最后一组
        string lastTurnTeamList = one_turn_teamlist[one_turn_teamlist.Length - 1];
        //最后一组是不是没有对手了
        string[] teamCrossList = lastTurnTeamList.Split(new char[] { '_' });
        if (teamCrossList.Length == 1) {  //只有一只队了，说明冠军了
            return true;
        }
        //进一步判断，终局胜负已分
        foreach (string oneTeamId in teamCrossList) {
            if (int.Parse(oneTeamId) == match.deputyTeamId) {
                return false;//我是赢了继续打
            }
        }
        return true;
    }

    /// <summary>
    /// Acts only when the league is finished and the club (team id 0) ranks first or second. The
    /// promotion match's participant list is then stored with the best-placed other team appended.
    /// An unlock letter and unlock value are recorded, the cup record is signed up, and one manager
    /// skill point is added. Returns true for any finish in the top two and false otherwise.
    /// </summary>
    public static bool checkLeagueFinalResult(matchInformation one_match) {
        Debug.Log("联赛是否结束：" + isLeagueMatchEnd(one_match));
        if (isLeagueMatchEnd(one_match)) {
            //判断是否打进部级队
            leagueMatchResult meResult = getLeagueMatchResult(one_match.signupId,0,"teamId");
            Debug.Log("联赛积分赛结束,排名：" + meResult.rank);
            if (meResult.rank == 1 || meResult.rank == 2) {
                //该杯赛的杯赛ID
                int secondLeagueMatchId = getLeagueSecondMatchId(one_match.id);

                //联赛部级比赛的默认队伍
                List<leagueMatchResult> list_all = getAllLeagueMatchResult(one_match.signupId,"teamId");                
                int otherTeamId = 0;
                // The list is sorted by points, so the first row whose id is not 0 is the
                // highest-placed opponent.
                foreach (leagueMatchResult one_info in list_all) {
                    if (one_info.teamId != 0) {
                        otherTeamId = one_info.teamId;
                        break;
                    }
                }

                //杯赛使用的队伍类型
                setLeagueMatchTeamListStrByTeamId(secondLeagueMatchId,otherTeamId);
                
                //决定晋级了，就创建晋级赛
                if (secondLeagueMatchId > 0) {
                    TipsManage.addUnlockLetter(unlockType.Match,secondLeagueMatchId,1);
                    UnlockManage.addUnlockValue((int)unlockType.Match_unlockMatchJJS,one_match.id);
                    signupCupMatch(secondLeagueMatchId,0);

					ManagerSkillManage.addManagerSkillPoint(1);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Rewards a league title, and does nothing once leagueMatchLevel is above maxLeagueLevel. The
    /// first-title check runs before addUnlockValue adds this win, so a league already in the win
    /// list earns no skill points. Winning the championship league with no championship day
    /// recorded calls winAllLeagueMatch. Leagues 1 to 4 each complete one achievement, 5 to 8.
    /// </summary>
    private static void triggerLeagueMatchChampion(int firstLeagueMatchId) {
        if (ClubController.singleton.leagueMatchLevel <= CompetitionManage.maxLeagueLevel) {
            if (firstLeagueMatchId == ClubController.championshipLeagueMatchId && ClubController.singleton.winChampionshipDay == 0) {
                winAllLeagueMatch();
            }

            if (!isChampionOfMatch(firstLeagueMatchId)) {
                ManagerSkillManage.addManagerSkillPoint(2);
            }

            UnlockManage.addUnlockValue((int)unlockType.Match_unlockMatchWin, firstLeagueMatchId);

            switch (firstLeagueMatchId) {
                case 1:
                    AchievementManage.finishAchievementOnce(5);
                    break;
                case 2:
                    AchievementManage.finishAchievementOnce(6);
                    break;
                case 3:
                    AchievementManage.finishAchievementOnce(7);
                    break;
                case 4:
                    AchievementManage.finishAchievementOnce(8);
                    break;
            }
        }
    }

    /// <summary>
    /// Stores today as the championship day, which getGameFinishRate turns into a rating. Rating 5
    /// completes achievement 28, and a leaderboard entry is added.
    /// </summary>
    private static void winAllLeagueMatch() {
        ClubController.singleton.winChampionshipDay = ClubController.singleton.Day;
        int rate = getGameFinishRate();
        TipsManage.checkUnlockTips((int)GameData.tipsCheckType.gameFinish_1, rate);
        LeaderBoardManage.addLeaderBoard();
        if (rate == 5) {
            AchievementManage.finishAchievementOnce(28);
        }
        AchievementManage.checkAchievement(21);
    }

    /// <summary>
    /// Runs the title rewards once a cup is over and the club is in its last result segment. A
    /// promotion match counts as a title of its base league. Any other cup grants a skill point
    /// unless it is already in the cup title list, checked before the title is recorded. It then
    /// records the title and refreshes the tips for title counts per cup level.
    /// </summary>
    public static void checkCupFinalResult(matchInformation one_match) {

        if (isCupMatchEnd(one_match) && getMatchResult(one_match) == 1) {

            //杯赛变联赛了
            if (isLeagueSecondMatch(one_match.id)) {
                triggerLeagueMatchChampion(getLeagueFirstMatchId(one_match.id));
            }
            else {
                if (!isChampionOfMatch(one_match.id)) {                    
                    ManagerSkillManage.addManagerSkillPoint(1);
                }

                UnlockManage.addUnlockValue((int)unlockType.Match_cup, one_match.id);
                TipsManage.checkUnlockTips((int)GameData.tipsCheckType.gameFinish_5, getCupChampionCountByLevel(2));
                TipsManage.checkUnlockTips((int)GameData.tipsCheckType.gameFinish_6, getCupChampionCountByLevel(3));
                TipsManage.checkUnlockTips((int)GameData.tipsCheckType.gameFinish_7, getCupChampionCountByLevel(4));
                TipsManage.checkUnlockTips((int)GameData.tipsCheckType.gameFinish_8, getCupChampionCountByLevel(1));
                AimsManage.tryDoneAims((int)GameData.AIMS_ID.ID_16,1);  
                AchievementManage.checkAchievement(18);
            }
        }
    }

    /// <summary>
    /// 获得某个级别的联赛的比赛ID
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
	public static int getLeagueMatchIdByLevel(int level)
	{
        // League match ids equal their level, so the mapping is the identity.
        return level;
	}
		
	/// <summary>
	/// Counts rounds won as the number of segments that hold the team, minus one for the first
	/// segment, which is the starting field. Example: "0_12_13_14-0_13-0" gives team 0 two wins. A
	/// single-segment result gives 0. A team absent from every segment of a longer result gives -1.
	/// </summary>
	public static int getMatchWinCount(matchInformation match,int teamId)
	{
		int winCount = 0;
        string[] one_turn_teamlist = match.result.Split(new char[] { '-' });
        if (one_turn_teamlist.Length  == 1) {//第一轮就结束
            winCount = 0;
        }
		else{		
		winCount = -1;//第一轮不算分
        foreach (string str in one_turn_teamlist) {
                string[] teamlist = str.Split(new char[] { '_' });
                foreach (string str_team_id in teamlist) {
                    int team_id = int.Parse(str_team_id);
					if (team_id == teamId) {
						winCount++;
					}            
				}
            }
		}

		return winCount;
	}

	/// <summary>
	/// Averages calculateKDA over every kdaList0 entry for roleid across all records. battleTimes
	/// is the number of such entries, and averageKDA keeps its default when there are none.
	/// </summary>
	public static playerBattleResult getPlayerBattleResult(int roleid)
	{
		playerBattleResult playerResult = new playerBattleResult ();

		float averangKDATotal = 0f;
		int matchCount = 0;
        foreach (matchInformation match in matchList) {
            foreach (KDAData oneData in match.kdaList0) {
                if (roleid == oneData.roleid) {
                    float kda = calculateKDA(oneData.killCount, oneData.dieCount, oneData.assistCount);
                    
                    matchCount++;
                    averangKDATotal += kda;
                }
            }
		}
	
		 
        if (matchCount > 0) {
            playerResult.averageKDA = averangKDATotal / matchCount;
        }
        playerResult.battleTimes = matchCount;
		return playerResult;
	}

	/// <summary>
	/// Adds the team's configured lose_fans_increase to its extraFans, creating the otherTeamList
	/// entry at 0 first if needed. The loss is then recorded as an unlock value. An id missing from
	/// teamConfig throws KeyNotFoundException.
	/// </summary>
	public static void enemyTeamLose(int teamId)
	{
		int loseFansIncrease = teamConfig[teamId]["lose_fans_increase"].AsInt;
		teamInformation teamInfo = null;
		foreach (teamInformation team in otherTeamList) {
			if (team.id == teamId) {
				teamInfo = team;
				break;				
			}
		}

		if (teamInfo == null) {
			teamInfo = new teamInformation ();
			teamInfo.id = teamId;
			teamInfo.extraFans = 0;
			otherTeamList.Add (teamInfo);
		}
		teamInfo.extraFans += loseFansIncrease;

		UnlockManage.addUnlockValue ((int)unlockType.Match_unlockTeamLose, teamId);
	}

	/// <summary>
	/// Returns 0 for teams not in otherTeamList.
	/// </summary>
	public static int getTeamLoseFans(int teamId)
	{
		int loseFans = 0;
		teamInformation teamInfo = null;
		foreach (teamInformation team in otherTeamList) {
			if (team.id == teamId) {
				teamInfo = team;
				break;				
			}
		}

		if (teamInfo != null) {
			return teamInfo.extraFans;
		}


		return loseFans;
	}

	/// <summary>
	/// KDA is (kills + 0.7 × assists) / max(1, deaths), with a floor of 1. Example: 3 kills, 0
	/// deaths and 4 assists give 5.8. 1 kill, 4 deaths and 0 assists give 0.25, which is raised to
	/// 1.
	/// </summary>
	public static float calculateKDA(int k, int d, int a)
	{
		
		float dLegal = Mathf.Max(1, d);
		float kda = (k + 0.7f * a) / dLegal;

		if (kda < 1) {
			kda =1f;
		}
		return kda;
		
	}

	//获得当前联赛冠军次数
	public static int getLeagueMatchChampionCount(){

		unlockConfig config = UnlockManage.getUnlock((int)unlockType.Match_unlockMatchWin);

		return config.unLockList.Count;
	}

	//获得当前杯赛冠军次数
	public static int getCupMatchChampionCount(){
		
			unlockConfig config = UnlockManage.getUnlock((int)unlockType.Match_cup);

		return config.unLockList.Count;
	}

	//获得联赛报名CD时间
	public static int getLeagueMatchSignUpCD(){
		return 0;
	}

	/// <summary>
	/// Decides an NPC match. Three pairs among teams 3, 4 and 5 have a fixed winner. Otherwise the
	/// team with the higher getNpcTeamScore is the favourite, and the relative gap |s1-s2|/(s1+s2)
	/// selects an NPC_team_match row whose "bottom-top" range holds it. That row's
	/// stronger_team_win is the favourite's chance to win. Example: scores 60 and 40 give a gap of
	/// 0.2. Returns 0 when no row matches, including when both scores are 0 and the gap is NaN.
	/// </summary>
	public static int getNpcWinTeamId(int team1Id,int team2Id)
	{
		//设定必胜队伍
		{
			if((team1Id == 3 && team2Id == 5) || (team1Id == 5 && team2Id == 3))
			{
				return 5;
			}
			else if((team1Id == 4 && team2Id == 3) || (team1Id == 3 && team2Id == 4))
			{
				return 3;
			}
			else if((team1Id == 5 && team2Id == 4) || (team1Id == 4 && team2Id == 5))
			{
				return 4;
			}
		}

		int team1Score = RoleManage.getNpcTeamScore(team1Id) ;
		int team2Score = RoleManage.getNpcTeamScore(team2Id);

		int highteam1 = team1Score;
		int lowteam2 = team2Score;

		int win = team1Id;
		int loss = team2Id;

		// On equal scores, team1 stays the favourite.
		if (team2Score > team1Score)
        {
			win = team2Id;
			loss = team1Id;
			highteam1 = team2Score;
			lowteam2 = team1Score;
        }

		// In simulation mode, a score gap of 50 or more skips the table, and the favourite wins
		// with chance 0.9.
		if(ConfigManage.isSimulationMatch){
			if(highteam1 - lowteam2 >= 50)
			{
				
				float huaTimes = 0.9f;
				if (CommonManage.isRandomHit(huaTimes))
				{
					Debug.Log("Win:" + win);
					Debug.Log("模拟器 强队:" + win + " vs 弱队:" + loss + " 90% 胜利！");
					return win;
				}
				else
				{

					Debug.Log("Win:" + loss);
					Debug.Log("模拟器 强队:" + win + " vs 弱队:" + loss + " 90% 失败！" );
					return loss;
				}
			}
		}


  
        float scoreP = Mathf.Abs(1f*(team1Score-team2Score)/(team1Score+team2Score));
		for (int i =0;i< ConfigManage.Data["NPC_team_match"].Count;i++)
		{
			JSONNode config = ConfigManage.Data["NPC_team_match"][i];
			string[] ps = config["match_score"].ToString().Split(new char[] { '-' } );
			float bottom = float.Parse(ps[0], CultureInfo.InvariantCulture);
			float top = float.Parse(ps[1], CultureInfo.InvariantCulture);
            float winP = 0.5f;
				// Rows are tried in config order, and the first range holding scoreP decides. Both
				// bounds are inclusive, so a value on a shared boundary goes to the earlier row.
				if (scoreP >= bottom && scoreP <= top) {
					winP = config["stronger_team_win"].AsFloat;
                    Debug.Log("Team:" + win + " vs  Team:" + loss + " : p:" + scoreP + " winP:" + winP);
                    // When the club (id 0) is the favourite and its chance is at least 0.7, it
                    // wins without a roll.
                    if (win == 0 && winP >= 0.7f) {
						return win;
					}

				if (CommonManage.isRandomHit(winP))
				{
                    Debug.Log("Win:" + win);
                    return win;
				}
				else
				{
					Debug.Log("Win:" + loss);
                    return loss;
				}
			}

		}
		Debug.Log("getNpcWinTeamId Error Not Find Win Percent");
		return 0;
	}

	//获得以参加比赛的次数

	public static int getMatchTimes()
	{
		// Every played record counts, whether league turn or cup turn, from every signup.
		int times = 0;
		foreach (matchInformation match in matchList)
		{
			if(match.step > 0)
			{
				times++;
			}
		}
		return times;
	}

	//获得本队赢得比赛的次数

	public static int getMatchWinTimes(int teamId )
	{
		// getMatchResult returns 1 only when the team is in the last result segment of that
		// record.
		int times = 0;


		foreach (matchInformation match in matchList)
		{
			if (match.step > 0 && getMatchResult(match,teamId) == 1)
			{
				times++;
			}
		}

		return times;

	}

    /// <summary>
    /// Counts played league turns of league id leagueLevel entered with deputy team teamId. League
    /// ids equal their levels.
    /// </summary>
    public static int getLeagueMatchTimes(int leagueLevel,int teamId) {
        int leagueTimes = 0;


        foreach (matchInformation match in matchList) {
            if (match.id == leagueLevel && match.deputyTeamId == teamId && match.type == typeLeague && match.step > 0) {
                leagueTimes++;
            }
        }

        return leagueTimes;
    }


	//解说开场白，赛前，赛后
	public static List<string> getMatchStartSentences(string strongTeam, string weakTeam)
	{
		//开场白
		List<string> mList = new List<string> ();
		// Takes one type-1 line, then one or two lines each of types 2 and 3. Random.Range(1,3)
		// yields 1 or 2 because the int upper bound is exclusive.
		mList.AddRange(getMatchStartSentencesByType(1,1));
		mList.AddRange(getMatchStartSentencesByType(2,UnityEngine.Random.Range(1,3)));
		mList.AddRange(getMatchStartSentencesByType(3,UnityEngine.Random.Range(1,3)));

		// Draws two different players from the club list by removing the first pick's index before
		// the second draw. The club needs at least two players, or the second index lookup throws.
		List<int> randomPlayList = new List<int>();

		for (int i = 0; i < ClubController.singleton.playerList.Count ; i++  ) {
			randomPlayList.Add (i);
		}


		int randomListId = UnityEngine.Random.Range(0, randomPlayList.Count);
		int playerId = randomPlayList [randomListId];
        string strongPlayer = ClubController.singleton.playerList [playerId].nickname;

        randomPlayList.RemoveAt(randomListId);

        randomListId = UnityEngine.Random.Range(0, randomPlayList.Count);
        playerId = randomPlayList [randomListId];
        string weakPlayer = ClubController.singleton.playerList [playerId].nickname;


		for (int i =0;i < mList.Count;i++)
		{

			string replaceTeam = string.Empty;
			// %s1 gets either team name by a fresh coin flip for each sentence. %s2 and %s3 are
			// always the strong and the weak team, and %p1 and %p2 the two drawn players.
			if (CommonManage.isRandomHit (0.5f)) {
				replaceTeam = strongTeam;
			} else {				
				replaceTeam = weakTeam;
			}

            mList[i] = mList[i].Replace("%s1", replaceTeam);
            mList[i] = mList[i].Replace("%s2", strongTeam);
            mList[i] = mList[i].Replace("%s3", weakTeam);
            mList[i] = mList[i].Replace("%p1", strongPlayer);
            mList[i] = mList[i].Replace("%p2", weakPlayer);
        }


		return mList;

	}

	/// <summary>
	/// Returns count distinct localized lines of one sentence_type, drawn without repetition. The
	/// type must exist, and count must not exceed its rows; otherwise an indexing exception
	/// follows.
	/// </summary>
	public static List<string> getMatchStartSentencesByType(int type,int count)
	{
		List<string> mList = new List<string>();

        List<int> idList = new List<int>();
        for (int i = 0; i < matchStartSentencesConfig[type].Count; i++) {
            idList.Add(i);
        }


        for (int i = 0; i < count; i++) {
            int randomListId = UnityEngine.Random.Range(0, idList.Count);
            int id = idList[randomListId];
            mList.Add(CommonManage.getLanguageByID(matchStartSentencesConfig[type][id]["L_audience_talk"]));
            idList.RemoveAt(randomListId);
        }

		return mList;
	}
		

	//赛前解说
	public static List<matchStartCommentary> getMatchStartCommentary(string strongTeam, string weakTeam,float scoreDifference,int commentator_id,bool isMidMatch)
	{
		List<matchStartCommentary> mList = new List<matchStartCommentary>();

		// Chooses the commentary set: event 33 before a match and 55 mid-match. Commentator 5
		// instead gets one of sets 56 to 58 at random before a match, or set 59 mid-match. Keys
		// are event_order slots, read below as fixed positions.
		Dictionary<int, List<JSONNode>> selectList = matchStartSentencesCommentaryConfig;
		if(isMidMatch ){
			selectList = matchMidSentencesCommentaryConfig;
		}

        if (commentator_id == 5) {
			selectList = getRandomStartMatchCommentary();
			if(isMidMatch){
				selectList = getMatchMidSentencesCommentaryConfig_lxjd();
			}
        }

        // In commentator 5 sequences, each line's speaker comes from the row's event_type. Other
        // commentators speak every line themselves.
        if (commentator_id == 5) {
            if (isMidMatch) {
                // Mid-match, commentator 5 gives four lines: slots 1 and 2 random, slot 3 chosen
                // by gap band with both team names, and slot 4 random.
                matchStartCommentary one1 = new matchStartCommentary();
                int randomId1 = UnityEngine.Random.Range(0, selectList[1].Count);
                string content1 = CommonManage.getLanguageByID(selectList[1][randomId1]["L_event_des"]);
                one1.npcId = getNpcIdByEventType(selectList[1][randomId1]["event_type"]);
                one1.content = content1.Replace("%s1", RoleManage.getNpc2Name(one1.npcId));
                mList.Add(one1);


                matchStartCommentary one2 = new matchStartCommentary();
                randomId1 = UnityEngine.Random.Range(0, selectList[2].Count);
                content1 = CommonManage.getLanguageByID(selectList[2][randomId1]["L_event_des"]);
                one2.npcId = getNpcIdByEventType(selectList[2][randomId1]["event_type"]);
                one2.content = content1.Replace("%s1", RoleManage.getNpc2Name(one2.npcId));
                mList.Add(one2);


                matchStartCommentary one3 = new matchStartCommentary();
                // The gap line picks its row by band: up to 0.1 gives row 0, up to 0.2 gives row
                // 1, and above that row 2. A gap of 0.15 selects row 1. That slot needs at least
                // three rows.
                int typeId = 0;
                if (scoreDifference <= 0.1f) {
                    typeId = 0;
                }
                else if (scoreDifference <= 0.2f) {
                    typeId = 1;
                }
                else
                {
                    typeId = 2;
                }
                string content2 = CommonManage.getLanguageByID(selectList[3][typeId]["L_event_des"]);
                content2 = content2.Replace("%s1", strongTeam);
                content2 = content2.Replace("%s2", weakTeam);

                one3.content = content2;
                one3.npcId = getNpcIdByEventType(selectList[3][typeId]["event_type"]);              
                mList.Add(one3);

                matchStartCommentary one4 = new matchStartCommentary();
                randomId1 = UnityEngine.Random.Range(0, selectList[4].Count);
                content1 = CommonManage.getLanguageByID(selectList[4][randomId1]["L_event_des"]);
                one4.npcId = getNpcIdByEventType(selectList[4][randomId1]["event_type"]);
                one4.content = content1.Replace("%s1", RoleManage.getNpc2Name(one4.npcId));
                mList.Add(one4);
            }
            else {
                // Before a match, commentator 5 gives five lines: slots 1 to 3 random, slot 4 by
                // gap band, and slot 5 random.
                matchStartCommentary one1 = new matchStartCommentary();
                int randomId1 = UnityEngine.Random.Range(0, selectList[1].Count);
                string content1 = CommonManage.getLanguageByID(selectList[1][randomId1]["L_event_des"]);
                one1.npcId = getNpcIdByEventType(selectList[1][randomId1]["event_type"]);
                one1.content = content1.Replace("%s1", RoleManage.getNpc2Name(one1.npcId));
                mList.Add(one1);


                matchStartCommentary one2 = new matchStartCommentary();
                randomId1 = UnityEngine.Random.Range(0, selectList[2].Count);
                content1 = CommonManage.getLanguageByID(selectList[2][randomId1]["L_event_des"]);
                one2.npcId = getNpcIdByEventType(selectList[2][randomId1]["event_type"]);
                one2.content = content1.Replace("%s1", RoleManage.getNpc2Name(one2.npcId));
                mList.Add(one2);



                matchStartCommentary one3 = new matchStartCommentary();

                randomId1 = UnityEngine.Random.Range(0, selectList[3].Count);
                content1 = CommonManage.getLanguageByID(selectList[3][randomId1]["L_event_des"]);
                one3.npcId = getNpcIdByEventType(selectList[3][randomId1]["event_type"]);
                one3.content = content1.Replace("%s1", RoleManage.getNpc2Name(one3.npcId));              
                mList.Add(one3);


                matchStartCommentary one4 = new matchStartCommentary();
                int typeId = 0;
                if (scoreDifference <= 0.1f) {
                    typeId = 0;
                }
                else if (scoreDifference <= 0.2f) {
                    typeId = 1;
                }
                else {
                    typeId = 2;
                }

                string content2 = CommonManage.getLanguageByID(selectList[4][typeId]["L_event_des"]);
                content2 = content2.Replace("%s1", strongTeam);
                content2 = content2.Replace("%s2", weakTeam);
                one4.content = content2;
                one4.npcId = getNpcIdByEventType(selectList[4][typeId]["event_type"]);
                mList.Add(one4);

                matchStartCommentary one5 = new matchStartCommentary();
                randomId1 = UnityEngine.Random.Range(0, selectList[5].Count);
                content1 = CommonManage.getLanguageByID(selectList[5][randomId1]["L_event_des"]);
                one5.npcId = getNpcIdByEventType(selectList[5][randomId1]["event_type"]);
                one5.content = content1.Replace("%s1", RoleManage.getNpc2Name(one5.npcId));

                mList.Add(one5);
            }
        }
        else {
			// Other commentators give three lines: a random slot-1 line naming the commentator,
			// the gap-band line from slot 2, and always the first row of slot 3.
			matchStartCommentary one1 = new matchStartCommentary();
			int randomId1 = UnityEngine.Random.Range(0, selectList[1].Count);
			string content1 = CommonManage.getLanguageByID(selectList[1][randomId1]["L_event_des"]);
			one1.npcId = commentator_id;
			one1.content = content1.Replace("%s1",RoleManage.getNpc2Name(commentator_id));
			mList.Add(one1);
			
			
	

			matchStartCommentary one3 = new matchStartCommentary();
			int typeId = 0;
			if (scoreDifference <= 0.1f) {
				typeId = 0;
			}
			else if (scoreDifference <= 0.2f) {
				typeId = 1;
			}
			else
			{
				typeId = 2;
			}
			string content2 = CommonManage.getLanguageByID(selectList[2][typeId]["L_event_des"]);
			content2 = content2.Replace("%s1", strongTeam);
			content2 = content2.Replace("%s2", weakTeam);
			one3.content = content2;
			one3.npcId = commentator_id;
			mList.Add(one3);


			matchStartCommentary one5 = new matchStartCommentary();
			one5.npcId = commentator_id;
			one5.content = CommonManage.getLanguageByID(selectList[3][0]["L_event_des"]);
			mList.Add(one5);
		}

	

		return mList;
	}

	//获得某比赛报名时间
	public static int getMatchSignUpDay(int matchId)
	{
		// Uses the first record with this match id and undoes the offset added at signup, giving
		// day - match_interval_day - 1. Example: a first turn on day 25 with interval 4 gives
		// signup day 20. Returns 0 when no record exists.
		foreach (matchInformation match in matchList)
		{
			if (match.id == matchId)
			{
				return match.day - CompetitionManage.getMatchConfig(matchId)["match_interval_day"].AsInt - 1 ;
			}
		}

		return 0;
	}

	/// <summary>
	/// Returns the highest league id announced by an unlock letter that is above the current
	/// leagueMatchLevel, or 0 when there is none.
	/// </summary>
	public static int isHaveNewLeagueMatch()
	{
		int maxId = 0;
		List<unlockLetter> unlockIds = TipsManage.getUnlockLetterList(unlockType.Match);

		foreach (unlockLetter letter in unlockIds) {
			if (CompetitionManage.getMatchType (letter.unlock_value) == CompetitionManage.typeLeague
				&& letter.unlock_value > ClubController.singleton.leagueMatchLevel && letter.unlock_value > maxId
			) {
				maxId = letter.unlock_value;

			}
		}


		return maxId;
    }


	/// <summary>
	/// League titles live in the Match_unlockMatchWin list. A promotion match (39 to 42) is checked
	/// there under its base league id, and other cups use the Match_cup list. An unknown id throws
	/// through getMatchType.
	/// </summary>
	public static bool isChampionOfMatch(int matchId)
	{
		if (CompetitionManage.getMatchType (matchId) == CompetitionManage.typeLeague) {
			return UnlockManage.getUnlock ((int)unlockType.Match_unlockMatchWin).unLockList.Contains (matchId);
		}
        else if (CompetitionManage.getMatchType (matchId) == CompetitionManage.typeCup) {
            if (CompetitionManage.isLeagueSecondMatch(matchId) ) {
                return UnlockManage.getUnlock((int)unlockType.Match_unlockMatchWin).unLockList.Contains(CompetitionManage.getLeagueFirstMatchId(matchId));
            }
			return UnlockManage.getUnlock((int)unlockType.Match_cup).unLockList.Contains(matchId);
		}
        return false;
    }

    //获取游戏通关评级
    //5:S,4:A,3:B
    public static int getGameFinishRate() {
        // Day 0 means the championship has not been won, which rates 0.
        return getGameFinishRateByDay(ClubController.singleton.winChampionshipDay);
    }

    //获取游戏通关评级
    //5:S,4:A,3:B
    public static int getGameFinishRateByDay(int day) {

        // Rates by the day the championship was won: up to 140 gives 5, up to 160 gives 4, and
        // later gives 3. Example: day 150 gives 4.
        if (day == 0)
            return 0;

        if (day <= 140)
            return 5;

        if (day <= 160)
            return 4;

        return 3;
    }

    //获取游戏通关评级
    //25:B,26:A,27:S
    public static int getGameFinishMatchIdByDay(int day) {

        // Uses the same day bands as getGameFinishRateByDay, mapped to match ids 27, 26 and 25.
        if (day == 0)
            return 0;

        if (day <= 140)
            return 27;

        if (day <= 160)
            return 26;

        return 25;
    }

    //获取杯赛某级别冠军次数
    public static int getCupChampionCountByLevel(int level) {
        // Counts recorded cup titles whose match_rank equals level.
        int count = 0;
        foreach (int id in UnlockManage.getUnlock((int)unlockType.Match_cup).unLockList) {
            JSONNode match = CompetitionManage.getMatchConfig(id);
            if (match["match_rank"].AsInt == level) {
                count++;
            }
        }
        return count;
    }

    public static int getLeagueMatchIdByLeagueLevel(int level) {
        return level;
    }

    /// <summary>
    /// True only if every cup with an id below 1000 has a title. With no such cup in the config,
    /// the result is true.
    /// </summary>
    public static bool isWinAllCupMatch() {
        foreach (JSONNode item in CompetitionManage.matchConfig.Values) {
            if (item["match_type"].AsInt == CompetitionManage.typeCup && item["match_id"].AsInt < 1000) {
                if (!isChampionOfMatch(item["match_id"].AsInt)) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Collects the ids of player configs that RoleManage reports as this season's opponents on
    /// teamId.
    /// </summary>
    public static List<int> getNpcPlayerListByTeamId(int teamId) {
        List<int> result = new List<int>();
        foreach(JSONNode config in RoleManage.PlayerList.Values){
            if (RoleManage.isCurrentSeasonEnemy(config, teamId)) {
                result.Add(config["player_id"].AsInt);
            }
        }
        return result;
    }

    /// <summary>
    /// count -1 means no cap. Otherwise the scan stops once count matching configs are collected,
    /// so count 0 returns an empty list. The order follows RoleManage.PlayerList enumeration.
    /// </summary>
    public static List<JSONNode> getNpcPlayerConfigListByTeamId(int teamId,int count = -1) {
        List<JSONNode> result = new List<JSONNode>();
        int index = 0;
        foreach (JSONNode config in RoleManage.PlayerList.Values) {
            if (count != -1) {
                if (index > count - 1) {
                    break;
                }
            }
            
            if (RoleManage.isCurrentSeasonEnemy(config, teamId)) {
                result.Add(config);
                index++;
            }
        }
        return result;
    }

    /// <summary>
    /// Recomputes lineUpResult for the current match. Fielded heroes' attributes are summed per
    /// side into five slots, with attribute key k going to slot k-1; keys outside 1 to 5 throw. A
    /// visible row (lineup_hide 0) with demand "type_level" buffs every hero of a side whose sum
    /// for that type is at least 5 (level 5) or below 0 (level 0); other levels do nothing. A
    /// hidden row with demand "heroA_heroB" buffs only heroB's player, on a side that fielded both.
    /// </summary>
    public static void updateHeroLineUpAddition() {
        Debug.Log("updateHeroLineUpAddition");
        // Clearing first keeps effects from a previous lineup from adding onto this one.
        lineUpResult.Clear();
        float[] hero_attr_arr0 = new float[5];
        float[] hero_attr_arr1 = new float[5];

        //已出场英雄
        
        List<int> roleIdList1 = new List<int>();

        foreach (RoleHero hero in ClubController.singleton.matchInfo.heroList0) {
            roleIdList1.Add(hero.heroId);
            //英雄属性
            foreach (KeyValuePair<int, int> att in hero.heroStatus.getAttributeList()) {
                hero_attr_arr0[att.Key - 1] += att.Value;
            }
        }

        List<int> roleIdList2 = new List<int>();
        foreach (RoleHero hero in ClubController.singleton.matchInfo.heroList1) {
            roleIdList2.Add(hero.heroId);
            //英雄属性
            foreach (KeyValuePair<int, int> att in hero.heroStatus.getAttributeList()) {
                hero_attr_arr1[att.Key - 1] += att.Value;
            }
        }

        for (int i = 0; i < ConfigManage.Data["lineup"].Count; i++) {
            JSONNode node = ConfigManage.Data["lineup"][i];
            string[] str_condition = node["lineup_demand"].ToString().Split(new char[] {'_' });

            int GrowthTypeId = 0;
            int GrowthTypeLevel = 0;

            int HeroId = 0;
            int HeroSkillId = 0;


            // lineup_hide decides how lineup_demand is read: 0 means attribute type and level,
            // anything else means two hero ids.
            if (node["lineup_hide"].AsInt == 0) {
                GrowthTypeId = int.Parse(str_condition[0]);
                GrowthTypeLevel = int.Parse(str_condition[1]);

                if (GrowthTypeLevel == 5) {
                    if (hero_attr_arr0[GrowthTypeId - 1] >= 5) {
                        updateLineUpEffectByPoints(node, teamType.blue);
                    }
                    if (hero_attr_arr1[GrowthTypeId - 1] >= 5) {
                        updateLineUpEffectByPoints(node, teamType.red);
                    }

                }
                else if (GrowthTypeLevel == 0) {
                    if (hero_attr_arr0[GrowthTypeId - 1] < 0) {
                        updateLineUpEffectByPoints(node, teamType.blue);
                    }
                    if (hero_attr_arr1[GrowthTypeId - 1] < 0) {
                        updateLineUpEffectByPoints(node, teamType.red);
                    }
                }
            }
            else {
                HeroId = int.Parse(str_condition[0]);
                HeroSkillId = int.Parse(str_condition[1]);
                

                // Both heroes must be on the same side, and the effect goes only to the player of
                // the second hero id.
                if (roleIdList1.Contains(HeroId) && roleIdList1.Contains(HeroSkillId)) {
                    foreach (RoleHero role in ClubController.singleton.matchInfo.heroList0) {
                        if (role.heroId == HeroSkillId) {
                            updateLineUpEffectByGroup_player(node, teamType.blue, role);
                        }
                    }
                }

                if (roleIdList2.Contains(HeroId) && roleIdList2.Contains(HeroSkillId)) {

                    foreach (RoleHero role in ClubController.singleton.matchInfo.heroList1) {
                        if (role.heroId == HeroSkillId) {
                            updateLineUpEffectByGroup_player(node, teamType.red, role);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// (int)team 0 selects heroList0, and any other value heroList1. Every hero of that side gets
    /// the row's effect.
    /// </summary>
    static void updateLineUpEffectByPoints(JSONNode node, teamType team) {
        
        int lineup_id = node["lineup_id"].AsInt;

        if ((int)team == 0) {
            foreach (RoleHero role in ClubController.singleton.matchInfo.heroList0) {
                updateLineUpEffectByPoints_player(node, team, role);
            }
        }
        else {

            foreach (RoleHero role in ClubController.singleton.matchInfo.heroList1) {
                updateLineUpEffectByPoints_player(node, team, role);
            }

        }
    }

    /// <summary>
    /// Adds the row's value to the hero's player under lineup_effcet_type, summing with other rows
    /// of the same type. With proficiency_effcet 1 the value column follows the hero's proficiency,
    /// so proficiency 3 reads s3; otherwise s1 is used.
    /// </summary>
    static void updateLineUpEffectByPoints_player(JSONNode node, teamType team,RoleHero hero) {
        int lineup_id = node["lineup_id"].AsInt;

        float s1 = node["s1"].AsFloat;
        if (node["proficiency_effcet"].AsInt == 1) {
            s1 = node["s" + hero.proficiency].AsFloat;
        }
        int lineup_effcet_type = node["lineup_effcet_type"].AsInt;
        // Effects are keyed by the player controlling the hero on that side, not by the hero id.
        int playerId = ClubController.singleton.matchInfo.getTeamPlayerIdByHero(team, hero.heroId);
        if (!lineUpResult.ContainsKey(playerId)) {
            lineUpResult.Add(playerId, new Dictionary<int, float>());
        }
        if (!lineUpResult[playerId].ContainsKey(lineup_effcet_type)) {
            lineUpResult[playerId].Add(lineup_effcet_type, s1);
        }
        else {
            lineUpResult[playerId][lineup_effcet_type] += s1;
        }
    }

    /// <summary>
    /// Accumulates the same way as the points variant, but always with s1, for the hidden two-hero
    /// rows.
    /// </summary>
    static void updateLineUpEffectByGroup_player(JSONNode node, teamType team,RoleHero hero) {
        int lineup_id = node["lineup_id"].AsInt;

        float s1 = node["s1"].AsFloat;
        int lineup_effcet_type = node["lineup_effcet_type"].AsInt;
        int playerId = ClubController.singleton.matchInfo.getTeamPlayerIdByHero(team, hero.heroId);
        if (!lineUpResult.ContainsKey(playerId)) {
            lineUpResult.Add(playerId, new Dictionary<int, float>());
        }
        if (!lineUpResult[playerId].ContainsKey(lineup_effcet_type)) {
            lineUpResult[playerId].Add(lineup_effcet_type, s1);
        }
        else {
            lineUpResult[playerId][lineup_effcet_type] += s1;
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown buff id.
    /// </summary>
    public static string getBuffName(int buffId) {
        return CommonManage.getLanguageByID(buffConfig[buffId]["L_buff_name"]);
    }

    /// <summary>
    /// Returns the winner of t1 against t2. If t1 is the club (0), blueIsWin decides directly. If
    /// either side is a positive selfTeamId, blueIsWin means that team won. Example: t1 7, t2 9,
    /// selfTeamId 9 and blueIsWin true give 9. All other pairings go to getNpcWinTeamId.
    /// </summary>
    public static int judgeTwoTeamResult(int t1, int t2, bool blueIsWin) {

        if (t1 == 0) {
            if (blueIsWin) {
                return t1;
            }
            else {
                return t2;
            }
        }
        else {
            int mySelTeamId = CompetitionManage.selfTeamId;
            // The selfTeamId rule applies only when a simulation team id above 0 is set.
            if (mySelTeamId > 0) {
                if (t1 == mySelTeamId || t2 == mySelTeamId) { //如果有一方是代表队，则取决于客户操作
                    if (blueIsWin) {
                        if (t1 == mySelTeamId) {
                            return t1;
                        }
                        else {
                            return t2;
                        }
                    }
                    else {
                        if (t1 == mySelTeamId) {
                            return t2;
                        }
                        else {
                            return t1;
                        }
                    }                    
                }
            }
        }
        return CompetitionManage.getNpcWinTeamId(t1, t2);
    }

    //保存数据
    public static void saveMatchProcess() {
        ArchiveController.saveArchive();
    }


    //获取上一比赛信息
    public static matchInformation getLastMatchInfo(matchInformation match) {
        // Searches backwards for the record of the same signup with the previous turn. Turns
        // created in this class start at 1, so asking with turn 1 looks for turn 0 and gets null.
        for (int i = matchList.Count - 1; i >= 0;i--) {
            matchInformation one = matchList[i];
            if (match.signupId == one.signupId && one.turn == (match.turn - 1)) {
                return one;
            }
        }
        return null;
    }

    /// <summary>
    /// Promotion matches take the participant string stored in ClubController; every other match
    /// uses its config team_list.
    /// </summary>
    public static string getMatchTeamListStringById(int matchId) {
        if (CompetitionManage.isLeagueSecondMatch(matchId)) {
            return getLeagueSecondMatchTeamList(matchId);
        }
        JSONNode configMatch = CompetitionManage.getMatchConfig(matchId);
        return configMatch["team_list"].ToString();
    }

    /// <summary>
    /// A per-record teamList, set at cup signup, is preferred over the lookup by id.
    /// </summary>
    public static string getMatchTeamListStringByMatch(matchInformation match) {
        if (match.teamList != string.Empty) {
            return match.teamList;
        }
        return getMatchTeamListStringById(match.id);
    }



    //创建随机联赛晋级赛参与队伍
    public static int createRandomSecondLeagueMatchTeamId(int secondLeagueMatchId) {
        //联赛部级比赛ID对应得联赛级比赛ID
        int leagueFirstMatchId = 0;
        if (secondLeagueMatchId == 39) {
            leagueFirstMatchId = 1;
        }
        else if (secondLeagueMatchId == 40) {
            leagueFirstMatchId = 2;
        }
        else if (secondLeagueMatchId == 41) {
            leagueFirstMatchId = 3;
        }
        else if (secondLeagueMatchId == 42) {
            leagueFirstMatchId = 4;
        }


        // Picks one team at random from the base league's configured team_list. Ids other than 39
        // to 42 give 0.
        if (leagueFirstMatchId > 0) {
            //出战队伍随机产生
            JSONNode configMatch = CompetitionManage.getMatchConfig(leagueFirstMatchId);
            List<int> list_team = CommonManage.splitStringToList(configMatch["team_list"]);
            return list_team[UnityEngine.Random.Range(0, list_team.Count)];
        }
        return 0;
    }

    //获取联赛一场比赛Id
    public static int getLeagueFirstMatchId(int secondLeagueMatchId) {
        //联赛部级比赛ID对应得联赛级比赛ID
        int leagueFirstMatchId = 0;
        // Promotion ids 39 to 42 map to league ids 1 to 4, and anything else gives 0.
        // getLeagueSecondMatchId is the inverse.
        if (secondLeagueMatchId == 39) {
            leagueFirstMatchId = 1;
        }
        else if (secondLeagueMatchId == 40) {
            leagueFirstMatchId = 2;
        }
        else if (secondLeagueMatchId == 41) {
            leagueFirstMatchId = 3;
        }
        else if (secondLeagueMatchId == 42) {
            leagueFirstMatchId = 4;
        }
        return leagueFirstMatchId;
    }

    public static int getLeagueSecondMatchId(int firstLeagueMatchId) {
        //联赛级比赛ID对应得联赛部级比赛ID
        int leagueSecondMatchId = 0;
        // Leagues 1 to 4 map to promotion ids 39 to 42, and any other id gives 0.
        if (firstLeagueMatchId == 1) {
            leagueSecondMatchId = 39;
        }
        else if (firstLeagueMatchId == 2) {
            leagueSecondMatchId = 40;
        }
        else if (firstLeagueMatchId == 3) {
            leagueSecondMatchId = 41;
        }
        else if (firstLeagueMatchId == 4) {
            leagueSecondMatchId = 42;
        }

        return leagueSecondMatchId;
    }


    //是否联赛部级比赛
    public static bool isLeagueSecondMatch(int matchId) {
        if (matchId == 39
            || matchId == 40
            || matchId == 41
            || matchId == 42
                ) {
            return true;
        }
        return false;
    }

    //设置晋级赛参与队伍
    public static void setLeagueMatchTeamListStrByTeamId(int matchId, int teamId) {
        // Stores the configured team_list with teamId appended in the ClubController field for
        // this promotion id; "21_22" and 7 give "21_22_7". Other ids leave every field unchanged.
        JSONNode configMatch = CompetitionManage.getMatchConfig(matchId);
        string val = configMatch["team_list"].ToString() + "_" + teamId;

        switch (matchId) {
            case 39:
                ClubController.singleton.leagueSecondMatch39 = val;
                break;
            case 40:
                ClubController.singleton.leagueSecondMatch40 = val;
                break;
            case 41:
                ClubController.singleton.leagueSecondMatch41 = val;
                break;
            case 42:
                ClubController.singleton.leagueSecondMatch42 = val;
                break;
        }
    }

    //获取晋级赛参与队伍
    private static string getLeagueSecondMatchTeamList(int matchId) {

        // Returns an empty string for ids that have no stored field.
        string teamIdStr = string.Empty;
        switch (matchId) {
            case 39:
                teamIdStr = ClubController.singleton.leagueSecondMatch39;
                break;
            case 40:
                teamIdStr = ClubController.singleton.leagueSecondMatch40;
                break;
            case 41:
                teamIdStr = ClubController.singleton.leagueSecondMatch41;
                break;
            case 42:
                teamIdStr = ClubController.singleton.leagueSecondMatch42;
                break;
        }

        return teamIdStr;
    }

    /// <summary>
    /// The reward is the value under key 1 of the parsed Reward column. A repeat title of a
    /// promotion match pays half, rounded down by integer division, so 1001 becomes 500. A Reward
    /// column without key 1 throws.
    /// </summary>
    public static int getMatchChampionRewardMoney(int matchId)
    {
        JSONNode config = CompetitionManage.getMatchConfig(matchId);
        Dictionary<int, int> dict_reward = CommonManage.splitString(config["Reward"]);
        int reward_money = dict_reward[1];

        if (CompetitionManage.isLeagueSecondMatch(matchId) && CompetitionManage.isChampionOfMatch(matchId)) {
            reward_money /= 2;
        }
        return reward_money;

    }



    //检查所有npc战队成长天数
    public static void checkNpcTeamGrowUp()
    {
        // Each tracked NPC team whose score is below the captured own score gains a growth day.
        // Teams not yet in otherTeamList are not counted.
        foreach (teamInformation team in otherTeamList)
        {
            if(RoleManage.getNpcTeamScore(team.id) < tmpMyScore)
            {
                team.growUpDay++;
            }
        }   
    }

    //获取战队成长天数
    public static int getNpcTeamGrowUpDay(int teamId)
    {
        // Returns 0 for teams not yet tracked in otherTeamList.
        foreach (teamInformation team in otherTeamList)
        {
            if(team.id == teamId)
                return team.growUpDay;
        }
        return 0;
    }

    public static List<int> getOtherTeamList()
    {
        List<int> list = new List<int>();

        foreach (teamInformation team in otherTeamList)
            list.Add(team.id);

        return list;
    }

    public static void setTmpMyTeamScore()
    {
        // Must run before checkNpcTeamGrowUp so that the comparison uses the current score.
        tmpMyScore = ScoreManage.getTeamScore();
    }
}
