/*
 * Steers a hero's nav agent at most once every 0.1 s. Each check first asks the hero whether it
 * may move, then picks one branch by priority: gank chase, teleport home, retreat, attack target,
 * lane push, or the base patrol movement. The teleport and retreat branches work with the teleport
 * helper and the attack-way helper. moveAwayFromTarget puts appointPos on the far side of a minion
 * so the hero keeps its range while standing toward a tower.
 */
using UnityEngine;

/// <summary>
/// 英雄移动
/// </summary>
public class HeroMove : BattleMove
{
    /// <summary>
    /// Counts down to the next steering check; it starts at 0, so the first frame runs a check.
    /// </summary>
    private float checkTime;
    private float timeInval = 0.1f;

    public HeroMove ()
    {
    }

    void Awake ()
    {
        base.Awake ();
    }

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        checkTime -= Time.deltaTime;
        // The check runs every timeInval seconds, not every frame, to keep path requests cheap.
        if (checkTime > 0) {
            return;
        }
        checkTime = timeInval;

        moveAI checkmoveAI = player.checkMoveAI ();
        if (!checkmoveAI.canMove) {
            navMeshAgent.isStopped = true;
            return;
        }

        setMoveSpeed ();

        if (player.state == fsmState.tp || player.state == fsmState.retreat) {
            // Teleport and retreat use a zero agent radius; every other state uses 0.04.
            navMeshAgent.radius = 0;
        } else {
            navMeshAgent.radius = 0.04f;
        }
            
        if (player.state == fsmState.gank) {
            if (player.heroGank.gankTarget) {
                SetMoveDestination (player.heroGank.gankTarget.transform.position);
            }
        } else if (player.state == fsmState.tp) {
            // 如果是传送状态，则优先判定是否进出传送
            float distance = Vector2.Distance (player.pos, player.homePos);
            // Within 1.67 units of home the hero walks in, and it switches to home once within
            // 0.2.
            if (distance < 1.67f) {
                SetMoveDestination (player.homeTransform.position);
                // 判定英雄已经回城
                if (distance < 0.20f) {
                    player.changeState (fsmState.home);
                }
            } else {
                // With no enemy inside 1.5 of view range, teleport starts where the hero stands.
                if (player.isNotInEnemyView (1.5f)) {
                    player.heroTP.startTP ();
                    stopMove ();
                } else {
                    // While a teleport is running and an enemy comes within 1 of view range, the
                    // teleport is cancelled and the hero goes idle; either way it stays put this
                    // check.
                    if (player.heroTP.inTping) {
                        if (!player.isNotInEnemyView (1)) {
                            player.changeState (fsmState.idle);
                            player.heroTP.leaveTP ();
                        }
                        return;
                    }
                    Vector3 tpTarget = player.battleAttackWay.getSelfNearestPos4TP (true);
                    // Seen by enemies, the hero first walks to the point from getSelfNearestPos4TP
                    // and starts the teleport once within 0.2 of it.
                    if (Vector3.Distance (player.transform.position, tpTarget) > 0.2f) {
                        SetMoveDestination (tpTarget);
                    } else {
                        Debug.Log (player.gameObject.name + " 到了塔下了  startTP");
                        player.heroTP.startTP ();
                        stopMove ();
                    }
                }
            }
        } else if (player.state == fsmState.retreat) {
            navMeshAgent.isStopped = false;

            bool have_boots_nai_jiu = player.jianSuEffect.gameObject.activeSelf;
            // When the jianSuEffect object is active, the retreat point search asks for a lone
            // minion as well.
            bool findSoleMinion = have_boots_nai_jiu;
            Vector3 selfPosition = player.battleAttackWay.getSelfNearestPos4TP (findSoleMinion);
            // With the jingya buff the hero runs straight to the retreat point and faces it.
            if (player.battleBuff.isHaveBuff (BattleBuff.jingyaId)) {
                SetMoveDestination (selfPosition);
            } else if (!player.isNotInEnemyHeroView (1.2f)) {
                bool pathTurn = true;
                // When the hero is chased without jianSuEffect active, it moves without turning to
                // face the destination.
                if (!player.jianSuEffect.gameObject.activeSelf) {
                    pathTurn = false;
                }
                SetMoveDestination (selfPosition, pathTurn);
            } else {
                // Once no enemy hero is within 1.2 of view range, retreat ends and the hero goes
                // idle.
                player.changeState (fsmState.idle);
            }
        } else if (player.attackTarget && _battleAttack.canDoAttackTarget (player.attackTarget)) {
            if (player.attackTarget.monster_type == monsterType.smallDragon || player.attackTarget.monster_type == monsterType.bigDragon) {
                // Dragons are approached until they are within 70% of the attack radius, so the
                // hero stops well inside its range.
                if (player.isTargetInRange (player.attackTarget, player.attack_radius * 0.7f)) {
                    stopMove ();

                } else {
                    SetMoveDestination (player.attackTarget.transform.position);
                }
            } else if (player.attackTarget.isMinion () && !player.heroJungle.isInJungleStatus ()) {
                moveAwayFromTarget ();
                SetMoveDestination (appointPos, false);
            } else {
                stopMove ();
            }
        } else if (player.attackTarget) {
            // Has a target but cannot attack it yet, so it moves toward it.
            SetMoveDestination (player.attackTarget.transform.position);
        } else if (player.attack_way_type != wayType.none && _battleAttack.canAttack) {
            Vector3 targetPos = new Vector3 ();
            BattlePlayer nextAttackTower = player.battleAttackWay.getSelfOutermostTower ();
            float dis = Vector3.Distance (player.enemyHomeTransform.position, nextAttackTower.transform.position);
            BattlePlayer followMinion = getFollowMinion ();
            // 999 stands for "no minion", so the tower is chosen whenever no follow minion exists.
            float minionDis = 999;
            if (followMinion != null) {
                minionDis = Vector3.Distance (player.enemyHomeTransform.position, followMinion.transform.position);
            }
            // Goes to whichever is closer to the enemy home, the outermost tower or the follow
            // minion. If that tower is a stronghold, the hero holds its team's home defense point
            // instead.
            if (dis < minionDis) {
                targetPos = nextAttackTower.transform.position;
                if (nextAttackTower.isStronghold ()) {
                    if (player.team_type == teamType.blue) {
                        targetPos = battleManage.blueHomeDefensePoint.position;
                    } else {
                        targetPos = battleManage.redHomeDefensePoint.position;
                    }
                }
            } else {
                targetPos = followMinion.transform.position;
            }
            SetMoveDestination (targetPos);
        } else {
            navMeshAgent.isStopped = false;
            // Arrival is checked within 0.2 units before the base movement runs.
            if (Vector3.Distance (player.transform.position, appointPos) < 0.2f) {
                arriveAppointPos ();
            }
            base.Update ();
        }
    }

    void arriveAppointPos ()
    {
        // Goes idle on arrival only when it cannot attack and is not idle already.
        if (!_battleAttack.canAttack && !isIdle) {
            inIdle ();
        }
    }

    void SetMoveDestination (Vector3 pos, bool isForward = true)
    {
        navMeshAgent.isStopped = false;
        if (isForward) {
            // Facing uses only the x and z of the destination.
            player.setForward (new Vector2 (pos.x, pos.z));
        }
        navMeshAgent.SetDestination (pos);
    }

    public override Vector3 getFirstStandPos ()
    {
        // 计算(自己的队伍, 方位, 第先去的几个地方)
        int index = (int)player.battle_station - 1 + 5 * (int)player.team_type;
        return battleManage.heroFirstPoints [index].position;
    }

    /// <summary>
    /// 克制：不被塔杀死
    /// </summary>
    public void moveAwayFromTarget ()
    {
        if (player.attackTarget) {
            BattlePlayer enemyTower = player.battleAttackWay.getSelfOutermostTowerLeastBarrack ();
            if (enemyTower) {
                // appointPos is set 90% of the attack radius from the target, in the direction of
                // the tower. The hero stays in range while standing on the tower side of the
                // target.
                Vector3 offset = enemyTower.transform.position - player.attackTarget.transform.position;
                appointPos = player.attackTarget.transform.position + offset.normalized * player.attack_radius * 0.9f;
            }
        }
    }

    private bool isEnemyTowerInRange ()
    {
        // Enemy towers count as in range up to 10% past their attack range.
        float towerRange = BattleManage.tower_attack_range * 1.1f;
        foreach (BattlePlayer structure in battleManage.allStructures) {
            if (structure.isTower () && structure.team_type != player.team_type && structure.isAlive() && player.isTargetInRange (structure, towerRange)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 逃到
    /// </summary>
    public void behindRetreatPoint ()
    {
        
    }

    /// <summary>
    /// 角色法术悦塔
    /// </summary>
    private void checkYueTa ()
    {
        if (player.state == fsmState.attack && isEnemyTowerInRange()) {
        }
    }
}
