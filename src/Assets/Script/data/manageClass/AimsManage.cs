/*
 * Keeps the player's current aims and builds new ones from the "target" config table. The static
 * constructor indexes every target row by target_id. createRandomAim filters rows by league level,
 * unlock day and type, skips ids already held, and picks one at random; createAimByConfig then
 * draws its reward through CommonManage.getRandomId. tryDoneAims advances matching aims and raises
 * a red point when one completes. aimsList is shared state: createAimsList clears it in place,
 * setAimsList replaces it, and openAimsSystem appends to it.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
public static class AimsManage
{
	public static List<aims_config> aimsList;

	public static Dictionary < int, JSONNode > aimsConfigDic;

	static AimsManage ()
	{
		aimsList = new List<aims_config> ();
		aimsConfigDic = new Dictionary<int, JSONNode> ();

		for ( int i = 0 ; i < ConfigManage.Data ["target"].Count ; i++ )
		{
			JSONNode config = ConfigManage.Data ["target"] [i];
			int id = config ["target_id"].AsInt;
			// A duplicate target_id makes Add throw during type initialization; getAimConfig
			// throws for ids that are not indexed.
			aimsConfigDic.Add ( id, config );
		}
	}

	public static List<aims_config> createAimsList ()
	{
		// Clears the same instance, so callers holding the list see it emptied.
		aimsList.Clear ();
		return aimsList;
	}

	public static void openAimsSystem ()
	{
		// Each call sees the aims already added, so the three ids differ.
		aimsList.Add ( createRandomAim (1) );
		aimsList.Add ( createRandomAim (1) );
		aimsList.Add ( createRandomAim (2) );
	}

	public static JSONNode getAimConfig ( int id )
	{
		return aimsConfigDic [id];
	}

	public static aims_config createRandomAim ( int type = 0 )
	{
		Dictionary< int, bool > idList = getCurrentAimIds ();
		List<JSONNode> nodeList = new List<JSONNode> ();
		int leagueLevel = ClubController.singleton.leagueMatchLevel;
		if ( leagueLevel < 1 )
		{
			leagueLevel = 1;
		}
		// Once the club has won the league match for its level, aims come from the next level up.
		if ( CompetitionManage.isChampionOfMatch ( CompetitionManage.getLeagueMatchIdByLeagueLevel ( leagueLevel ) ) )
		{
			leagueLevel += 1;
		}
		int day = ClubController.singleton.Day;
		for ( int i = 0 ; i < ConfigManage.Data ["target"].Count ; i++ )
		{
			JSONNode config = ConfigManage.Data ["target"] [i];
			int id = config ["target_id"].AsInt;
			int level = config ["target_level"].AsInt;
			int unlockDay = config ["unlock_day"].AsInt;
			if ( level == leagueLevel && unlockDay <= day && !idList.ContainsKey ( id ) )
			{
				if ( type == 0 )
				{
					nodeList.Add ( config );
				}
				else if ( type > 0 && config ["target_type"].AsInt == type )
				{
					nodeList.Add ( config );
				}
			}
		}

		// The int overload excludes the upper bound. If no row qualifies, the list is empty and
		// indexing throws.
		JSONNode resultNode = nodeList [ Random.Range ( 0, nodeList.Count )];
		aims_config aim = createAimByConfig ( resultNode );
		return aim;
	}

	public static Dictionary<int,bool> getCurrentAimIds ()
	{
		Dictionary<int,bool> result = new Dictionary<int, bool> ();
		foreach ( aims_config aim in aimsList )
		{
			result.Add ( aim.id, true );
		}
		return result;
	}

	public static aims_config createAimByConfig ( JSONNode node )
	{
		aims_config aim = new aims_config ();
		aim.id = node ["target_id"].AsInt;
		aim.doneCount = 0;
		string[] rewardArr = node ["target_reward"].ToString ().Split ( '_' );
		int index = 0;
		List<id_weight> weightList = new List<id_weight> ();
		foreach ( string str in rewardArr )
		{
			if ( str != string.Empty )
			{
				string[] arr = str.Split ( '-' );
				// Each '_' entry reads type-id-count-weight; the fourth field is the draw weight,
				// so weights 30 and 70 give the second entry about a 70% chance.
				weightList.Add ( new id_weight ( index, int.Parse ( arr [ 3 ] ) ) );
				index++;
			}
		}
		index = CommonManage.getRandomId ( weightList );
		string[] rewardStr = rewardArr [ index].Split ( '-' );
		aim.rewardType = int.Parse ( rewardStr [ 0] );
		aim.rewardId = int.Parse ( rewardStr [ 1] );
		aim.rewardCount = int.Parse ( rewardStr [ 2] );

		return aim;
	}

	public static void setAimsList ( List<aims_config> _list )
	{
		aimsList = _list;
	}

	public static aims_config getNewAims ()
	{
		aims_config aim = new aims_config ();
		// Reaching giveAims2Count forces a type-2 aim and resets the counter; otherwise any type
		// may be picked.
		if ( ClubController.singleton.doneAims1Count >= ClubController.singleton.giveAims2Count )
		{
			aim = createRandomAim ( 2 );
			ClubController.singleton.doneAims1Count = 0;
		}
		else
		{
			aim = createRandomAim ( 0 );
		}
		return aim;
	}

	public static void tryDoneAims ( int targetKind, int count = 1 )
	{
		bool isShowRedPoint = false;
		foreach ( aims_config aim in aimsList )
		{
			JSONNode node = getAimConfig ( aim.id );
			if ( node ["target_kind"].AsInt == targetKind && aim.doneCount < node ["target_time"].AsInt )
			{
				aim.doneCount += count;
				if ( aim.doneCount == node ["target_time"].AsInt )
				{
					isShowRedPoint = true;
				}
			}
		}
		// One red point is raised per call, tagged with targetKind, however many aims completed.
		if ( isShowRedPoint )
		{
			RedPointManage.addNewRedPoint ( redPointType.NewRewardAims, targetKind );
		}
	}
}
