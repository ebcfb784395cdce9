/*
 * Decides, for one battle unit, when to start, join, accept or leave a fight. update counts down
 * two timers: every 0.5 s checkFight runs the assist, retreat and fight-start checks, and every 1
 * s updateMaxThreatPlayer refreshes the threat target and rebuilds battleGroup from live units
 * near the midpoint between the unit and that target. Decisions compare each side's time to wipe
 * out the other (getBattleGroupAceTimeVS) with strategy coefficients. When that comparison is
 * poor, battleGroup goes to HeroGank.callGank instead. An initiator calls isAcceptFight on its
 * target's HeroFight, which overwrites the target's battleGroup; fight status is simply the attack
 * FSM state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class HeroFight
{
    /// <summary>
    /// The unit whose FSM state, targets and buffs every decision here reads and changes.
    /// </summary>
    private BattlePlayer player;
    /// <summary>
    /// Countdown to the next checkFight; it starts at 0, so the first update runs the check at
    /// once.
    /// </summary>
    private float time;
    /// <summary>
    /// Countdown to the next updateMaxThreatPlayer; it also starts at 0.
    /// </summary>
    private float changeMaxThreatPlayerTime;
    private float interval = 0.5f;
    private float changeMaxThreatPlayerInterval = 1;
    /// <summary>
    /// Public and shared: isAcceptFight on another unit replaces that unit's list with this one's
    /// entries, and callGank receives this list object itself.
    /// </summary>
    public List<BattlePlayer> battleGroup = new List<BattlePlayer>();
    /// <summary>
    /// Multiplier on view_radius that gives the battle-group radius around the midpoint.
    /// </summary>
    private float battleGroupRangeScale = 1.5f;
    /// <summary>
    /// Assist-protection timer: checkViewFriendIsFight sets it to 1, update lowers it every frame,
    /// and isXieFangBaoHu reads it.
    /// </summary>
    private float xiefangBaohuTime;

    public HeroFight(BattlePlayer _player)
    {
        player = _player;
    }

    /// <summary>
    /// 发起战斗系数
    /// </summary>
    public float fightValue
    {
        // Upper bound on the wipe-time ratio for starting a fight. Blue units index
        // strategyFightValues with the 1-based attackStrategy (strategy 1 reads index 0); red
        // units always read index 1.
        get
        {
            if (player.team_type == teamType.blue)
            {
                return BattleManage.strategyFightValues[BattleManage.singleton.attackStrategy - 1];
            }
            else
            {
                return BattleManage.strategyFightValues[1];
            }
        }
    }

    /// <summary>
    /// 应战系数
    /// </summary>
    public float retreatValue
    {
        // Chosen from strategyRetreatValues in the same way; a die-time ratio below this value
        // means retreat or refuse the fight.
        get
        {
            if (player.team_type == teamType.blue)
            {
                return BattleManage.strategyRetreatValues[BattleManage.singleton.attackStrategy - 1];
            }
            else
            {
                return BattleManage.strategyRetreatValues[1];
            }
        }
    }

    public void update()
    {
        // Each timer is reset to its interval, not advanced by it, so a long frame triggers each
        // check at most once.
        time -= Time.deltaTime;
        changeMaxThreatPlayerTime -= Time.deltaTime;
        xiefangBaohuTime -= Time.deltaTime;
        if (time <= 0)
        {
            time = interval;
            checkFight();
        }

        if (changeMaxThreatPlayerTime <= 0)
        {
            changeMaxThreatPlayerTime = changeMaxThreatPlayerInterval;
            updateMaxThreatPlayer();
        }
    }

    public void checkFriendFightArea()
    {
    }

    public void updateMaxThreatPlayer()
    {
        // When the target is cleared, an attacking unit goes idle. resetBattleGroup is reached
        // only with a non-null target, because it needs the target's position for the midpoint.
        player.setMaxThreatPlayer();
        if (player.potentialAttackTarget == null)
        {
            if (isInFightStatus())
            {
                outFightStatus();
            }
            return;
        }

        resetBattleGroup();
    }

    public void checkFight()
    {
        // Dead units, units that cannot attack, and units in tp state skip every check. Order
        // matters: helping a fighting ally can put the unit into attack first, which keeps the
        // fight-start branch below from running.
        if (player.isDie == true
            || player._battleAttack.canAttack == false
            || player.state == fsmState.tp)
        {
            return;
        }

        checkViewFriendIsFight();
        checkRetreatInFight();


        if (isInFightStatus() == false && player.potentialAttackTarget != null)
        {
            // With a poor wipe-time ratio the unit does not fight; it asks an allied jungle unit
            // to gank the target instead.
            if (isTeamWillWin())
            {
                tryStartFight();
            }
            else
            {
                player.heroGank.callGank(battleGroup, player.potentialAttackTarget);
            }
        }
    }

    /// <summary>
    /// 战斗中是否需要撤退
    /// </summary>
    private void checkRetreatInFight()
    {
        //撤退状态 根据影响自身感知的总和添加debuff
        if (player.state == fsmState.retreat && player.battleBuff.isHaveBuff(BattleBuff.jingyaId) == false)
        {
            // While retreating without the jingya buff, every live enemy whose potential target is
            // this unit counts as a pursuer. Each pursuer deepens the retreat slowdown.
            bool isInEnemyView = false;
            int viewUnitsCount = 0;
            //感知增加debuff
            float senseSum = 0;
            foreach (BattlePlayer p in BattleManage.singleton.allHeros)
            {
                if (p.team_type != player.team_type && p.isAlive() && p.potentialAttackTarget == player)
                {
                    viewUnitsCount++;
                    isInEnemyView = true;

                    float senseThreat = p.battleAttribute.sense;
                    float senseSelf = player.battleAttribute.sense;
                    if (senseThreat > senseSelf)
                    {
                        // A pursuer with higher sense adds between 0.05 and 0.1. Example: sense
                        // 150 against 50 gives 0.05 × (1 + 100/200) = 0.075. Equal or lower sense
                        // adds nothing.
                        senseSum += 0.05f * (1 + (senseThreat - senseSelf) / (senseThreat - senseSelf + 100));
                    }
                }
            }

            // Only a retreat buff the unit already has is rewritten. Positive escape-slow values
            // from every pursuer are added on top.
            if (viewUnitsCount > 0 && player.battleBuff.isHaveBuff(BattleBuff.retreatBuffId))
            {
                float enemyEscapeReduceSpeedSum = 0f;
                foreach (BattlePlayer p in BattleManage.singleton.allHeros)
                    {
                        if (p.team_type != player.team_type && p.isAlive() && p.potentialAttackTarget == player)
                        {
                            float escapeRate = p.battleBuff.getBuffValue(BuffType.EscapeReduceSpeed_p);
                            if (escapeRate > 0)
                            {
                                enemyEscapeReduceSpeedSum += escapeRate;
                            }
                        }
                    }
                float unitsRetreatRate = 0.15f;
                BattleSkill skill = player.tacticSkill.getHaveSkill(70);
                if (skill != null)
                {
                    unitsRetreatRate = 0.075f;
                }
                // Example: two pursuers, senseSum 0.075, no escape-slow values and a rate of 0.15
                // give −0.075 − 0.15 − 0.15 = −0.375. Skill 70 halves the per-pursuer rate to
                // 0.075.
                float maxRetreatValue = -senseSum - enemyEscapeReduceSpeedSum - unitsRetreatRate - unitsRetreatRate * (viewUnitsCount - 1);

                // Caps the slowdown so the MoveSpeed value never goes below −0.9.
                if (maxRetreatValue < -0.9f)
                {
                    maxRetreatValue = -0.9f;
                }
                player.battleBuff.addBuff(BattleBuff.retreatBuffId, BuffType.MoveSpeed, maxRetreatValue, BattleBuff.foreverTime);
            }
            //如果不是被他人威胁就可以解除战斗
            if (isInEnemyView == false && player.isNotInEnemyHeroView(1.2f) == true)
            {
                // With no pursuer and isNotInEnemyHeroView(1.2f) true, the unit goes idle and
                // skips the in-fight check. Otherwise a fit unit that can still win turns back to
                // attack.
                outFightStatus();
                return;
            }
            else if (player.potentialAttackTarget != null && checkRetreat() == false && checkMineBloodCanAttack() == true && isTeamWillWin() == true)
            {
                //回去，
                player.changeState(fsmState.attack);
            }
        }

        //战斗中检测是否需要撤退
        if (player.state == fsmState.attack && player.potentialAttackTarget != null)
        {
            // This check also runs right after a retreating unit turns back to attack above, so
            // that return can be reversed within the same call.
            checkRetreat();
        }
    }

    /// <summary>
    /// 发起方是否可以反杀
    /// </summary>
    /// <returns></returns>
    public bool checkEnemyBloodCanBackAttack()
    {
        // Compares health fractions: a target at 0.3 against own 0.5 returns true. Without a
        // target the answer is false.
        BattlePlayer bp = player.potentialAttackTarget;
        if (bp == null)
        {
            return false;
        }
        BattleTools.debugLog(bp.gameObject.name + "当前血量:" + bp.blood / bp.bloodInit + player.gameObject.name + "我的血量:" + player.blood / player.bloodInit, logType.Default);
        if (bp.blood / bp.bloodInit < player.blood / player.bloodInit)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否可以反杀
    /// </summary>
    /// <returns></returns>
    public bool checkMineBloodCanAttack()
    {
        // Health above a quarter of initial health counts as fit to fight; exactly 25% does not.
        if (player.blood / player.bloodInit > 0.25f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测是否发起战斗的时候是否会可以进入战斗状态
    /// </summary>
    public void checkViewEnmeyIsFight()
    {
        // Every live enemy in view that is already attacking, while this unit has a potential
        // target, pulls the unit into attack if it is fit, and into retreat if it is not.
        if (isInFightStatus())
        {
            return;
        }
        foreach (BattlePlayer p in BattleManage.singleton.allHeros)
        {
            if (p.isAlive() && p.team_type != player.team_type//不是队友
                && player.isTargetInView(p)//在范围内
                && p.heroFight.isInFightStatus()//正在战斗中
                && player.potentialAttackTarget)//有要攻击的目标
            {
                //检测自身血量，进行撤退
                if (checkMineBloodCanAttack() == true)
                {
                    intoFightStatus();
                }
                else
                {
                    BattleTools.debugLog(player.gameObject.name + "处于战区，但是血量不健康，得怂！！！！！！！！！！！！！！！！！！！！！！！！！！！！！！", logType.Default);
                    player.changeState(fsmState.retreat);
                }
            }
        }
    }

    /// <summary>
    /// 是否3过9撤退
    /// </summary>
    public bool checkRetreat()
    {
        // dieTime1 is how long this unit survives group members targeting it. dieTime2 is how long
        // its target survives group members on that same target, leaving out idle jungle units.
        // For example, 3 s against 6 s gives 0.5, which retreats when retreatValue is above 0.5.
        List<BattlePlayer> myFightBps = new List<BattlePlayer>();
        foreach (BattlePlayer bp in battleGroup)
        {
            if (bp.potentialAttackTarget == player)
            {
                myFightBps.Add(bp);
            }
        }
        float dieTime1 = BattleMath.getDieTime(player, myFightBps);
        myFightBps.Clear();
        foreach (BattlePlayer bp in battleGroup)
        {
            if (bp.potentialAttackTarget == player.potentialAttackTarget)
            {
                if (bp.isJungle() && bp.state == fsmState.idle)
                {
                    continue;
                }
                myFightBps.Add(bp);
            }
        }
        float dieTime2 = BattleMath.getDieTime(player.potentialAttackTarget, myFightBps);
        if (dieTime1 / dieTime2 < retreatValue)
        {
            player.changeState(fsmState.retreat);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 发起方的 战斗组
    /// </summary>
    public void resetBattleGroup()
    {
        // Example: the unit is at (0,0) and its target at (4,0), so the midpoint is (2,0); a
        // view_radius of 3 collects live units within 4.5 of it.
        battleGroup.Clear();
        float xx = (player.pos.x + player.potentialAttackTarget.pos.x) / 2f;
        float yy = (player.pos.y + player.potentialAttackTarget.pos.y) / 2f;
        Vector2 zhongjian = new Vector2(xx, yy);
        foreach (BattlePlayer p in BattleManage.singleton.allHeros)
        {
            if (p.isAlive())
            {
                float distance = Vector2.Distance(zhongjian, p.pos);
                // Both teams, the unit itself and its target all qualify if they are alive and in
                // range.
                if (distance <= player.view_radius * battleGroupRangeScale)
                {
                    battleGroup.Add(p);
                }
            }
        }
    }

    private bool isTeamWillWin()
    {
        // A ratio below fightValue means the own side wipes the enemy sufficiently faster than it
        // is wiped.
        if (getBattleGroupAceTimeVS() < fightValue)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 尝试战斗，如果对方接受战斗才邀请他人加入战斗
    /// </summary>
    private void tryStartFight()
    {
        //尝试战斗，给对方发出邀请加入战斗请求，如果决定战斗，通知其他人加入战斗
        BattlePlayer target = player.potentialAttackTarget;
        //是否发送战斗邀请
        if (sendFightWarn(target, battleGroup) == true)
        {
            // Only the initiator plays the enter-fight effect; the accepting target enters
            // quietly.
            intoFightStatus(true);
        }
    }

    //发送战斗
    private bool sendFightWarn(BattlePlayer target, List<BattlePlayer> sendBattleGroup)
    {
        if (target.heroFight.isAcceptFight(sendBattleGroup) == true)
        {
            //战斗发起人，被邀请人接受战斗
            BattleTools.debugLog(player.gameObject.name + "发起战斗，对方" + target.gameObject.name + "应战了", logType.BattleFight);
            return true;
        }
        else
        {
            BattleTools.debugLog(player.gameObject.name + "发起战斗，对方" + target.gameObject.name + "撤退了", logType.BattleFight);
            return false;
        }
    }

    /// <summary>
    /// 接受战斗 需要检测3 * 3 
    /// </summary>
    /// <returns></returns>
    public bool isAcceptFight(List<BattlePlayer> sendBattleGroup)
    {
        // Runs on the target's HeroFight. Copying the sender's group makes the wipe-time ratio
        // below be computed from the target's side.
        battleGroup.Clear();
        foreach (BattlePlayer p in sendBattleGroup)
        {
            battleGroup.Add(p);
        }
        BattleTools.debugLog("是否应战：" + (1.00f / getBattleGroupAceTimeVS()) + "  retreatValue:" + retreatValue, logType.BattleFight);
        // From the target's side, 1/ratio is the initiators' wipe time over the target side's. If
        // initiators need 4 s and the target side 10 s, the value is 0.4, which refuses when
        // retreatValue is 0.5.
        if (1.00f / getBattleGroupAceTimeVS() < retreatValue)
        {
            foreach (BattlePlayer p in battleGroup)
            {
                if (p.isHero() && p.team_type == player.team_type)
                {
                    BattleTools.debugLog(p.gameObject.name + "不应战，撤退！", logType.BattleFight);
                    // Every same-team hero in the copied group retreats, not only this unit.
                    p.changeState(fsmState.retreat);
                }
            }
            return false;
        }
        else
        {
            BattleTools.debugLog(player.gameObject.name + "应战！！！！！！！！！！！！！", logType.BattleFight);
            intoFightStatus(false);
            return true;
        }
    }


    /// <summary>
    /// 计算 双方击毁对方时间 (英雄战斗)
    /// </summary>
    /// <returns></returns>
    public float getBattleGroupAceTimeVS()
    {
        // Fresh per-team accumulators on every call; nothing carries over between calls.
        Dictionary<teamType, battleGroupTeamInfo> dic = new Dictionary<teamType, battleGroupTeamInfo>();
        dic.Add(teamType.blue, new battleGroupTeamInfo(teamType.blue));
        dic.Add(teamType.red, new battleGroupTeamInfo(teamType.red));

        foreach (BattlePlayer bp in battleGroup)
        {
            // Alive allies other than this unit that have no potential target take no part in this
            // fight. Enemy jungle units in backGankStatus are left out as well.
            if (bp.isAlive() && bp.team_type == player.team_type && bp != player && bp.potentialAttackTarget == null)
            {
                continue;//我方不是这场战斗的单位，不算进来
            }
            else if (bp.isAlive() && bp.team_type != player.team_type && bp != player && bp.isJungle() && bp.heroJungle.backGankStatus)
            {
                continue;//正在被Gank的野怪
            }

            // estimateAttack is written onto each unit itself, so the value stays on those units
            // after this call.
            bp.estimateAttack = bp.attackLevel;

            //加入敬畏buff，设置为0
            if (bp.battleBuff.isHaveBuff(BattleBuff.jingyaId))
            {
                bp.estimateAttack = 0;
            }

            dic[bp.team_type].unitsCount++;
            dic[bp.team_type].allAttack += bp.estimateAttack;
            // Attack counts every included unit, but health counts only heroes. Non-hero units
            // speed up their side's kills without adding health for the other side to remove.
            if (bp.isHero())
            {
                dic[bp.team_type].allBlood += bp.blood;
            }
        }

        //计算我方单位攻击意义上对方全员需要的时间
        dic[teamType.blue].aceEnemyTime = dic[teamType.red].allBlood / dic[teamType.blue].allAttack;
        dic[teamType.red].aceEnemyTime = dic[teamType.blue].allBlood / dic[teamType.red].allAttack;

        //计算趋近值
        dic[teamType.blue].averageRetreatTime += dic[teamType.blue].allRetreatTime / dic[teamType.blue].unitsCount;
        dic[teamType.red].averageRetreatTime += dic[teamType.red].allRetreatTime / dic[teamType.red].unitsCount;

        dic[teamType.blue].killTate = dic[teamType.red].averageRetreatTime / dic[teamType.blue].aceEnemyTime;
        dic[teamType.red].killTate = dic[teamType.blue].averageRetreatTime / dic[teamType.red].aceEnemyTime;


        // lessTime is always the own side's time to wipe the enemy, and moreTime the enemy's time
        // to wipe the own side. With blue at 5 s and red at 10 s, a blue unit gets 0.5 and a red
        // unit gets 2. The result uses only these two times.
        float lessTime = dic[teamType.blue].aceEnemyTime;
        float moreTime = dic[teamType.red].aceEnemyTime;
        if (player.team_type == teamType.red)
        {
            lessTime = dic[teamType.red].aceEnemyTime;
            moreTime = dic[teamType.blue].aceEnemyTime;
        }

        //计算战斗比值（趋近比值压根不用用，就是比击杀时间）**********
        float value = lessTime / moreTime;

        return value;
    }


    //得到自己的死亡时间 （单人vs）旧版本
    public float getDieTimeVSOLD(BattlePlayer target)
    {
        // Sums attackLevel of the units attacking each side. Zero sums are floored at 0.0001 so
        // the divisions stay finite. The result is the target's survival time over this unit's, so
        // a value above 1 means this unit outlasts its target.
        List<BattlePlayer> myFightBps = getTargetSelfPlayerList();
        List<BattlePlayer> targetFightBps = target.heroFight.getTargetSelfPlayerList();
        float myAttackLevel = 0;
        float targetAttackLevel = 0;
        foreach (BattlePlayer p in myFightBps)
        {
            myAttackLevel += p.attackLevel;
        }
        foreach (BattlePlayer p in targetFightBps)
        {
            targetAttackLevel += p.attackLevel;
        }
        if (myAttackLevel == 0)
        {
            myAttackLevel = 0.0001f;
        }
        if (targetAttackLevel == 0)
        {
            targetAttackLevel = 0.0001f;
        }
        //我方存活时间（多少秒后会被打掉）
        float dieTime1 = player.blood / myAttackLevel;
        float dieTime2 = target.blood / targetAttackLevel;

        //毁灭时间
        float retreatRate = dieTime2 / dieTime1;
        return retreatRate;
    }

    public List<BattlePlayer> getTargetSelfPlayerList()
    {
        List<BattlePlayer> bps = new List<BattlePlayer>();
        foreach (BattlePlayer p in BattleManage.singleton.allHeros)
        {
            // Enemy units from allHeros and enemy towers count, but each only if its attackTarget
            // is this unit and it can attack it now.
            if (p.team_type != player.team_type && p.attackTarget == player && p._battleAttack.canDoAttackTarget(player))
            {
                bps.Add(p);
            }
        }
        foreach (BattlePlayer bp in BattleManage.singleton.allStructures)
        {
            if (bp.team_type != player.team_type && bp.attackTarget == player && bp.isTower() && bp._battleAttack.canDoAttackTarget(player))
            {
                bps.Add(bp);
            }
        }
        return bps;
    }

    public bool isInFightStatus()
    {
        // Fight status is the attack state; intoFightStatus and outFightStatus switch between
        // attack and idle.
        return player.state == fsmState.attack;
    }

    public void outFightStatus()
    {
        player.changeState(fsmState.idle);
    }

    public void intoFightStatus(bool isShowEffect = false)
    {
        // Returning early keeps repeated calls from restarting the state or replaying the effect.
        if (isInFightStatus() == true)
        {
            return;
        }

        player.changeState(fsmState.attack);
        if (isShowEffect)
        {
            player.battleEffect.showIntoFightEffect();
        }
    }

    public List<BattlePlayer> getCurrentBattleGroup()
    {
        // Returns the live list, so callers see later rebuilds and clears.
        return battleGroup;
    }


    #region 协防保护

    /// <summary>
    /// 如果友军正在战斗，就去帮忙，同时不需要撤退
    /// </summary>
    public void checkViewFriendIsFight()
    {
        if (isInFightStatus())
        {
            // While fighting, the protection timer is kept refreshed to 1 s.
            xiefangBaohuTime = 1f;
            return;
        }

        foreach (BattlePlayer p in BattleManage.singleton.allHeros)
        {
            // An ally qualifies if it is alive, not this unit, within xiefangquanRadiusScale ×
            // view_radius and already attacking.
            if (p.isAlive() && p != player
                && p.team_type == player.team_type//是队友
                && player.isTargetInRange(p, player.xiefangquanRadiusScale * player.view_radius)//在协防范围内
                && p.heroFight.isInFightStatus())//正在战斗中
            {
                //检测自身血量，进行撤退
                if (player.heroFight.checkMineBloodCanAttack() == true)
                {
                    // There is no break, so when several allies qualify, the last one in allHeros
                    // order sets the target; intoFightStatus acts only on the first.
                    player.potentialAttackTarget = p.potentialAttackTarget;
                    player.attackTarget = player.potentialAttackTarget;
                    xiefangBaohuTime = 1f;
                    player.heroFight.intoFightStatus();
                }
                else
                {
                    // An unfit unit near a fighting ally retreats instead of joining.
                    player.changeState(fsmState.retreat);
                }
            }
        }
    }

    /// <summary>
    /// 协防保护中
    /// </summary>
    /// <returns></returns>
    public bool isXieFangBaoHu()
    {
        // Stays true for about 1 s after the last refresh, because update lowers the timer each
        // frame.
        if (xiefangBaohuTime > 0f)
        {
            return true;
        }
        return false;
    }

    #endregion
}

/// <summary>
/// 求战斗比值中臨時存儲的字段結構體
/// </summary>
public class battleGroupTeamInfo
{
    /// <summary>
    /// Per-team totals that getBattleGroupAceTimeVS builds and discards within one call.
    /// </summary>
    public battleGroupTeamInfo(teamType _team_type, float _allAttack = 0f, int _unitsCount = 0)
    {
        team_type = _team_type;
        allAttack = _allAttack;
        unitsCount = _unitsCount;
    }

    public teamType team_type;
    //队伍总攻击
    public float allAttack;
    //队伍总数量
    public int unitsCount;

    //多少时间干掉对方的总数
    public float aceEnemyTime;

    //队伍血量
    public float allBlood = 0;
    //平均战斗撤退时间
    public float averageRetreatTime = 0;
    /// <summary>
    /// Starts at 0 and is divided by unitsCount into averageRetreatTime.
    /// </summary>
    public float allRetreatTime = 0;

    //打到对方数量除于被对方打到数量的比值,计算最终战斗与否
    public float killTate = 0;
}
