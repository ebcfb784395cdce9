/*
 * Decides whether allied heroes should come help a fight. requestSupport compares the two sides of
 * requestSupportBattleGroup by how fast each could kill the other. If the hero's side is losing by
 * more than supportValue allows, it asks each allied hero through receiveSupport. receiveSupport
 * weighs kill reward against lost income and travel time. If the fight would become winnable with
 * those who accept, each of them calls startSupport. Blue-team thresholds come from the chosen
 * strategies, while red uses fixed values.
 */
using System.Collections.Generic;
using System.Diagnostics;
using LitJson;
using UnityEngine;

public class HeroSupport
{
    private BattlePlayer player;
    /// <summary>
    /// requestCD, requestCDTime and testSupportSwitch are not read by the methods here.
    /// </summary>
    float requestCD = 1.0f;
    public BattlePlayer requestSupportTarget;
    List<BattlePlayer> requestSupportBattleGroup;
    public BattlePlayer supportTarget;
    List<BattlePlayer> supportBattleGroup;
    float requestCDTime;
    bool testSupportSwitch = false;

    public HeroSupport(BattlePlayer _player)
    {
        this.player = _player;
    }

    private float supportValue
    {
        get
        {
            if (player.team_type == teamType.blue)
            {
                // attackStrategy is used as a 1-based index, so it must be at least 1. Red always
                // takes the second entry.
                return BattleManage.strategySupportValues[BattleManage.singleton.attackStrategy - 1];
            }
            else
            {
                return BattleManage.strategySupportValues[1];
            }
        }
    }

    private float fightValue
    {
        get
        {
            if (player.team_type == teamType.blue)
            {
                BattleTools.debugLog(
                    "support fightValue:" + BattleManage.strategyFightValues[BattleManage.singleton.attackStrategy - 1],
                    logType.Default);
                return BattleManage.strategyFightValues[BattleManage.singleton.attackStrategy - 1];
            }
            else
            {
                return BattleManage.strategyFightValues[1];
            }
        }
    }

    private float supportIncomeValue
    {
        get
        {
            if (player.team_type == teamType.blue)
            {
                return BattleManage.strategyGankValues[BattleManage.singleton.supportStrategy - 1];
            }
            else
            {
                return 0.8f;
            }
        }
    }

    private float moveTimeValue
    {
        get
        {
            if (player.team_type == teamType.blue)
            {
                return BattleManage.strategySupportMoveValues[BattleManage.singleton.supportStrategy - 1];
            }
            else
            {
                return 0.8f;
            }
        }
    }

    public void update()
    {
    }

    public void requestSupport()
    {
        bool mustSupport =false;
        // getBattleGroupAceTimeVS returns enemy kill time over own kill time, so a value below
        // supportValue means the hero's side is not winning fast enough.
        if (getBattleGroupAceTimeVS(requestSupportBattleGroup) < supportValue)
        {
            mustSupport = true;
        }
        
        if (!mustSupport)
        {
            return;
        }
        List<BattlePlayer> alreadySupportPlayer = new List<BattlePlayer>();
        foreach (var each in BattleManage.singleton.allHeros)
        {
            if (each != player && each.team_type == player.team_type &&
                each.heroSupport.receiveSupport(requestSupportBattleGroup, requestSupportTarget))
            {
                alreadySupportPlayer.Add(each);
            }
        }
        if (alreadySupportPlayer.Count > 0)
        {
            // Joins the accepting allies and the original fight group, so the strength check
            // includes the reinforcements.
            List<BattlePlayer> blueTeamAfterSupportGroup = new List<BattlePlayer>();
            foreach (var each in alreadySupportPlayer)
            {
                blueTeamAfterSupportGroup.Add(each);
            }
            foreach (var each in requestSupportBattleGroup)
            {
                blueTeamAfterSupportGroup.Add(each);
            }
            // The inverse turns the ratio into own kill time over enemy kill time, so help is sent
            // only when this falls below fightValue. Example: a ratio of 2 gives 0.5.
            if (1.0f / getBattleGroupAceTimeVS(blueTeamAfterSupportGroup) < fightValue)
            {
                foreach (var each in alreadySupportPlayer)
                {
                    each.heroSupport.startSupport();
                }
            }
        }
    }

    public bool receiveSupport(List<BattlePlayer> _supportBattleGroup, BattlePlayer _supportTarget)
    {
        if (player.isDie)
        {
            return false;
        }
        if (player.state != fsmState.battle)
        {
            return false;
        }
        bool result = BattleMath.isResponseSupport(this.player);
        if (!result)
        {
            return false;
        }
        // The group and target are stored before the cost checks, so they are overwritten even
        // when this hero ends up declining.
        this.supportBattleGroup = _supportBattleGroup;
        this.supportTarget = _supportTarget;
        int enemyCount = 0;
        foreach (var group in supportBattleGroup)
        {
            if (group.team_type != player.team_type)
            {
                enemyCount++;
            }
        }
        // Reward counts only enemies in the group. Example: 2 enemies, bonus 300 and assist
        // parameter 0.5 give 900.
        float supportIncome = enemyCount * BattleManage.hero_slayer_bonus *
                              (1 + BattleManage.assists_kill_hero_bonus_parameter);

        float moveToAttackTime = player._battleMove.getMoveTime(supportTarget.transform.position);
        // Travel time is doubled and priced at the hero's income loss per unit of time from
        // countOneLossIncome.
        float supportMoneyCost = moveToAttackTime * 2 *
                                 player.heroGank.countOneLossIncome(player);

        float supportTime = getAceEnemyTime(supportBattleGroup);
        // Both tests must pass: the reward must beat the cost by more than supportIncomeValue, and
        // the hero must arrive within moveTimeValue of the time allies need to kill the enemies.
        if (supportIncome / supportMoneyCost > supportIncomeValue &&
            moveToAttackTime < supportTime * moveTimeValue)
        {
            return true;
        }
        return false;
    }

    public void startSupport()
    {
        player.changeState(fsmState.support);
        player.battleEffect.showSupportText();
        BattleTools.debugLog(player.gameObject.name + " 开始支援=>" + supportTarget.gameObject.name,
            logType.BattleSupport);
    }

    /// <summary>
    /// The kill time for a side is the other side's total hero blood divided by this side's summed
    /// estimateAttack. Attack counts all units, but blood counts only heroes. Example: blue attack
    /// 100 against red hero blood 1000 gives 10; red attack 50 against blue blood 1000 gives 20;
    /// for a blue hero the result is 20/10 = 2.
    /// </summary>
    public float getBattleGroupAceTimeVS(List<BattlePlayer> group)
    {
        Dictionary<teamType, battleGroupTeamInfo> battleGroupTeamDic =
            new Dictionary<teamType, battleGroupTeamInfo>();
        battleGroupTeamDic.Add(teamType.blue, new battleGroupTeamInfo(teamType.blue, 0));
        battleGroupTeamDic.Add(teamType.red, new battleGroupTeamInfo(teamType.red, 0));
        foreach (var player in group)
        {
            // This writes estimateAttack onto each group member as a side effect: attackLevel
            // scaled by the remaining blood fraction.
            player.estimateAttack = player.attackLevel * (player.blood / player.bloodInit);
            battleGroupTeamDic[player.team_type].unitsCount++;
            battleGroupTeamDic[player.team_type].allAttack += player.estimateAttack;
            if (player.isHero())
            {
                battleGroupTeamDic[player.team_type].allBlood += player.blood;
            }
        }
        battleGroupTeamDic[teamType.blue].aceEnemyTime =
            battleGroupTeamDic[teamType.red].allBlood / battleGroupTeamDic[teamType.blue].allAttack;
        battleGroupTeamDic[teamType.red].aceEnemyTime =
            battleGroupTeamDic[teamType.blue].allBlood / battleGroupTeamDic[teamType.red].allAttack;

        float currentValue = battleGroupTeamDic[teamType.blue].aceEnemyTime;
        float enemyValue = battleGroupTeamDic[teamType.red].aceEnemyTime;
        // The ratio is always expressed from this hero's team, whichever colour it is.
        if (player.team_type == teamType.red)
        {
            currentValue = battleGroupTeamDic[teamType.red].aceEnemyTime;
            enemyValue = battleGroupTeamDic[teamType.blue].aceEnemyTime;
        }

        float winValue = enemyValue / currentValue;
        return winValue;
    }
    
    /// <summary>
    /// Estimates how long the hero's side needs to kill every enemy in the group. Each ally's
    /// common damage is averaged over all enemies, those averages are summed, and total enemy blood
    /// is divided by the sum. Example: averages 50 and 30 against 800 enemy blood give 10.
    /// </summary>
    public float getAceEnemyTime(List<BattlePlayer> group)
    {
        Stopwatch sw = new Stopwatch();
        float str = 0.0f;
        float allEnemyDamage = 0.0f;
        foreach (var me in group)
        {
            if (me.team_type != player.team_type)
            {
                continue;
            }
            int enemyCount = 0;
            float averageEnemyDamage = 0.0f;
            foreach (var enemy in group)
            {
                if (enemy.team_type == player.team_type)
                {
                    continue;
                }
                averageEnemyDamage +=
                    BattleManage.calculateDamage(me, enemy, damageType.common).damage;
                enemyCount++;
            }
            averageEnemyDamage /= enemyCount;
            allEnemyDamage += averageEnemyDamage;
        }
        float enemyBlood = 0;
        foreach (var enemy in group)
        {
            if (enemy.team_type == player.team_type)
            {
                continue;
            }
            enemyBlood += enemy.blood;
        }
        str = enemyBlood / allEnemyDamage;
        return str;
    }
}
