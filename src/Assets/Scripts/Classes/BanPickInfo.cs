/*
 * Tracks one team's side of a hero ban/pick draft and chooses heroes for it automatically. The
 * constructor maps each of the team's players to a battle position. It then caches, per hero, the
 * owning player's proficiency with that hero and that player's talent level. doBan and doPick
 * record each choice and advance banTurn and pickTurn, which autoSelectBanHero and
 * autoSelectPickHero use to choose a strategy. Integral scoring sums attribute values over this
 * team's picks plus one candidate and scores each sum against a per-turn table. Several methods
 * read the opposing team's instance through HeroManage.getOpponentBanPickInfo, so both instances
 * must exist during a draft.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BanPickInfo 
{
	public teamType team;
	public List<RoleAttribute> playerList;
	public List<heroStatus> banHeroList;
	public int banTurn = 1;
	public List<heroStatus> pickHeroList;
	public int pickTurn = 1;
	public List<string> banPosList;
	public List<string> pickPosList;
	/// <summary>
	/// Maps a battle position id to the player who fills it. init fills it once, and it is used to
	/// look up proficiency and quality per hero.
	/// </summary>
	Dictionary<string,RoleAttribute> posDict;
	/// <summary>
	/// Highest proficiency among the last list passed to setMaxProficiencyAndMaxQuality, floored at
	/// 1. isMaxProficiency compares against it.
	/// </summary>
	public int maxProficiency = 1;
	/// <summary>
	/// Highest score from the last setMaxIntegral call. It starts at 0, so if every candidate
	/// scores below zero it stays 0 and no hero matches it.
	/// </summary>
	public int maxIntegral = 0;
	/// <summary>
	/// Running total for calculateIntegral. It is a shared field, so each call resets it before
	/// summing.
	/// </summary>
	int tmpIntegral = 0;
	public int maxQuality = 1;
	
	public Dictionary<int,int> proficiencyDict;
	public Dictionary<int,int> qualityDict;
	Dictionary<int,int> integralDict;
	/// <summary>
	/// Maps attribute keys 1 to 5 to their summed values for the current calculateIntegral call.
	/// Only resetIntegral creates these keys.
	/// </summary>
	Dictionary<int,int> allIntegralDict;
	Dictionary<int,int> tmpIntegralDict;
	public BanPickInfo(teamType team,List<RoleAttribute> playerList)
	{
		this.team = team;
		this.playerList = playerList;
		this.banHeroList = new List<heroStatus>();
		this.banPosList = new List<string>();
		pickHeroList = new List<heroStatus>();
		pickPosList = new List<string>();
		posDict = new Dictionary<string, RoleAttribute>();
		proficiencyDict = new Dictionary<int, int>();
		qualityDict = new Dictionary<int, int>();
		integralDict = new Dictionary<int, int>();
		allIntegralDict = new Dictionary<int, int>();
		tmpIntegralDict = new Dictionary<int, int>();
		init();
	}

	/// <summary>
	/// Precondition: every hero in HeroManage.allHeroList must sit at a battle position filled by
	/// some player, or the posDict lookup throws. If two players share a position, the later one in
	/// playerList wins.
	/// </summary>
	void init()
	{
		foreach(RoleAttribute attr in playerList)
		{
			posDict[attr.battlePosId] = attr;
		}
		foreach(heroStatus hero in HeroManage.allHeroList)
		{
			string posId = HeroManage.getHeroBattlePos(hero.heroId);
			int proficiency = HeroManage.getPlayerHeroProficiency(posDict[posId].roleid,hero.heroId);
			proficiencyDict[hero.heroId] = proficiency;
			// A hero's quality is the talent level of the player at that hero's position, not a
			// property of the hero.
			qualityDict[hero.heroId] = posDict[posId].talentLevel;
		}
		

	}

	/// <summary>
	/// Seeds all five attribute buckets with zero so that keys 1 to 5 exist before
	/// calculateIntegral adds into them.
	/// </summary>
	public void resetIntegral()
	{
		allIntegralDict[1] = 0;
		allIntegralDict[2] = 0;
		allIntegralDict[3] = 0;
		allIntegralDict[4] = 0;
		allIntegralDict[5] = 0;
		tmpIntegral = 0;
	}

	/// <summary>
	/// Floors both maxima at 1, then raises them to the highest cached proficiency and quality in
	/// the list. An empty list leaves both at 1.
	/// </summary>
	public void setMaxProficiencyAndMaxQuality(List<heroStatus> list)
	{
		maxProficiency = 1;
		maxQuality = 1;
		foreach(heroStatus hero in list)
		{
			if(proficiencyDict[hero.heroId] > maxProficiency)
			{
				maxProficiency = proficiencyDict[hero.heroId];
			}
			if(qualityDict[hero.heroId] > maxQuality)
			{
				maxQuality = qualityDict[hero.heroId];
			}
		}
	}

	/// <summary>
	/// Scores every hero in the list, stores each score in integralDict for pickByIntegral's
	/// filter, and keeps the highest.
	/// </summary>
	public void setMaxIntegral(List<heroStatus> list,int turn)
	{
		maxIntegral = 0;
		foreach(heroStatus hero in list)
		{
			int integral = calculateIntegral(hero,turn);
			integralDict[hero.heroId] = integral;
			if(integral > maxIntegral)
			{
				maxIntegral = integral;
			}
		}
	}

	public bool isMaxProficiency(int heroId)
	{
		if(proficiencyDict[heroId] == maxProficiency)
		{
			return true;
		}
		return false;
	}
	public bool isMaxQuality(int heroId)
	{
		if(qualityDict[heroId] == maxQuality)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds every attribute value of each already-picked hero and of the candidate into the five
	/// buckets, then sums getIntegral over the buckets. An attribute key outside 1 to 5 throws,
	/// because only those keys are seeded. Example at turn 3: picks give attribute 2 a value of 2
	/// and the candidate adds 1, so that bucket is 3 and scores 9; one other bucket of 1 scores 1,
	/// for a total of 10.
	/// </summary>
	public int calculateIntegral(heroStatus hero,int turn)
	{
		resetIntegral();
		foreach(heroStatus pickHero in pickHeroList)
		{
			tmpIntegralDict = pickHero.getAttributeList();
			foreach(KeyValuePair<int, int> kvp in tmpIntegralDict)
			{
				allIntegralDict[kvp.Key]+= kvp.Value;
			}
		}
		tmpIntegralDict = hero.getAttributeList();
		foreach(KeyValuePair<int, int> kvp in tmpIntegralDict)
		{
			allIntegralDict[kvp.Key] += kvp.Value;
		}
		foreach(int value in allIntegralDict.Values)
		{
			tmpIntegral += getIntegral(value,turn);
		}

		return tmpIntegral;

	}

	/// <summary>
	/// Scores one bucket sum for a pick turn. At turns 3 and 4, sums 1 to 4 score their square; 5
	/// or more scores 25 at turn 3 and 36 at turn 4. Turn 5 rewards only 5 or more, with 36. A
	/// negative sum costs 25 at turns 4 and 5 and nothing at turn 3. Any other turn scores 0.
	/// </summary>
	public int getIntegral(int value,int turn)
	{
		int integral = 0;
		if(value >= 5)
		{
			switch(turn)
			{
			case 3:
				integral = 25;
				break;
			case 4:
				integral = 36;
				break;
			case 5:
				integral = 36;
				break;
			}
		}
		else if(value == 4)
		{
			switch(turn)
			{
			case 3:
				integral = 16;
				break;
			case 4:
				integral = 16;
				break;
			case 5:
				integral = 0;
				break;
			}
		}
		else if(value == 3)
		{
			switch(turn)
			{
			case 3:
				integral = 9;
				break;
			case 4:
				integral = 9;
				break;
			case 5:
				integral = 0;
				break;
			}
		}
		else if(value == 2)
		{
			switch(turn)
			{
			case 3:
				integral = 4;
				break;
			case 4:
				integral = 4;
				break;
			case 5:
				integral = 0;
				break;
			}
		}
		else if(value == 1)
		{
			switch(turn)
			{
			case 3:
				integral = 1;
				break;
			case 4:
				integral = 1;
				break;
			case 5:
				integral = 0;
				break;
			}
		}
		else if(value == 0)
		{
			switch(turn)
			{
			case 3:
				integral = 0;
				break;
			case 4:
				integral = 0;
				break;
			case 5:
				integral = 0;
				break;
			}
		}
		else if(value < 0)
		{
			switch(turn)
			{
			case 3:
				integral = 0;
				break;
			case 4:
				integral = -25;
				break;
			case 5:
				integral = -25;
				break;
			}
		}
		return integral;
	}
	/// <summary>
	/// Returns true when this team has reached its ban limit at the given position. Blue allows two
	/// bans per position. Any other team allows two only where at least six unlocked heroes share
	/// the position, and otherwise one. With isRedBanTime3, that one is raised back to two while
	/// both teams together have banned there at most once. Example: a position with four unlocked
	/// heroes and one ban already gives max 1 and num 1, so the result is true.
	/// </summary>
	public bool isBanBattlePosMax(string battlePos,bool isRedBanTime3 = false)
	{
		if(team == teamType.blue)
		{
			int num = 0;
			int max = 2;
			foreach(string pos in banPosList)
			{
				if(pos == battlePos)
				{
					num++;
				}
			}
			
			if(num >=max)
			{
				return true;
			}
		}else{
			int num = 0;
			int max = 2;
			int posCount = 0;
			foreach(heroStatus item in HeroManage.getUnLockHeroList())
			{
				if(HeroManage.getHeroBattlePos(item.heroId)==battlePos)
				{
					posCount ++;
				}
			}
			if(posCount<6)
			{
				max = 1;
				if(isRedBanTime3)
				{
					if(getHaveBanBattlePosCount(battlePos)<=1)
					{
						max = 2;
					}
				}
			}
			foreach(string pos in banPosList)
			{
				if(pos == battlePos)
				{
					num++;
				}
			}
			
			if(num >=max)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Counts bans at the position across both the opponent's banPosList and this team's.
	/// </summary>
	public int getHaveBanBattlePosCount(string battlePos)
	{
		int count = 0;
		BanPickInfo info = HeroManage.getOpponentBanPickInfo(team);
		foreach(string pos in info.banPosList)
		{
			if(pos == battlePos)
			{
				count++;
			}
			
		}
		foreach(string pos in banPosList)
		{
			if(pos == battlePos)
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Ban strategy by turn: turn 1 uses proficiency and quality for blue and banLastTimeHero for
	/// any other team; turn 2 uses proficiency and quality; turn 3 uses banByIntegral. Any other
	/// turn returns null.
	/// </summary>
	public heroStatus autoSelectBanHero()
	{
		heroStatus hero = null;
		switch(banTurn)
		{
		case 1:
			if(team==teamType.blue)
			{
				hero =	HeroManage.banByProficiencyAndQuality(team);
			}
			else
			{
				hero =	HeroManage.banLastTimeHero(team);
			}
			break;
		case 2:
			hero =	HeroManage.banByProficiencyAndQuality(team);
			break;
		case 3:
			hero = banByIntegral();
			break;
		}

		return hero;
	}
	
	/// <summary>
	/// Turns 1 and 2 pick by proficiency and quality. Turns 3 to 5 pick by integral for that turn,
	/// with the ban filter off. Other turns return null.
	/// </summary>
	public heroStatus autoSelectPickHero()
	{
		heroStatus hero = null;
		switch(pickTurn)
		{
		case 1:
			hero = HeroManage.pickByProficiencyAndQuality(team);	
			break;
		case 2:
			hero = HeroManage.pickByProficiencyAndQuality(team);	
			break;
		case 3:
			hero = pickByIntegral(3,false);
			break;
		case 4:
			hero = pickByIntegral(4,false);
			break;
		case 5:
			hero = pickByIntegral(5,false);
			break;
		}
		return hero;
	}

	/// <summary>
	/// Must be called after each ban, since banTurn drives autoSelectBanHero and banPosList drives
	/// isBanBattlePosMax.
	/// </summary>
	public void doBan(heroStatus banHero)
	{
		banHeroList.Add(banHero);
		banPosList.Add(HeroManage.getHeroBattlePos(banHero.heroId));
		banTurn ++;
	}
	
	/// <summary>
	/// Adding to pickHeroList changes every later calculateIntegral score, because those scores sum
	/// over this list.
	/// </summary>
	public void doPick(heroStatus pickHero)
	{
		pickHeroList.Add(pickHero);
		pickPosList.Add(HeroManage.getHeroBattlePos(pickHero.heroId));
		pickTurn ++;
	}

	/// <summary>
	/// Chooses from HeroManage's pickable list by highest integral for the turn. Ties are broken by
	/// highest proficiency, then highest quality, then at random.
	/// </summary>
	public heroStatus pickByIntegral(int turn,bool isConsiderOpponentCanBan=false)
	{
		List<heroStatus> canPickHeroList = HeroManage.getCanPickHeroList(team);
		if(isConsiderOpponentCanBan)
		{
			BanPickInfo opponentBanPickInfo = HeroManage.getOpponentBanPickInfo(team);
			// With the filter on, this drops heroes at positions where the opponent's
			// isBanBattlePosMax reports its limit reached, passing true for the third-ban rule.
			// Walking backwards keeps RemoveAt from skipping entries.
			for(int k = canPickHeroList.Count-1;k>=0;k--)
			{
				if(opponentBanPickInfo.isBanBattlePosMax(HeroManage.getHeroBattlePos(canPickHeroList[k].heroId),true))
				{
					canPickHeroList.RemoveAt(k);
				}
			}
		}
		// This updates the shared max fields, but the tie-breaks below use locals of the same
		// names, computed over the tied heroes only.
		setMaxProficiencyAndMaxQuality(canPickHeroList);
		setMaxIntegral(canPickHeroList,turn);
		List<heroStatus> maxIntegralHeroList = new List<heroStatus>();
		foreach(heroStatus hero in canPickHeroList)
		{

			if(integralDict[hero.heroId] == maxIntegral)
			{	
				maxIntegralHeroList.Add(hero);
			}
		}
		if(maxIntegralHeroList.Count == 1)
		{
			return maxIntegralHeroList[0];
		}
		int maxProficiency = 0;
		foreach(heroStatus hero in maxIntegralHeroList)
		{	
			if(proficiencyDict[hero.heroId] > maxProficiency)
			{	
				maxProficiency = proficiencyDict[hero.heroId];
			}
		}
		List<heroStatus> maxProficiencyList = new List<heroStatus>();
		foreach(heroStatus hero in maxIntegralHeroList)
		{	
			if(proficiencyDict[hero.heroId] == maxProficiency)
			{	
				maxProficiencyList.Add(hero);
			}
		}
		
		if(maxProficiencyList.Count == 1)
		{
			return maxProficiencyList[0];
		}
		List<heroStatus> maxQualityList = new List<heroStatus>();

		int maxQuality = 0;
		foreach(heroStatus hero in maxProficiencyList)
		{	
			if(qualityDict[hero.heroId] > maxQuality)
			{	
				maxQuality = qualityDict[hero.heroId];
			}
		}
		foreach(heroStatus hero in maxProficiencyList)
		{	
			if(qualityDict[hero.heroId] == maxQuality)
			{	
				maxQualityList.Add(hero);
			}
		}
		// maxQualityList is empty only when no hero matched maxIntegral. That happens when every
		// candidate scores below zero, which picks any candidate at random, or when there are no
		// candidates, which falls back to banHavePickPosHero.
		if(maxQualityList.Count > 0)
		{
			return maxQualityList[UnityEngine.Random.Range(0,maxQualityList.Count)];
		}else if(canPickHeroList.Count>0){
			return canPickHeroList[UnityEngine.Random.Range(0,canPickHeroList.Count)];
		}else{
			return banHavePickPosHero();
		}
	}


	/// <summary>
	/// Bans the hero the opponent would itself pick at turn 4 with its ban filter on.
	/// </summary>
	public heroStatus banByIntegral()
	{
		BanPickInfo opponent_info = HeroManage.getOpponentBanPickInfo(team);
		return (opponent_info.pickByIntegral(4,true));
	}


	/// <summary>
	/// Prefers a random free hero at a battle position that both teams have already picked. Free
	/// means unlocked and neither banned nor picked by either team. If no such hero exists, any
	/// free hero is chosen.
	/// </summary>
	public heroStatus banHavePickPosHero()
	{
		List<string> differencePos = new List<string>();
		BanPickInfo opponent_info = HeroManage.getOpponentBanPickInfo(team);
		foreach(string pos in pickPosList)
		{
			if(opponent_info.pickPosList.Contains(pos))
			{	
				differencePos.Add(pos);
			}
		}
		List<heroStatus> list = new List<heroStatus>();
		List<heroStatus> freeList = new List<heroStatus>();
		foreach(heroStatus hero in HeroManage.allHeroList)
		{
			if(hero.isLock || banHeroList.Contains(hero)||opponent_info.banHeroList.Contains(hero)||pickHeroList.Contains(hero)||opponent_info.pickHeroList.Contains(hero))
			{
				continue;
			}
			freeList.Add(hero);
			if(differencePos.Contains(HeroManage.getHeroBattlePos(hero.heroId)))
			{
				list.Add(hero);
			}
		}
		if(list.Count == 0)
		{
			list = freeList;
		}
		return list[UnityEngine.Random.Range(0,list.Count)];
	}

}
