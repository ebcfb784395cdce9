/*
 * Drives one unit's auto-attack. Each frame it counts down the attack and retarget cooldowns held
 * on the unit's BattlePlayer. Every 0.1 s, while the unit is alive, the battle has no result and
 * its state is none or attack, it picks a target and fires once the cooldown is up. Target choice
 * runs through findTarget and the rule filter canAttackTarget. Firing runs through doAttack, which
 * resets the cooldown and resolves dodge, crit, on-hit skills, damage and life steal. It also
 * builds the unit's attack line and range circles as child objects and spawns short-lived attack
 * effects.
 */
using UnityEngine;
using DG.Tweening;

public class BattleAttack : MonoBehaviour
{
    /// <summary>
    /// Cached in Start from the same GameObject; every check reads and writes its cooldowns,
    /// target, state and the tower streak value.
    /// </summary>
    protected BattlePlayer player;
    protected BattleManage battleManage;
    LineRenderer attackLine;
    SpriteRenderer roundRenderer;

    /// <summary>
    /// Starts false, and while false canAttackTarget rejects every target, so the unit picks and
    /// hits nothing until some caller sets it true.
    /// </summary>
    public bool canAttack;
    /// <summary>
    /// Seconds left until the next throttled check; starting at 0 makes the first Update run the
    /// checks at once.
    /// </summary>
    private float checkTime = 0.0f;
    /// <summary>
    /// Throttle period for targeting and firing; cooldowns still count down every frame.
    /// </summary>
    float timeInval = 0.1f;

    void Start()
    {
        player = GetComponent<BattlePlayer>();
        battleManage = BattleManage.singleton;
        createAttackLine();
    }

    void Update()
    {
        if (player.isDie)
        {
            return;
        }

        if (battleManage.result > 0)
        {
            return;
        }

        // Cooldowns tick every frame before the throttle, so they stay exact even though checks
        // run only every timeInval seconds.
        player.attack_cd -= Time.deltaTime;
        player.change_target_cd -= Time.deltaTime;

        checkTime -= Time.deltaTime;
        if (checkTime > 0)
        {
            return;
        }
        // Reset to the full period rather than carrying the overshoot: a checkTime of -0.03
        // becomes 0.1, not 0.07.
        checkTime = timeInval;

        // An idle tower holds its cooldown at 0.5 s on each check, so after it finds a target it
        // waits that long before the first shot; this runs before checkChangeTarget, so even a
        // target found in this same check is not fired on yet.
        if (player.isTower() && (player.attackTarget == null))
        {
            player.attack_cd = 0.5f;
        }

        // Only the none and attack states retarget or fire; any other state, such as tp set by
        // BattleMove, skips both.
        if (player.state != fsmState.none && player.state != fsmState.attack)
        {
            return;
        }

        // Retargeting runs first so that checkAttack fires at the target chosen in this same
        // check.
        checkChangeTarget();
        checkAttack();
    }

    /// <summary>
    /// Builds an inactive two-point line as a child of this unit; checkChangeTarget later moves its
    /// second point to each new target.
    /// </summary>
    public void createAttackLine()
    {
        GameObject obj = new GameObject();
        attackLine = obj.AddComponent<LineRenderer>();
        attackLine.positionCount = 2;
        attackLine.startWidth = 0.02f;
        attackLine.endWidth = 0.02f;
        attackLine.gameObject.layer = 11;
        attackLine.material = new Material(Shader.Find("Sprites/Default"));
        obj.transform.SetParent(transform, false);
        attackLine.gameObject.SetActive(false);

        // The colour is set 0.02 s later by a coroutine, so it uses team_type as it stands then
        // rather than at Start: blue team gets blue, any other team magenta.
        StartCoroutine(CommonManage.DelayToInvokeDo(() => {
            if (player.team_type == teamType.blue)
            {
                attackLine.startColor = new Color32(0, 0, 255, 255);
                attackLine.endColor = new Color32(0, 0, 255, 255);
            }
            else
            {
                attackLine.startColor = new Color32(255, 0, 255, 255);
                attackLine.endColor = new Color32(255, 0, 255, 255);
            }
        }, 0.02f));
    }

    /// <summary>
    /// Adds a translucent circle for view_radius; it starts at zero scale and is sized 0.02 s later
    /// from view_radius as it stands then.
    /// </summary>
    public void createViewRound()
    {
        GameObject obj = new GameObject();
        roundRenderer = obj.AddComponent<SpriteRenderer>();
        roundRenderer.sprite = battleManage.roundSprite;
        roundRenderer.gameObject.layer = 11;
        obj.transform.SetParent(transform, false);
        obj.transform.localScale = Vector3.zero;
        roundRenderer.color = new Color32(255, 255, 255, 90);
        // Turning 90 degrees about X lays the sprite flat in the XZ plane for heroes and minions;
        // other units keep it upright.
        if (player.isHero() || player.isMinion())
        {
            obj.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }

        StartCoroutine(CommonManage.DelayToInvokeDo(() => {
            // Dividing by 0.5 doubles the radius: view_radius 3 gives scale 6, so a sprite one
            // unit wide spans the full diameter.
            obj.transform.localScale = new Vector3(player.view_radius / 0.5f, player.view_radius / 0.5f, 1);
        }, 0.02f));
    }

    /// <summary>
    /// Built the same way as createViewRound, but purple and sized from attack_radius, and no
    /// reference to the renderer is kept.
    /// </summary>
    public void createAttackRound()
    {
        GameObject obj = new GameObject();
        SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
        renderer.sprite = battleManage.roundSprite;
        renderer.color = new Color32(160, 32, 240, 90);
        renderer.gameObject.layer = 11;
        obj.transform.SetParent(transform, false);
        obj.transform.localScale = Vector3.zero;
        if (player.isHero() || player.isMinion())
        {
            obj.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }

        StartCoroutine(CommonManage.DelayToInvokeDo(() => {
            obj.transform.localScale = new Vector3(player.attack_radius / 0.5f, player.attack_radius / 0.5f, 1);
        }, 0.02f));
    }

    public void triggerAttackcdDone()
    {

    }

    /// <summary>
    /// Fires only when attack_cd is at or below 0 and the current target passes canDoAttackTarget;
    /// if the target is out of range the cooldown stays expired, so the shot comes on the first
    /// check where it is in range.
    /// </summary>
    public void checkAttack()
    {
        if (player.attack_cd <= 0)
        {
            // flag marks a tower hitting a hero on this shot, which drives the streak bonus below.
            bool flag = false;
            if (canDoAttackTarget(player.attackTarget))
            {
                if (player.isTower() && player.attackTarget.isHero())
                {
                    flag = true;
                }

                player.setForward(player.attackTarget.pos);
                doAttack(player.attackTarget);
            }

            // Each consecutive tower shot on a hero raises the streak by the step and clamps it at
            // the max: with step 0.1 and max 0.3, four straight hero shots give 0.1, 0.2, 0.3,
            // 0.3. Any ready tick without such a shot, including one with no valid target, resets
            // it to 0.
            if (flag)
            {
                player.turret_continuous_attack_hero_up_value += BattleManage.turret_damage_up_to_same_hero;
                if (player.turret_continuous_attack_hero_up_value > BattleManage.turret_damage_up_to_same_hero_max)
                {
                    player.turret_continuous_attack_hero_up_value = BattleManage.turret_damage_up_to_same_hero_max;
                }
            }
            else
            {
                player.turret_continuous_attack_hero_up_value = 0;
            }
        }
    }

    /// <summary>
    /// Keeps the current target until change_target_cd runs out, unless the target stops passing
    /// canAttackTarget, which forces an immediate search.
    /// </summary>
    public void checkChangeTarget()
    {
        if (!canAttackTarget(player.attackTarget))
        {
            player.change_target_cd = 0;
        }

        // When findTarget returns null the cooldown is not reset, so the search repeats on every
        // throttled check until something is found.
        if (player.change_target_cd <= 0)
        {
            player.attackTarget = findTarget();
            if (player.attackTarget)
            {
                player.setForward(player.attackTarget.pos);
                player.change_target_cd = player.change_target_interval;

                attackLine.SetPosition(1, player.attackTarget.transform.position);
            }
        }
    }

    /// <summary>
    /// Jungle monsters only fight back: dragons go to dragonFindTarget, and other monsters take the
    /// first hero in allHeros whose attackTarget is this monster, or null when there is none.
    /// </summary>
    BattlePlayer monsterFindTarget()
    {
        if (player.monster_type == monsterType.bigDragon || player.monster_type == monsterType.smallDragon)
        {
            return dragonFindTarget();
        }

        BattlePlayer nearestPlayer = null;
        foreach(BattlePlayer hero in battleManage.allHeros)
        {
            if (hero.attackTarget == player)
            {
                return hero;
            }
        }

        return nearestPlayer;
    }

    /// <summary>
    /// Among heroes now targeting this dragon, picks the one with the highest blood / bloodInit
    /// ratio; on a tie the earlier hero stays, and with no attacker the result is null.
    /// </summary>
    BattlePlayer dragonFindTarget()
    {
        BattlePlayer target = null;
        float bloodRate = 0;
        foreach (BattlePlayer hero in battleManage.allHeros)
        {
            if (hero.attackTarget == player)
            {
                if ((hero.blood / hero.bloodInit) > bloodRate)
                {
                    bloodRate = hero.blood / hero.bloodInit;
                    target = hero;
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Order of choice: jungle monsters use monsterFindTarget; otherwise an appointed target wins,
    /// then a tower keeps a hero it can still hit, then a scan of all players. Last, a minion aimed
    /// at a structure may switch to a minion that attacked it.
    /// </summary>
    public virtual BattlePlayer findTarget(BattlePlayer appointTarget = null)
    {
        if (player.isJungleMonster())
        {
            return monsterFindTarget();
        }

        BattlePlayer target = appointTarget;
        // A tower keeps shooting a hero that stays attackable and in range, so it does not drop
        // that hero for a unit of higher priority.
        if (target == null && player.isTower())
        {
            if (player.attackTarget != null && player.attackTarget.isHero() && player._battleAttack.canDoAttackTarget(player.attackTarget))
            {
                target = player.attackTarget;
            }
        }
        
        // The scan keeps the nearest candidate of the highest-priority category within
        // view_radius. Priorities only rise and each category has its own, so a category change
        // always means a higher one. Example: a hero at 5 is taken, then a minion at 7 replaces it
        // despite being farther, a hero at 2 is rejected because 1 < 2, and a minion at 4 replaces
        // the first minion as nearer.
        if(target == null)
        {
            playerCategory bestCategory = playerCategory.hero;
            float bestDistance = 9999f;
            int bestPriority = 0;
            //找一级目标
            foreach (BattlePlayer allPlayer in battleManage.allPlayers)
            {
                if (canAttackTarget(allPlayer))
                {
                    // Units of any other category, such as jungle monsters, are never picked by
                    // this scan.
                    if ((allPlayer.player_category == playerCategory.hero) ||
                       (allPlayer.player_category == playerCategory.minion) ||
                       (allPlayer.player_category == playerCategory.structure))
                    {
                        float traceDistance = Vector2.Distance(player.pos, allPlayer.pos);
                        int targetPriority = getTargetPriority(allPlayer);
                        // Distance uses the 2D pos, and the view test is inclusive, unlike the
                        // strict test in isAnyEnemyInView.
                        if ((traceDistance <= player.view_radius) && (targetPriority >= bestPriority))
                        {
                            bestPriority = targetPriority;
                            if (allPlayer.player_category != bestCategory)
                            {
                                bestCategory = allPlayer.player_category;
                                bestDistance = traceDistance;
                                target = allPlayer;
                            }
                            else
                            {
                                if (traceDistance < bestDistance)
                                {
                                    bestDistance = traceDistance;
                                    target = allPlayer;
                                }
                            }
                        }
                    }
                }
            }

        }

        // A minion that would hit a structure retaliates instead against lastAttackMePlayer when
        // that is a living minion.
        if ((target != null) && (player.isMinion() && target.isStructure()))
        {
            if (player.lastAttackMePlayer && player.lastAttackMePlayer.isMinion() && player.lastAttackMePlayer.isAlive())
            {
                target = player.lastAttackMePlayer;
            }
        }

        return target;
    }

    /// <summary>
    /// Only writes a debug log when a tower targets a hero in the attack state that has a
    /// potentialAttackTarget; no state changes.
    /// </summary>
    public void findTargetTrigger(BattlePlayer targetPlayer)
    {
        if (player.isTower() && targetPlayer.isHero())
        {
            if (targetPlayer.state == fsmState.attack)
            {
                if (targetPlayer.potentialAttackTarget != null)
                {
                    Debug.Log(targetPlayer.gameObject.name + "被 塔:" + this.player.gameObject.name + " 设置为目标");
                }
            }
        }
    }

    /// <summary>
    /// findTarget prefers higher numbers; any other category gets 0.
    /// </summary>
    public int getTargetPriority(BattlePlayer target)
    {
        int priority = 0;
        switch (target.player_category)
        {
            case playerCategory.structure:
                priority = 3;
                break;
            case playerCategory.minion:
                priority = 2;
                break;
            case playerCategory.hero:
                priority = 1;
                break;
        }
        return priority;
    }

    /// <summary>
    /// Resolves one hit. Passing isRestAttackCD false leaves attack_cd alone and uses poke damage
    /// instead of common, so an extra hit does not delay the next normal attack.
    /// </summary>
    public void doAttack(BattlePlayer target, bool isShowAttackEffect = true, bool isRestAttackCD = true)
    {
        if (isShowAttackEffect)
        {
            doAttackEffect(target);
        }

        if (isRestAttackCD)
        {
            player.attack_cd = player.battleAttribute.attack_interval;
        }

        damageType damageType = damageType.common;
        if (!isRestAttackCD)
        {
            damageType = damageType.poke;
        }
        var damageData = BattleManage.calculateDamage(player, target, damageType);
        bool isDodged = BattleMath.isSuccessDodge(player, target, damageData);
        // On a dodge, the target's dodge skills, effect and dodgeCount always run. Without
        // attacker skill 62 the attack ends here, with no crit, on-hit skills, damage or life
        // steal. With it, damage is scaled by its p1 and truncated, for example 200 × 0.5 = 100,
        // and the hit goes on.
        if (isDodged)
        {
            target.tacticSkill.triggerDodge();
            target.battleEffect.showDodgeEffect();
            target.kdaData.dodgeCount++;

            var dodge_perfect = player.tacticSkill.getHaveSkill(62);
            if (dodge_perfect != null)
            {
                BattleTools.debugLog(player.gameObject.name + " 伤害应该 " + damageData.damage, logType.Default);
                damageData.damage = (int)(damageData.damage * dodge_perfect.p1);
                BattleTools.debugLog(player.gameObject.name + " 虽然对方闪避了， 但是 伤害" + damageData.damage, logType.Default);
            }
            else
            {
                return;
            }
        }

        //暴击特效
        if (player.isHero() && damageData.isCrit)
        {
            // Crit text and crit skills apply to heroes only; other units still carry isCrit in
            // damageData.
            player.battleEffect.showBaoJiText();
            player.tacticSkill.critHit(target);
        }

        //命中英雄的这个些额外增益效果
        {
            if (player.isHero() && target.isHero())
            {
                player.tacticSkill.hitHero(target);
            }
        }

        // Life steal comes after beAttack and uses damageData.damage as it stands then: rate 0.1
        // on 150 damage heals the attacker 15.
        target.beAttack(player, damageData);

        float bloodSuckRate = getBloodSuckRate(target);
        if(bloodSuckRate > 0 && damageData.damage > 0)
        {
            player.addBlood(bloodSuckRate * damageData.damage);
        }

        // Marks on heroJungle that this jungler has hit a lane minion.
        if (player.isJungle() && target.isMinion())
        {
            player.heroJungle.isAttackWaySoldiers = true;
        }
    }

    /// <summary>
    /// 获得 吸血率
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public float getBloodSuckRate(BattlePlayer target)
    {
        // Rates add up: a jungler hitting a jungle monster gets JUN_attack_monster_hp_steal, and a
        // hero hitting a hero adds its skill bloodSuckRate plus its SuckBlood_p buff; any other
        // pairing returns 0.
        float rate = 0;

        if(player.isJungle() && target.isJungleMonster())
        {
            rate += BattleManage.JUN_attack_monster_hp_steal;
        }

        if (player.isHero() && target.isHero())
        {
            float heroSuck = player.tacticSkill.getFloatValue(SkillValueType.bloodSuckRate, target, null);
            heroSuck += player.battleBuff.getBuffValue(BuffType.SuckBlood_p);
            rate += heroSuck;
        }

        return rate;
    }


    public void doAttackEffect(BattlePlayer target)
    {
        // Soldiers other than remote ones show no attack effect; every other unit chooses by
        // attack_type.
        if(player.player_type == playerType.soldier && player.soldier_type != soldierType.remote)
        {
            return;
        }

        if (player.attack_type == attackType.remote)
        {
            showRemoteAttackEffect(target);
            
        }
        else
        {
            showMeleeAttackEffect(target);
        }
    }

    void showRemoteAttackEffect()
    {
        // Overload that aims at the current attackTarget.
        showRemoteAttackEffect(player.attackTarget);
    }

    private void showRemoteAttackEffect(BattlePlayer target)
    {
        GameObject prefab = BattleRes.getAttackBullet(player.team_type);
        GameObject obj;
        Vector3 offset = Vector3.zero;
        if (player.player_type == playerType.tower)
        {
            offset = new Vector3(0, 0, 0.2f);
        }
        // Spawns at the attacker, 0.2 higher on Z for towers; SetParent with worldPositionStays
        // false keeps these coordinates as local ones under battleManage.
        obj = GameObject.Instantiate(prefab, transform.position + offset, Quaternion.identity);
        obj.transform.SetParent(battleManage.transform, false);
        // DOMove captures the target's position now, so the bullet flies for 0.2 s to where the
        // target was, without following it, and is destroyed at 0.3 s.
        obj.transform.DOMove(target.transform.position, 0.2f);
        GameObject.Destroy(obj, 0.3f);
    }

    public void showMeleeAttackEffect(BattlePlayer target)
    {
        GameObject prefab = BattleRes.getAttackEffect(player.team_type);
        GameObject obj;
        // After parenting, the effect sits 2 units above the attacker, lies flat from the 90
        // degree X turn, is yawed by the angle between the two pos values plus 90, and lasts 1 s.
        float dir = (float)BattleMath.AngleBetween(target.pos, player.pos);
        obj = GameObject.Instantiate(prefab, new Vector3(0, 2, 0), Quaternion.Euler(90, 0, dir + 90));
        obj.transform.SetParent(transform, false);
        GameObject.Destroy(obj, 1f);
    }

    /// <summary>
    /// Rules run in order and the first match decides, so the hero fight exception below cannot
    /// override death, same team, the spring or the stronghold rule. Minions never pick jungle
    /// monsters or heroes.
    /// </summary>
    protected bool canAttackTarget(BattlePlayer target)
    {
        if (player.isDie)
        {
            return false;
        }

        if (canAttack == false)
        {
            return false;
        }

        if (target == null)
        {
            return false;
        }

        if (target.isDie)
        {
            return false;
        }

        if (target.team_type == player.team_type)
        {
            return false;
        }

        if (target.structure_type == structureType.spring)
        {
            return false;
        }

        if (target.isJungleMonster() && player.isMinion())
        {
            return false;
        }

        if (target.isHero() && player.isMinion())
        {
            return false;
        }

        // A stronghold becomes a valid target only once every incisor tower of its own team is
        // dead.
        if (target.structure_type == structureType.stronghold && !isIncisorTowerBeDestroyed(target.team_type))
        {
            return false;
        }

        // A hero may hit another hero only while in fight status and only its
        // potentialAttackTarget; non-hero targets are allowed either way.
        if (player.player_type == playerType.hero)
        {
            if (player.heroFight.isInFightStatus() && player.potentialAttackTarget == target)
            {
                return true;
            }

            if (target.player_type == playerType.hero)
            {
                return false;
            }
        }

        return true;
    }

    private bool isIncisorTowerBeDestroyed(teamType team)
    {
        // Returns true when no living incisor tower of that team exists, including when the team
        // has none at all.
        foreach(var structure in battleManage.allStructures)
        {
            if(structure.structure_type == structureType.incisorTower && structure.team_type == team)
            {
                if(structure.isAlive())
                {
                    return false;
                }
            }
        }

        return true;
    }

    public bool canDoAttackTarget(BattlePlayer target)
    {
        // Adds the range check to the rule filter; findTarget's scan uses only the filter and
        // view_radius, so a chosen target may still be out of attack range.
        if (canAttackTarget(target) && player.isTargetInAttackRange(target))
        {
            return true;
        }

        return false;
    }
    public bool isAnyEnemyInView()
    {
        bool bRet = false;
        // Unlike findTarget, this skips canAttackTarget: any living, non-neutral unit of another
        // team closer than view_radius counts, heroes included.
        foreach (BattlePlayer battlePlayer in battleManage.allPlayers)
        {
            float traceDistance = Vector2.Distance(battlePlayer.pos, player.pos);
            if (battlePlayer.isAlive() && !battlePlayer.isNeutral() && battlePlayer.team_type != player.team_type && traceDistance < player.view_radius)
            {
                bRet = true;
                break;
            }
        }
        return bRet;
    }
    public void tryDoAttackTarget(BattlePlayer target)
    {
        // Lets other code request a hit on a given target with the same cooldown and validity
        // gates as checkAttack; only minions are turned to face the target here.
        if (player.attack_cd <= 0)
        {
            if (canDoAttackTarget(target))
            {
                if (player.isMinion())
                {
                    player.setForward(target.pos);
                }
                doAttack(target);
            }
        }
    }
}
