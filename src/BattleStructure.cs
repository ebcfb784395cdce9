/*
 * Runs a battle structure in the battle simulation. It configures itself from the
 * battle_structure_base row chosen by its structure_type, and each frame it grows attack and armor
 * on timers, restores health, shows its attack circle while targeting a hero, and revives if it is
 * a dead barrack. Once per second it coordinates defense: the lane's outermost own tower, or home
 * structures after a barrack falls, weighs nearby enemies against assigned allies and pulls the
 * nearest eligible heroes back. noticeYueTa makes enemy heroes fighting inside its range drop the
 * fight when the trade is poor. triggerDie pays rewards, reduces spirit, resets paths and ends the
 * battle at a stronghold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleStructure : BattlePlayer
{
    /// <summary>
    /// Set in initAtttibute; Update reads growth values from it every frame, so initAtttibute must
    /// run before the first Update.
    /// </summary>
    LitJson.JSONNode configNode;
    /// <summary>
    /// Created only for towers, so every use is guarded by isTower().
    /// </summary>
    GameObject TowerAttackCircleGO;

    public BattleStructure()
    {
    }

    /// <summary>
    /// Registers in allStructures before the base start logic runs.
    /// </summary>
    void Start()
    {
        battleManage.allStructures.Add(this);
        this.tacticSkill = new TacticSkill(this);
        base.Start();
    }
    /// <summary>
    /// Cached result of the most recent isHomeSafe check.
    /// </summary>
    public bool isHomeSafeNow = true;
    /// <summary>
    /// Countdown to the next defense check; the first check comes after one second.
    /// </summary>
    private float checkDefenseTime = 1f;

    void Update()
    {
        // Dead barracks tick respawn_time here, before the alive check below returns early. On
        // revive, respawn_time is reset to respawn_interval.
        if (!battleManage.isBattleEnd() && structure_type == structureType.barrack && isDie)
        {
            respawn_time -= Time.deltaTime;
            if (respawn_time <= 0)
            {
                respawn_time = respawn_interval;
                doRevive();
            }
        }
        if (battleManage.isBattleEnd() || !isAlive())
        {
            return;
        }
        checkDefenseCD();
        noticeYueTa();
        // Attack grows only when the row's attack_level_up is positive. Every turret_levelup_time
        // seconds it adds that float amount, capped at attackLevelMaxValue. The first step waits
        // attack_level_up_start_time plus one interval.
        if (configNode["attack_level_up"].AsFloat > 0)
        {
            attackLevelGrowTime -= Time.deltaTime;
            if (attackLevelGrowTime <= 0)
            {
                attackLevelGrowTime = BattleManage.turret_levelup_time;
                attackLevel += configNode["attack_level_up"].AsFloat;
                if (attackLevel > attackLevelMaxValue)
                {
                    attackLevel = attackLevelMaxValue;
                }
            }
        }
        if (configNode["level_armor_up"].AsFloat > 0)
        {
            armorGrowTime -= Time.deltaTime;
            if (armorGrowTime <= 0)
            {
                armorGrowTime = BattleManage.turret_levelup_time;
                armor += configNode["level_armor_up"].AsFloat;
                if (armor > armorMaxValue)
                {
                    armor = armorMaxValue;
                }
            }
        }
        // Restores bloodInit*bloodRestoreES once per second; for example, 5000 health at 0.01
        // restores 50 each second.
        if (bloodRestoreES > 0)
        {
            bloodRestoreTime -= Time.deltaTime;
            if (bloodRestoreTime <= 0)
            {
                bloodRestoreTime = 1;
                addBlood(bloodInit * bloodRestoreES);
            }
        }
        checkBloodBarIsShow();
        checkAttackHero();
        base.Update();
    }

    public override void initAtttibute()
    {
        // structure_type values start at 1 while the rows start at 0, so type 1 reads row 0.
        int typeIndex = ((int)this.structure_type) - 1;
        configNode = ConfigManage.Data["battle_structure_base"][typeIndex];
        name = configNode["structure_name"];
        defenseLevel = configNode["base_defense"].AsInt;
        bloodRestoreES = configNode["max_hp_restore"].AsFloat;
        attackLevel = configNode["base_attack"].AsInt;
        attackLevelGrowValue = configNode["attack_level_up"].AsInt;
        // The first growth step waits for the row's start time plus one full interval.
        attackLevelGrowTime = configNode["attack_level_up_start_time"].AsFloat + BattleManage.turret_levelup_time;
        attackLevelMaxValue = configNode["max_attack"].AsInt;
        armor = configNode["base_armor"].AsInt;
        armorGrowValue = configNode["level_armor_up"].AsInt;
        armorGrowTime = configNode["armor_level_up_start_time"].AsFloat + BattleManage.turret_levelup_time;
        armorMaxValue = configNode["max_armor"].AsInt;
        // attack_speed is inverted into seconds between attacks; for example, 0.8 gives 1.25.
        attack_interval = 1f / configNode["attack_speed"].AsFloat;
        attack_radius = configNode["attack_range"].AsFloat / BattleManage.yards2meter;
        view_radius = attack_radius;
        slayer_bonus = configNode["slayer_bonus"].AsInt;
        nearby_extra_bonus_average = configNode["nearby_extra_bonus_average"].AsFloat;
        nearby_extra_bonus_each = configNode["nearby_extra_bonus_each"].AsFloat;
        global_extra_bonus_each = configNode["global_extra_bonus_each"].AsFloat;
        global_reward_exp_each = configNode["global_reward_exp_each"].AsFloat;
        respawn_interval = configNode["respawn_time"].AsFloat;
        respawn_time = respawn_interval;
        // Strongholds register themselves with BattleManage under their team; strongholds and
        // barracks get fixed body radii.
        if (this.structure_type == structureType.stronghold)
        {
            if (team_type == teamType.blue)
            {
                BattleManage.singleton.blueStronghold = this;
            }
            else
            {
                BattleManage.singleton.redStronghold = this;
            }
            body_radius = 0.18f;
        }
        else if (this.structure_type == structureType.barrack)
        {
            body_radius = 0.15f;
        }
        this.attack_way_type = this.way_type;
        // bloodInit is computed before blood is filled, and the base setup runs before the blood
        // bar and attack circle are built.
        setBloodInit();
        blood = bloodInit;
        base.initAtttibute();
        this.initBloodBar();
        this.initTowerAttackCircle();
    }

    public override void triggerDie(BattlePlayer fromPlayer)
    {
        if (isTower() && team_type == teamType.red)
        {
            battleManage.ui_battle.damageEnemyTower();
        }
        float extraMoney = 0;
        int typeId = 0;
        // Only the first structure destroyed in the battle, of either team, adds
        // first_turret_extra_bonus to the shared pool and selects commentary 3.
        if (battleManage.isFirstTower)
        {
            extraMoney = BattleManage.first_turret_extra_bonus;
            typeId = 3;
            battleManage.isFirstTower = false;
        }
        // Later checks overwrite typeId, so a first highland or incisor tower announces 4 or 8
        // instead of 3 while still paying the bonus.
        if (this.structure_type == structureType.highlandTower && battleManage.isFirstHighlandTower)
        {
            battleManage.isFirstHighlandTower = false;
            typeId = 4;
        }
        if (this.structure_type == structureType.incisorTower && battleManage.isFirstIncisorTowerTower)
        {
            battleManage.isFirstIncisorTowerTower = false;
            typeId = 8;
        }
        if (typeId > 0)
        {
            battleManage.showCommentarySentence(typeId, fromPlayer, null, fromPlayer.team_type, team_type);
        }
        if (isTower())
        {
            battleManage.showSystemSentence(18, fromPlayer);
        }
        else if (this.structure_type == structureType.barrack)
        {
            battleManage.showSystemSentence(19, fromPlayer);
            // Only blue barracks are counted. When exactly three are dead, way3AllDamaged is set,
            // and triggerMatchEnd reads this flag for achievement 24.
            if (team_type == teamType.blue && !battleManage.way3AllDamaged)
            {
                int count = 0;
                foreach (BattlePlayer structureItem in battleManage.allStructures)
                {
                    if (structureItem.team_type == teamType.blue && structureItem.structure_type == structureType.barrack && structureItem.isDie)
                    {
                        count++;
                    }
                }
                if (count == 3)
                {
                    battleManage.way3AllDamaged = true;
                }
            }
        }
        if (fromPlayer.isHero() && slayer_bonus > 0)
        {
            fromPlayer.addMoney(slayer_bonus);
        }
        List<BattlePlayer> nearbyList = getNearbyEnemyHeroList();
        // The pool is split evenly among nearby enemy heroes, and each also gets the flat per-hero
        // bonus. For example, a pool of 300 with three heroes gives each 100 plus
        // nearby_extra_bonus_each.
        float fianlAverageMoney = (nearby_extra_bonus_average + extraMoney) / nearbyList.Count;
        foreach (BattlePlayer entity in nearbyList)
        {
            entity.addMoney(fianlAverageMoney);
            entity.addMoney(nearby_extra_bonus_each);
        }
        foreach (BattlePlayer entity in getAllEnemyHeroList())
        {
            entity.addMoney(global_extra_bonus_each);
            entity.addExp(global_reward_exp_each);
        }
        if (isTower())
        {
            battleManage.ui_battle.distoryTower(team_type);
        }
        bloodBar.SetActive(false);
        if (isTower())
        {
            TowerAttackCircleGO.SetActive(false);
        }
        // Barracks reduce spirit with codes 2 for their own team and 8 for the enemy; other
        // structures except strongholds use codes 3 and 7.
        if (structure_type == structureType.barrack)
        {
            battleManage.triggerReduceSpirit(2, team_type);
            battleManage.triggerReduceSpirit(8, BattleManage.getEnemyTeamType(team_type));
        }
        else if (structure_type != structureType.stronghold)
        {
            battleManage.triggerReduceSpirit(3, team_type);
            battleManage.triggerReduceSpirit(7, BattleManage.getEnemyTeamType(team_type));
        }
        // Living enemy heroes assigned to this lane re-plan their route with code 2 and may take a
        // fast teleport move toward their next target tower.
        if (structure_type == structureType.outerTower || structure_type == structureType.midTower || structure_type == structureType.barrack)
        {
            foreach (BattleHero item in battleManage.allHeros)
            {
                if (item.isAlive() && item.team_type != team_type && item.attack_way_type == way_type)
                {
                    item.battleAttackWay.resetAttackWay(2);
                    item._battleMove.checkTpMoveFast(item.battleAttackWay.getNextTargetTower());
                }
            }
        }
        // The battle ends when a stronghold falls; the argument is true when the red one falls.
        if (player_type == playerType.stronghold)
        {
            battleManage.endBattle(this.team_type == teamType.red);
        }
    }

    /// <summary>
    /// The attack circle is parented to the structure, uses the red sprite on the red team, is
    /// scaled by 1.8 for a spring, and starts hidden.
    /// </summary>
    void initTowerAttackCircle()
    {
        if (isTower())
        {
            TowerAttackCircleGO = GameObject.Instantiate<GameObject>(battleManage.TowerAttackCirclePrefab);
            TowerAttackCircleGO.transform.SetParent(this.transform, false);
            if (this.team_type == teamType.red)
            {
                TowerAttackCircleGO.transform.Find("root/fanwei").GetComponent<SpriteRenderer>().sprite = battleManage.TowerAttackCircleRedSprite;
            }
            if (this.structure_type == structureType.spring)
            {
                TowerAttackCircleGO.transform.localScale = TowerAttackCircleGO.transform.localScale * 1.8f;
            }
            TowerAttackCircleGO.SetActive(false);
        }
    }

    /// <summary>
    /// The circle is visible only while the current target is a hero.
    /// </summary>
    void checkAttackHero()
    {
        if (isTower())
        {
            if (attackTarget != null && attackTarget.isHero())
            {
                TowerAttackCircleGO.SetActive(true);
            }
            else
            {
                TowerAttackCircleGO.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Restores full health, the normal sprite and the alive flag; Update resets respawn_time.
    /// </summary>
    public override void doRevive()
    {
        bloodBar.SetActive(true);
        this.spriteRenderer.sprite = this.selfSprite;
        blood = bloodInit;
        isDie = false;
    }
    /// <summary>
    /// Once per second, refreshes home safety and then lets only one structure per lane run
    /// checkWayDefense. On a lane that is the outermost own tower. For home structures, an own
    /// barrack must be down and the structure must be the outermost tower; the empty branch means
    /// go on.
    /// </summary>
    public void checkDefenseCD()
    {
        checkDefenseTime -= Time.deltaTime;
        if (checkDefenseTime < 0)
        {
            checkDefenseTime = 1;
            checkHomeSafe();
            if (way_type == wayType.home)
            {
                if (isSelfOneBarrackBeDamaged(team_type) && battleAttackWay.getSelfOutermostTower() == this)
                {

                }
                else
                {
                    return;
                }
            }
            else if (battleAttackWay.getSelfOutermostTower() != this)
            {
                return;
            }
            checkWayDefense();
        }
    }

    /// <summary>
    /// When no enemy is near home, own heroes assigned to the home lane re-plan their route with
    /// code 3.
    /// </summary>
    private void checkHomeSafe()
    {
        bool isSafe = isHomeSafe();
        if (isSafe)
        {
            foreach (BattleHero item in battleManage.allHeros)
            {
                if (item.team_type == team_type && item.attack_way_type == wayType.home)
                {
                    item.battleAttackWay.resetAttackWay(3);
                }
            }
        }
    }

    /// <summary>
    /// Super minions score 5, remote 2, melee 1, and any other type 1.
    /// </summary>
    public int getMinionDefenseScore(BattlePlayer minion)
    {
        int score = 1;
        switch (minion.soldier_type)
        {
            case soldierType.super:
                score = 5;
                break;
            case soldierType.remote:
                score = 2;
                break;
            case soldierType.melee:
                score = 1;
                break;
        }
        return score;
    }

    /// <summary>
    /// attackRate counts enemy heroes within 3000 yards on this lane (any lane at home), and
    /// defenseRate counts living allies assigned to the lane. Minion scores add for enemies and
    /// subtract for own minions, but only at home or on an undefended lane. At home a positive
    /// score adds ceil(score/5), so 7 adds 2; on a lane a score of 5 or more adds 1. Any shortfall
    /// is requested through callDefense.
    /// </summary>
    public override void checkWayDefense()
    {
        int attackRate = 0;
        int defenseRate = 0;
        bool hasEnemyHero = false;
        float attackRange = BattleMath.yards2meter(3000);
        foreach (BattlePlayer item in battleManage.allHeros)
        {
            if (item.team_type == this.team_type && item.isAlive() && item.attack_way_type == this.way_type)
            {
                defenseRate++;
            }
        }
        int minionCount = 0;
        foreach (BattlePlayer item in battleManage.allPlayers)
        {
            if (item.isAlive() && isTargetInRange(item, attackRange))
            {
                if (way_type == wayType.home || (way_type != wayType.home && item.attack_way_type == way_type))
                {
                    if (item.isHero() && item.team_type != team_type)
                    {
                        hasEnemyHero = true;
                        attackRate++;
                    }
                    else if (item.isMinion())
                    {
                        if (way_type == wayType.home || (way_type != wayType.home && defenseRate <= 0))
                        {
                            if (item.team_type == team_type)
                            {
                                minionCount -= getMinionDefenseScore(item);
                            }
                            else
                            {
                                minionCount += getMinionDefenseScore(item);
                            }
                        }
                    }
                }
            }
        }
        if (way_type == wayType.home)
        {
            if (minionCount > 0)
            {
                int minionDefenseCount = Mathf.CeilToInt(minionCount * 1f / 5);
                attackRate += minionDefenseCount;
            }
        }
        else if (minionCount >= 5)
        {
            attackRate++;
        }
        if (structure_type == structureType.barrack || structure_type == structureType.stronghold)
        {
            if (hasEnemyHero)
            {
                // With an enemy hero present, a barrack or stronghold treats its defense as -1.
                // One enemy hero then calls two defenders.
                defenseRate = -1;
            }
        }
        if (defenseRate < attackRate)
        {
            callDefense(attackRate - defenseRate);
        }
    }

    /// <summary>
    /// Candidates are living own heroes on another lane that pass checkChangeWay. They are sorted
    /// nearest first and the first count are sent; if there are fewer candidates, all of them go.
    /// </summary>
    public void callDefense(int count)
    {
        if (count < 1)
        {
            return;
        }
        List<BattlePlayer> useableList = new List<BattlePlayer>();
        foreach (BattlePlayer item in battleManage.allHeros)
        {
            if (item.isAlive() && item.team_type == team_type && item.attack_way_type != this.way_type && checkChangeWay(item))
            {
                useableList.Add(item);
            }
        }
        useableList.Sort(delegate (BattlePlayer x, BattlePlayer y)
        {
            int ret;
            float xDis = Vector2.Distance(x.pos, this.pos);
            float yDis = Vector2.Distance(y.pos, this.pos);
            if (xDis == yDis)
            {
                ret = 0;
            }
            else if (xDis > yDis)
            {
                ret = 1;
            }
            else
            {
                ret = -1;
            }
            return ret;
        }
        );
        int submitCount = 0;
        foreach (BattlePlayer item in useableList)
        {
            if (submitCount >= count)
            {
                break;
            }
            submitHeroChangeWay(item, this.way_type);
            submitCount++;
        }
    }

    /// <summary>
    /// Blue heroes are exempt under pushStrategy 1, and blue heroes whose way_type is top are
    /// exempt under pushStrategy 3.
    /// </summary>
    public bool isIgnoreDefense(BattlePlayer hero)
    {
        if (hero.team_type == teamType.blue && battleManage.pushStrategy == 1)
        {
            return true;
        }
        else if (hero.team_type == teamType.blue && hero.way_type == wayType.top && battleManage.pushStrategy == 3)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Fighting heroes never switch. The hero's current objective is its most valuable jungle
    /// monster or the enemy's outermost tower on its lane. It switches only if this structure has
    /// the higher strategic value, or the same value and a shorter distance; an exact tie keeps the
    /// hero where it is.
    /// </summary>
    public bool checkChangeWay(BattlePlayer hero)
    {
		if (!ClubController.singleton.battleMidPushAI && isIgnoreDefense(hero))
        {
            return false;
        }
        if (hero.heroFight.isInFightStatus())
        {
            return false;
        }
        BattlePlayer otherTower = null;
        if (hero.heroJungle.isInJungleStatus())
        {
            otherTower = hero.maxValueMonsterTarget;
            // A jungling hero ignores an outer tower more than 1500 yards away.
            if (this.structure_type == structureType.outerTower && !hero.isTargetInRange(this, BattleMath.yards2meter(1500)))
            {
                return false;
            }
        }
        else
        {
            otherTower = hero.battleAttackWay.getEnemyOutermostTower(hero.attack_way_type);
        }
        int otherTowerStrategicValue = hero.getTargetStrategicValue(otherTower);
        int selfTowerStrategicValue = hero.getTargetStrategicValue(this);
        if (otherTowerStrategicValue > selfTowerStrategicValue)
        {
            return false;
        }
        if (otherTowerStrategicValue < selfTowerStrategicValue)
        {
            return true;
        }
        float otherTowerDistance = Vector2.Distance(otherTower.pos, hero.pos);
        float selfTowerDistance = Vector2.Distance(this.pos, hero.pos);
        if (selfTowerDistance < otherTowerDistance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Leaves jungle status first, then reassigns the lane and retreats. If a teleport move is
    /// taken, the lane to return to is recorded.
    /// </summary>
    void submitHeroChangeWay(BattlePlayer hero, wayType way)
    {
        if (hero.heroJungle.isInJungleStatus())
        {
            hero.heroJungle.outJungleStatus(way);
        }
        hero.attack_way_type = way;
        hero.changeState(fsmState.retreat);
        if (hero._battleMove.checkTpMoveFast(this))
        {
            hero.battleAttackWay.TPBackDefenseWay = way;
        }
    }

    /// <summary>
    /// The first check comes after 0.1 seconds, then once per second.
    /// </summary>
    float noticeYueTaTime = 0.1f;
    void noticeYueTa()
    {
        noticeYueTaTime -= Time.deltaTime;
        if (noticeYueTaTime < 0)
        {
            noticeYueTaTime = 1;
            if (isTower() && !isAlive())
            {
                return;
            }
            foreach (BattlePlayer item in battleManage.allHeros)
            {
                // Targets living enemy heroes that are in a fight, have a potential target, and
                // stand within 1.1 times tower attack range.
                if (item.isAlive() && item.team_type != team_type && item.heroFight.isInFightStatus() && item.potentialAttackTarget != null && isTargetInRange(item, BattleManage.tower_attack_range * 1.1f))
                {
                    noticeHeroRetreat(item);
                }
            }
        }
    }

    /// <summary>
    /// die1 is the time for this structure plus every hero targeting the intruder to kill it. die2
    /// is the time for the intruder and the heroes sharing its target to kill that target. The
    /// intruder stays while die2/die1 is below its fightValue; for example, 2 s over 4 s gives 0.5.
    /// Strategy 3 always retreats, and strategy 2 retreats unless this is the outermost own tower.
    /// </summary>
    public void noticeHeroRetreat(BattlePlayer yuetaHero)
    {
        //看谁对湿友军打架
        List<BattlePlayer> list = new List<BattlePlayer>();
        list.Add(this);
        foreach (BattlePlayer item in battleManage.allHeros)
        {
            if (item.isAlive() && item.potentialAttackTarget == yuetaHero)
            {
                list.Add(item);
            }
        }
        //这是被岳的英雄被杀所需时间
        float die1 = BattleMath.getDieTime(yuetaHero, list);
        list.Clear();
        //岳敌军英雄的同伴
        foreach (BattlePlayer item in battleManage.allHeros)
        {
            if (item.isAlive() && item.potentialAttackTarget == yuetaHero.potentialAttackTarget)
            {
                list.Add(item);
            }
        }
        //被岳敌军英雄的所有同伴杀死所需时间
        float die2 = BattleMath.getDieTime(yuetaHero.potentialAttackTarget, list);

        bool isGoBack = false;

        if (die2 / die1 < yuetaHero.heroFight.fightValue)
        {
            isGoBack = false;
        }
        else
        {
            isGoBack = true;
        }

        int strategy = yuetaHero.getSelfAttackStrategy();
        if (!isGoBack && strategy == 3)
        {
            isGoBack = true;
        }
        if (!isGoBack && strategy == 2)
        {
            if (battleAttackWay.getSelfOutermostTower() != this)
            {
                isGoBack = true;
            }
        }
        if (isGoBack)
        {
            // Retreat clears the target, stops the navigation agent and leaves fight status.
            yuetaHero.attackTarget = null;
            yuetaHero._battleMove.navMeshAgent.isStopped = true;
            yuetaHero.heroFight.outFightStatus();
        }
    }

    /// <summary>
    /// Returns true if any barrack of the given team is not alive.
    /// </summary>
    public bool isSelfOneBarrackBeDamaged(teamType team)
    {
        foreach (BattlePlayer item in battleManage.allStructures)
        {
            if (item.team_type == team && item.structure_type == structureType.barrack && !item.isAlive())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Unsafe if any living enemy minion or hero is within range 1 of homePlayer; the result is
    /// also cached in isHomeSafeNow.
    /// </summary>
    bool isHomeSafe()
    {
        foreach (BattlePlayer item in BattleManage.singleton.allPlayers)
        {
            if (item.team_type != this.team_type && item.isAlive())
            {
                if (item.isMinion() || item.isHero())
                {
                    if (homePlayer.isTargetInRange(item, 1))
                    {
                        isHomeSafeNow = false;
                        return false;
                    }
                }
            }
        }
        isHomeSafeNow = true;
        return true;
    }
}
