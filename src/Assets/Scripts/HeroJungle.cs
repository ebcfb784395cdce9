/*
 * Runs the jungler's decisions on a one-second tick, driven by update. Each tick it may pull the
 * hero out of jungling, into a lane where at least three allied heroes are counted by
 * getSelfWayHeroPassMidCount or where an enemy outer tower is dead. Otherwise it steers toward the
 * most valuable monster. Once no monster on the hero's own side is alive, it walks to the nearest
 * back-gank point. getMaxValueMonster stores its pick on the player, and the enemy jungler's
 * instance reads it so the two don't chase the same monster.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

[Serializable]
public class HeroJungle
{
    /// <summary>
    /// Starts true only if the player is a jungler when constructed. inToJungleStatus and
    /// outJungleStatus switch it later.
    /// </summary>
    public bool jungleStatus;
    /// <summary>
    /// True while the jungler stands within 0.1 units of the nearest back-gank point. HeroPoke
    /// reads it on enemy junglers to leave them out of poke targets.
    /// </summary>
    public bool backGankStatus;
    public bool isAttackWaySoldiers;
    public bool activeAttackWay;
    BattlePlayer player;
    float updateTime;
    /// <summary>
    /// Seconds between decision ticks. updateTime starts at 0, so the first update call runs
    /// checkUpdate at once.
    /// </summary>
    float updateInterval = 1.0f;
    Vector3 nearestBackGankPos = new Vector3();
    bool isAnyAliveMonster = true;

    public HeroJungle(BattlePlayer _player)
    {
        this.player = _player;
        if (player.isJungle())
        {
            jungleStatus = true;
        }
    }

    public BattlePlayer enemyJunglePlayer
    {
        get
        {
            if (player.team_type == teamType.blue)
            {
                return BattleManage.singleton.RedJunglePlayer;
            }
            return BattleManage.singleton.BlueJunglePlayer;
        }
    }

    public void update()
    {
        checkTime();
    }

    public void checkTime()
    {
        // Counts down by frame time and resets to the full interval rather than carrying the
        // overshoot, so ticks drift slightly later than one second apart.
        updateTime -= Time.deltaTime;
        if (updateTime <= 0)
        {
            updateTime = updateInterval;
            checkUpdate();
        }
    }

    void checkUpdate()
    {
        if (!jungleStatus)
        {
            backGankStatus = false;
            player.battleEffect.showBackGankEffect(backGankStatus);
            return;
        }
        if (player.isFreeStatus())
        {
            // outJungleStatus may fire here, but the rest of this tick still runs with
            // jungleStatus already false.
            checkGotoHelpPush();
        }
        // Don't redirect a jungler that is in isXieFangBaoHu or already targeting a hero.
        if (player.heroFight.isXieFangBaoHu() || player.attackTarget != null && player.attackTarget.isHero())
        {
            return;
        }
        if (player.isFreeStatus())
        {
            moveToMaxValueTarget();
        }
        // This tests the hero's role, not jungleStatus.
        if (player.isJungle())
        {
            isAnyAliveMonster = checkAnyAliveMonster();
            // With every own-side monster dead, the jungler first tries to leave for a lane with a
            // dead enemy outer tower, and only otherwise heads for a back-gank point.
            if (!isAnyAliveMonster)
            {
                if (!checkEnemyOuterTowerDamagedWayType())
                {
                    moveToNearestBackGankPoint();
                    if (Vector3.Distance(nearestBackGankPos, player.transform.position) < 0.1f)
                    {
                        backGankStatus = true;
                    }
                    else
                    {
                        backGankStatus = false;
                    }
                }
            }
            else
            {
                backGankStatus = false;
            }
            // The effect is refreshed every tick so it tracks backGankStatus, including the reset
            // to false.
            player.battleEffect.showBackGankEffect(backGankStatus);
        }
    }

    bool checkAnyAliveMonster()
    {
        foreach (BattlePlayer battlePlayer in BattleManage.singleton.allMonsters)
        {
            // Only monsters whose monster_team_type matches the hero's team count, so enemy-side
            // camps never keep the jungler in the jungle.
            if (battlePlayer.isAlive() && battlePlayer.monster_team_type == player.team_type)
            {
                return true;
            }
        }
        return false;
    }

    void moveToNearestBackGankPoint()
    {
        // If no point lies closer than 9999 units, or the list is empty, the previous
        // nearestBackGankPos is reused.
        float distance = 9999.0f;
        foreach (Transform transform in BattleManage.singleton.backGankPoints)
        {
            float tempDistance = Vector3.Distance(transform.position, player.transform.position);
            if (tempDistance < distance)
            {
                distance = tempDistance;
                nearestBackGankPos = transform.position;
            }
        }
        player._battleMove.appointPos = nearestBackGankPos;
    }

    public bool isInJungleStatus()
    {
        return jungleStatus;
    }

    public void inToJungleStatus()
    {
        jungleStatus = true;
        activeAttackWay = false;
        player.attack_way_type = wayType.none;
    }

    public void outJungleStatus(wayType attackWayType)
    {
        jungleStatus = false;
        isAttackWaySoldiers = false;
        player.attack_way_type = attackWayType;
    }

    public BattlePlayer getMaxValueMonster()
    {
        BattlePlayer maxValueMonster = null;
        float maxValue = 0;
        foreach (var monster in BattleManage.singleton.allMonsters)
        {
            // Both dragon types are never picked as jungle targets.
            if (monster.monster_type == monsterType.bigDragon || monster.monster_type == monsterType.smallDragon)
            {
                continue;
            }
            // Skips whatever the enemy jungler last chose, so the two junglers spread over
            // different camps.
            if (enemyJunglePlayer.maxValueMonsterTarget == monster)
            {
                continue;
            }
            // Enemy-side monsters are skipped when reaching them would pass close to a living
            // enemy tower. Own-side monsters are never filtered this way.
            if (monster.monster_team_type != player.team_type && checkIsPassEnemyTower(monster))
            {
                continue;
            }
            if (monster.isAlive())
            {
                float monsterValue = player._battleMove.getMoveValue(monster);
                // maxValue starts at 0, so a monster needs a strictly positive move value to be
                // chosen. If none has one, the result and maxValueMonsterTarget are null.
                if (monsterValue > maxValue)
                {
                    maxValue = monsterValue;
                    maxValueMonster = monster;
                }
            }
        }
        player.maxValueMonsterTarget = maxValueMonster;
        return maxValueMonster;
    }

    /// <summary>
    /// Treats the path as risky when an alive enemy tower is closer to the midpoint than the full
    /// hero-to-monster distance. Example: hero (0,0), monster (10,0) gives midpoint (5,0) and
    /// distance 10. A tower at (5,8) is 8 from the midpoint, so the result is true.
    /// </summary>
    bool checkIsPassEnemyTower(BattlePlayer monster)
    {
        Vector2 middlePos = new Vector2((player.pos.x + monster.pos.x) / 2, (player.pos.y + monster.pos.y) / 2);
        float distanceMonster = Vector2.Distance(player.pos, monster.pos);
        foreach (var structure in BattleManage.singleton.allStructures)
        {
            if (structure.isTower() && structure.isAlive() && structure.team_type != player.team_type)
            {
                float tempDistance = Vector2.Distance(structure.pos, middlePos);
                if (tempDistance < distanceMonster)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void moveToMaxValueTarget()
    {
        BattlePlayer maxValueTarget = getMaxValueMonster();
        if (maxValueTarget != null)
        {
            player._battleMove.appointPos = maxValueTarget.transform.position;
        }
    }

    /// <summary>
    /// For each lane whose enemy outer tower is dead, it collects getSelfOutermostTowerLeastBarrack
    /// from that tower. It then sends the jungler to the lane of the nearest collected structure,
    /// sets activeAttackWay and returns true.
    /// </summary>
    bool checkEnemyOuterTowerDamagedWayType()
    {
        List<BattlePlayer> outerTowers = new List<BattlePlayer>();
        teamType enemyTeam = player.enemyTeamType;
        foreach (wayType type in BattleManage.way3List)
        {
            BattlePlayer wayOuterTower = BattleManage.singleton.getStructureByType(enemyTeam, structureType.outerTower,
                type);
            if (!wayOuterTower.isAlive())
            {
                var outermostLeastBarrack = wayOuterTower.battleAttackWay.getSelfOutermostTowerLeastBarrack();
                outerTowers.Add(outermostLeastBarrack);
            }
        }
        if (outerTowers.Count > 0)
        {
            float distance = 9999.0f;
            BattlePlayer nearestOuterTower = null;
            foreach (var outerTower in outerTowers)
            {
                float temp = Vector3.Distance(player.transform.position, outerTower.transform.position);
                if (temp < distance)
                {
                    distance = temp;
                    nearestOuterTower = outerTower;
                }
            }
            activeAttackWay = true;
            outJungleStatus(nearestOuterTower.way_type);
            return true;
        }
        return false;
    }

    void checkGotoHelpPush()
    {
        // Leaves for the first lane, in dictionary enumeration order, that reports three or more
        // allied heroes.
        Dictionary<wayType, int> wayPassMidCounts = BattleManage.singleton.getSelfWayHeroPassMidCount(player.team_type);
        foreach (var pair in wayPassMidCounts)
        {
            if (pair.Value >= 3)
            {
                outJungleStatus(pair.Key);
                break;
            }
        }
    }
}
