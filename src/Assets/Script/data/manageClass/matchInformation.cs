/*
 * Holds one match's setup and outcome: team ids, fan counts, objective tallies, picked and banned
 * heroes, and per-player KDA, with lists ending in 0 for the player's side and 1 for the opponent.
 * The max-kill, max-death and MVP queries scan kdaList0 only. getTeamUseHero finds a side's hero
 * for a battle position, and getTeamPlayerIdByHero maps a hero back to the player in that
 * position. getInitBurstPoints combines the fan split with config values and SkillManage values
 * into a starting burst-point total.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 这个类是临时创建比赛的时候用的类，用来保存比赛双方信息，根据比赛id，从配置表里生成这个类，可以计算各种费用，返回比赛信息认真传给比赛场景
/// </summary>
[System.Serializable]
public class matchInformation
{
	public int signupId;//报名id
	public int season = 1;
	public int day = 1;
	public int id = 1;
	public string teamList = string.Empty;
	public int type = 1;//这个比赛的类型，系统赛和联赛，分段赛等
	public int time;
	public int teamId = 1;
	//比赛里认为玩家永远是0方
	public int turn = 1;
	public string result = string.Empty;
	public int deputyTeamId;
	public List<int> timeSharingMoney = new List<int> ();
	public int step;//进度
	public int fansMe;//我方的粉丝数
	public int fansEnemy;//敌方的粉丝数
	public int towerMe;
	public int towerEnemy;
	public int sDragonMe;
	public int sDragonEnemy;
	public int bDragonMe;
	public int bDragonEnemy;

	public int getKillMaxRoleId ()
	{
		int maxKill = 0;
		int resultRoleId = 0;
		foreach ( KDAData kda in kdaList0 )
		{
			// A strict comparison keeps the first role on ties and returns 0 when nobody has a
			// kill; getDieMaxRoleId works the same way.
			if ( kda.killCount > maxKill )
			{
				maxKill = kda.killCount;
				resultRoleId = kda.roleid;
			}
		}
		return resultRoleId;
	}

	public int getDieMaxRoleId ()
	{
		int maxDie = 0;
		int resultRoleId = 0;
		foreach ( KDAData kda in kdaList0 )
		{
			if ( kda.dieCount > maxDie )
			{
				maxDie = kda.dieCount;
				resultRoleId = kda.roleid;
			}
		}
		return resultRoleId;
	}

	public List<KDAData> kdaList0 = new List<KDAData> ();
	public List<KDAData> kdaList1 = new List<KDAData> ();
	public List<RoleHero> heroList0 = new List<RoleHero> ();
	public List<RoleHero> heroList1 = new List<RoleHero> ();
	public List<int> banHeroList0 = new List<int> ();
	public List<int> banHeroList1 = new List<int> ();

	public int getInitBurstPoints ( RoleAttribute attribute )
	{
		// Config value split on '_': field 0 is the base award and field 1 the step per extra
		// tenth of fan lead.
		string[] scoreStr = ConfigManage.otherNode ["supporter_win_burst_points"].ToString ().Split ( '_' );
		int result = 0;
		float myFansPercent = ( float ) fansMe / ( float ) ( fansMe + fansEnemy );
		float enemyFansPercent = 1 - myFansPercent;
		float difference = myFansPercent - enemyFansPercent;//公式20180111
		// With 725 fans against 275, the shares are 0.725 and 0.275, so the difference is 0.45 and
		// per = floor(3.5) = 3; a config of "10_5" would give 10 + 3 × 5 = 25.
		if ( difference >= 0.1f )
		{
			result = int.Parse ( scoreStr [ 0 ] );
			int per = Mathf.FloorToInt ( ( difference - 0.1f ) / 0.1f );
			result += per * int.Parse ( scoreStr [ 1 ] );
		}
		int s_time = Mathf.RoundToInt ( SkillManage.getSkillValue ( 110 ) );
		int s_discount = Mathf.RoundToInt ( SkillManage.getSkillValue ( 124, attribute ) );
		int discount = 0;
		float addMoneyCondition = 1 + ConfigManage.otherNode ["supporter_difference"].AsFloat;
		// Skill 145 applies only when our fans exceed the enemy's by more than
		// supporter_difference; with 0.2, that means more than 1.2 times.
		if ( ( ( 1f * fansMe ) / fansEnemy ) > addMoneyCondition )
		{
			discount = Mathf.RoundToInt ( SkillManage.getSkillValue ( 145 ) );
		}
		int hotStreakValue = ( int ) ( attribute.getStaffSkillBuffValue ( staffSkillBuff.HotStreakAtStart ) );
		result = result + s_time + s_discount + discount + hotStreakValue;

		float jiangjia = SkillManage.getSkillValue ( 125, attribute );
		// All additive parts are summed first, then scaled by 1 plus skill 125's value and
		// rounded.
		result = Mathf.RoundToInt ( result * ( 1 + jiangjia ) );
		return result;
	}

	public RoleHero getTeamUseHero ( teamType team, string battlePos )
	{
		// Returns the first hero whose battle position matches, or null when none does.
		if ( team == teamType.myTeam )
		{
			foreach ( RoleHero hero in heroList0 )
			{
				if ( HeroManage.getHeroBattlePos ( hero.heroId ) == battlePos )
				{
					return hero;
				}
			}
		}
		else
		{
			foreach ( RoleHero hero in heroList1 )
			{
				if ( HeroManage.getHeroBattlePos ( hero.heroId ) == battlePos )
				{
					return hero;
				}
			}
		}
		return null;
	}

	public int getTeamPlayerIdByHero ( teamType team, int heroId )
	{
		if ( team == teamType.myTeam )
		{
			List<RoleAttribute> leagueMatchPlayerList = ClubController.singleton.getMatchPlayerList ( true );
			foreach ( RoleAttribute item in leagueMatchPlayerList )
			{
				if ( RoleManage.getPlayerBattlePos ( item.roleid ) == HeroManage.getHeroBattlePos ( heroId ) )
				{
					return item.roleid;
				}
			}
		}
		else
		{
			// The opponent side is looked up through the teamId field; 0 is returned when no
			// player fills the hero's position.
			List<int> npcPlayerList = CompetitionManage.getNpcPlayerListByTeamId ( teamId );
			foreach ( int playerId in npcPlayerList )
			{
				if ( RoleManage.getPlayerBattlePos ( playerId ) == HeroManage.getHeroBattlePos ( heroId ) )
				{
					return playerId;
				}
			}
		}
		return 0;
	}

	public KDAData getMvpData ()
	{
		float max = 0.0f;
		KDAData resultData = new KDAData ();
		foreach ( KDAData kda in kdaList0 )
		{
			float kdaScore = kda.getKDAScore ();
			// Only a positive score can win; with none, a new empty KDAData comes back rather than
			// null.
			if ( kdaScore > max )
			{
				max = kdaScore;
				resultData = kda;
			}
		}
		return resultData;
	}
}
