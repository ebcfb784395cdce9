/*
 * Picks what a hero attacks. A fight target from the fight helper comes first; jungle status
 * switches to nearby jungle monsters. Otherwise the hero takes the nearest visible enemy minion,
 * then decides whether the next lane structure should replace it. isTowerSafe lets a structure be
 * chosen only while enemy minions stand in its range.
 */
using UnityEngine;

/// <summary>
/// 英雄攻击控制
/// </summary>
public class HeroAttack : BattleAttack
{
    public HeroAttack ()
    {
    }

    public override BattlePlayer findTarget (BattlePlayer appointTarget = null)
    {
        BattlePlayer newTarget = null;
        // An active fight with a potential target overrides every other rule, both here and in
        // jungleFindTarget.
        if (player.heroFight.isInFightStatus() && player.potentialAttackTarget != null) {
            // 如果有交战潜在攻击目标，则返回此玩家
            newTarget = player.potentialAttackTarget;
        } else {
            // 野区攻击逻辑
            if (player.heroJungle.isInJungleStatus()) {
                return jungleFindTarget();
            }
            // 正常逻辑
            float minimum = 9999;
            // 先找敌方小兵
            foreach (BattlePlayer battlePlayer in battleManage.allPlayers) {
                if (!battlePlayer.isHero() && canAttackTarget(battlePlayer) && battlePlayer.isMinion()) {
                    float dist = Vector2.Distance(player.pos, battlePlayer.pos);
                    float viewRadius = player.view_radius;
                    if (player.state == fsmState.home) {
                        // From the home state the search radius is 1.6 times the view radius; a
                        // view radius of 5 reaches 8.
                        viewRadius *= 1.6f;
                    }
                    if (dist <= viewRadius && dist < minimum) {
                        minimum = dist;
                        newTarget = battlePlayer;
                    }
                }
            }
            // 然后找下一个要打的塔
            BattlePlayer structure = player.battleAttackWay.getNextTargetTower();
            if (isTowerSafe(structure)) {
                // 如果是兵营或水晶，则优先打水晶和兵营
                if (structure.structure_type == structureType.barrack || structure.structure_type == structureType.stronghold) {
                    newTarget = structure;
                } else if (newTarget == null) {
                    newTarget = structure;
                }
            }
            // 如果是在野区 并且 是进攻兵线，则没找到小兵也要回野区去
            if (newTarget == null && player.isJungle() && player.heroJungle.isAttackWaySoldiers) {
                player.heroJungle.inToJungleStatus();
            }
        }
        return newTarget;
    }

    /// <summary>
    /// 野区 前往兵线 状态下的野区攻击逻辑
    /// </summary>
    /// <returns>The find target.</returns>
    public BattlePlayer jungleFindTarget ()
    {
        BattlePlayer newTarget = null;
        if (player.heroFight.isInFightStatus() && player.potentialAttackTarget != null) {
            // 如果有交战潜在攻击目标，则返回此玩家
            newTarget = player.potentialAttackTarget;
        } else {
            float minimum = 9999;
            // 再找野怪
            foreach (BattlePlayer battlePlayer in battleManage.allPlayers) {
                // Dragons are skipped, so this search never picks them.
                if (battlePlayer.monster_type == monsterType.bigDragon || battlePlayer.monster_type == monsterType.smallDragon) {
                    continue;
                }
                if (!battlePlayer.isHero() && canAttackTarget(battlePlayer) && battlePlayer.isJungleMonster()) {
                    float dist = Vector2.Distance(player.pos, battlePlayer.pos);
                    // Unlike the minion search, there is no home-state range bonus here.
                    if (dist <= player.view_radius && dist < minimum) {
                        minimum = dist;
                        newTarget = battlePlayer;
                    }
                }
            }
        }
        return newTarget;
    }

    /// <summary>
    /// 塔是否安全
    /// </summary>
    /// <returns><c>true</c>, if tower safe was ised, <c>false</c> otherwise.</returns>
    /// <param name="targetStructure">Target structure.</param>
    public bool isTowerSafe (BattlePlayer targetStructure)
    {
        bool isSafe = true;
        int playerInRangeCount = 0;
        // A dead structure counts no minions, so it is never judged safe.
        if (targetStructure.isAlive()) {
            // 统计小兵和友方单位数
            foreach (BattlePlayer battlePlayer in battleManage.allPlayers) {
                // Counts living minions not on the structure's team that stand inside the
                // structure's own attack range.
                if (battlePlayer.isMinion () && battlePlayer.team_type != targetStructure.team_type && battlePlayer.isAlive() && targetStructure.isTargetInRange (battlePlayer, targetStructure.attack_radius)) {
                    playerInRangeCount++;
                }
            }
        }
        // At least one such minion is needed; with none, attacking the structure counts as unsafe.
        if (playerInRangeCount < 1) {
            isSafe = false;
        }
        return isSafe;
    }

}
