/*
 * Steers one unit through Unity's NavMeshAgent. Every frame Update copies the unit's move speed to
 * the agent, faces the unit toward appointPos and sets it as the destination. The movement methods
 * therefore only choose appointPos (start point, own tower, jungle monster, idle wander point),
 * and the agent follows on the next frame. It also estimates NavMesh travel times to score targets
 * and to decide whether teleporting home is faster, and keeps an allied lane minion to follow in
 * BattlePlayer.followMinion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class moveAI
{
    public bool canMove = true;
    public Vector3 movePos = Vector3.zero;
}

public class BattleMove : MonoBehaviour
{
    public NavMeshAgent navMeshAgent;
    protected BattlePlayer player;
    protected BattleManage battleManage;
    protected BattleAttack _battleAttack;
    public Vector3 appointPos;
    public bool isIdle = false;
    public int movePosSeq = -1;
    public List<Vector3> movePathList = new List<Vector3>();

    public Vector3 idlePos = Vector3.zero;

    protected void Awake()
    {
        // Sibling components are cached in Awake, which runs before any Start.
        navMeshAgent = GetComponent<NavMeshAgent>();
        player = GetComponent<BattlePlayer>();
        _battleAttack = GetComponent<BattleAttack>();
        battleManage = BattleManage.singleton;
    }

    void Start()
    {

    }

    protected void Update()
    {
        // Setting the destination every frame means changing appointPos alone redirects the unit;
        // setForward gets appointPos's x and z as a 2D point.
        setMoveSpeed();
        player.setForward(new Vector2(appointPos.x, appointPos.z));
        navMeshAgent.SetDestination(appointPos);
    }

    public void setMoveSpeed()
    {
        navMeshAgent.speed = player.battleAttribute.moveSpeed;
    }

    public void setStartMovePoint()
    {
        // Resets the path index to -1 and heads to getFirstStandPos, which returns the origin here
        // and is virtual so a derived mover can supply its own point.
        movePosSeq = -1;
        appointPos = getFirstStandPos();
    }

    public virtual Vector3 getFirstStandPos()
    {
        return Vector3.zero;
    }

    public void setOwnTowerMovePoint()
    {
        // Targets this team's outer tower on the unit's attack lane.
        appointPos = battleManage.getStructureByType(player.team_type, structureType.outerTower, player.attack_way_type).transform.position;
    }

    public void moveToMyFirstMonster()
    {
        if (player.team_type == teamType.blue)
        {
            appointPos = player.getSelfMonster(monsterType.redBuff).transform.position;
        }
        else
        {
            appointPos = player.getSelfMonster(monsterType.redBuff).transform.position;
        }
    }

    public void moveToMyNearestMonster()
    {
        // Heads to the nearest monster on this team's side that passes the local canAttackTarget,
        // within 99 units; if there is none, it falls back to this team's red buff monster.
        BattlePlayer target = null;
        float bestDistance = 99f;
        //找一级目标
        foreach (BattlePlayer allPlayer in battleManage.allMonsters)
        {
            if (canAttackTarget(allPlayer))
            {
                if (allPlayer.monster_team_type == player.team_type)
                {
                    float traceDistance = Vector2.Distance(player.pos, allPlayer.pos);
                    if (traceDistance < bestDistance)
                    {
                        bestDistance = traceDistance;
                        target = allPlayer;
                    }
                }
            }
        }

        if(target == null)
        {
            moveToMyFirstMonster();
        }
        else
        {
            appointPos = target.transform.position;
        }
    }

    BattlePlayer getNearestPlayer()
    {
        // Nearest unit within 99 that passes the local filter; on a tie the earlier one stays.
        BattlePlayer target = null;
        float bestDistance = 99f;
        //找一级目标
        foreach (BattlePlayer allPlayer in battleManage.allPlayers)
        {
            if (canAttackTarget(allPlayer))
            {
                {
                    float traceDistance = Vector2.Distance(player.pos, allPlayer.pos);
                    if (traceDistance < bestDistance)
                    {
                        bestDistance = traceDistance;
                        target = allPlayer;
                    }
                }
            }
        }

        return target;
    }


    bool canAttackTarget(BattlePlayer target)
    {
        // Lighter than BattleAttack's filter: it rejects only dead units, the own team, and jungle
        // monsters for units not stationed as jun. There is no null check, so callers pass list
        // entries.
        if (target.isDie)
        {
            return false;
        }

        if (target.team_type == player.team_type)
        {
            return false;
        }

        if (target.player_type == playerType.jungleMonster && player.battle_station != battleStation.jun)
        {
            return false;
        }

        return true;
    }

    public float getMoveValue(BattlePlayer target)
    {
        // Scores a target as slayer_bonus per second of travel: a bonus of 300 and a 5 s trip give
        // 60. A zero time, as when the path has no corners, gives 0.
        float valueSlayer = target.slayer_bonus;
        float valueTime = getMoveTime(target.transform.position);
        if (valueTime > 0)
        {
            return valueSlayer / valueTime;
        }
        return 0;

    }

    public float getMoveTime(Vector3 targetPos)
    {
        // Asks the agent for a path without moving, sums the straight segments between corners and
        // divides by battleAttribute.moveSpeed: corners (0,0,0), (3,0,0), (3,0,4) give 3 + 4 = 7,
        // so at speed 3.5 the time is 2 s.
        float time = 0;
        bool showLine = false;
        LineRenderer line = new LineRenderer();
        NavMeshPath path = new NavMeshPath();
        navMeshAgent.CalculatePath(targetPos, path);

        if (showLine)
        {
            GameObject obj = new GameObject();
            line = obj.AddComponent<LineRenderer>();
            line.positionCount = path.corners.Length;
            line.startWidth = 0.02f;
            line.endWidth = 0.02f;
            line.gameObject.layer = 11;
            line.material = new Material(Shader.Find("Sprites/Default"));
            obj.transform.SetParent(transform, false);
        }

        // With no corners the time stays 0, which getMoveValue treats as worth nothing.
        if (path.corners.Length == 0)
        {
            return time;
        }
        Vector3 pre = path.corners[0];
        float distanceAll = 0;

        for (int i = 0; i < path.corners.Length; i++)
        {
            Vector3 aft = path.corners[i];
            if (showLine)
            {
                line.SetPosition(i, aft);
            }
            if (i > 0)
            {
                distanceAll += Vector3.Distance(pre, aft);
                pre = aft;
            }
        }
        time = distanceAll / player.battleAttribute.moveSpeed;

        return time;
    }

    //计算出防御塔后面目标点
    public Vector3 getTowerBehindPos(BattlePlayer tower)
    {
        // Returns a point 0.3 units from the tower toward its own team's home point: a tower at
        // (10,0,0) with home at (0,0,0) gives (9.7,0,0).
        Vector3 battleCenter = battleManage.blueHomePoint.position;
        if (tower.team_type == teamType.red)
        {
            battleCenter = battleManage.redHomePoint.position;
        }
        Vector3 dir = battleCenter - tower.transform.position;
        Vector3 monsterTargetPos = tower.transform.position + dir.normalized * 0.3f;

        return monsterTargetPos;
    }


    public float getMoveNearestTowerTime()
    {
        // Travel time to the spot just behind this unit's nearest own tower.
        BattlePlayer target = player.battleAttackWay.getSelfNearestTower();
        return getMoveTime(getTowerBehindPos(target));
    }

    public BattlePlayer getFollowMinion()
    {
        // Revalidates the cached minion: it is dropped if it is alive but on another lane, if it
        // is dead, or if isHomeToPlayerHaveEnemyHero reports true for it. When none is left, the
        // first living allied minion in allPlayers order on the unit's attack lane that passes the
        // same check is taken, or null if none does.
        if(player.followMinion != null)
        {
            if(player.followMinion.isAlive())
            {
                if(player.followMinion.way_type != player.attack_way_type)
                {
                    player.followMinion = null;
                }
            }
        }

        if (player.followMinion != null)
        {
            if (player.followMinion.isDie)
            {
                player.followMinion = null;
            }
        }

        if (player.followMinion != null)
        {
            if (player.isHomeToPlayerHaveEnemyHero(player.followMinion))
            {
                player.followMinion = null;
            }
        }

        if(player.followMinion == null)
        {
            foreach (BattlePlayer allPlayer in battleManage.allPlayers)
            {
                if (allPlayer.way_type == player.attack_way_type &&  allPlayer.player_category == playerCategory.minion && allPlayer.team_type == player.team_type && allPlayer.isAlive())
                {
                    if (!player.isHomeToPlayerHaveEnemyHero(allPlayer))
                    {
                        player.followMinion = allPlayer;
                        break;
                    }
                }
            }
        }

        return player.followMinion;
    }

    public void moveToTarget(BattlePlayer target)
    {
        moveToPos(target.transform.position);
    }

    public void moveToPos(Vector3 pos)
    {
        // Clears the isStopped flag that stopMove sets, so the agent resumes toward the new
        // appointPos.
        navMeshAgent.isStopped = false;
        appointPos = pos;
    }
    public void stopMove()
    {
        // Halts the agent but keeps appointPos, which Update still sets each frame; motion resumes
        // only through moveToPos.
        navMeshAgent.isStopped = true;
    }

    public void inIdle()
    {
        // The first call records the current position as the wander centre; later calls while idle
        // keep that centre.
        if(isIdle == true)
        {
            idleIng();
        }
        else
        {
            isIdle = true;
            idlePos = transform.position;
            idleIng();
        }
    
    }

    public void idleIng()
    {
        // Picks a random point up to 0.25 units off idlePos on X and Z, then repeats every 0.5 s
        // while isIdle stays true.
        float distance = 0.25f;
        float x = UnityEngine.Random.Range(-1f, 1f);
        float z = UnityEngine.Random.Range(-1f, 1f);
        Vector3 randomPos = idlePos + new Vector3(x * distance, 0, z * distance);
        appointPos = randomPos;
        StartCoroutine(CommonManage.DelayToInvokeDo(()=> {
            if (isIdle == true)
            {
                idleIng();
            }
        }, 0.5f));
    }

    public void outIdle()
    {
        // The wander loop stops at its next 0.5 s tick; appointPos keeps the last wander point
        // until something sets a new one.
        isIdle = false;
    }

    //检测瞬移是否更优
    public bool checkTpMoveFast(BattlePlayer targetTower)
    {
        // Teleporting wins when the distance from home to the tower plus the distance walked
        // during tpNeedTime is shorter than walking there now: 20 away, home 8 away, speed 2 and
        // tpNeedTime 3 give 8 + 6 = 14 < 20, so the unit switches to tp and this returns true. A
        // null tower returns false.
        if (targetTower != null)
        {
            float distance1 = Vector2.Distance(player.pos, targetTower.pos);
            //计算从泉水，传送回位置的距离
            float distance2 = Vector2.Distance(player.homePos, targetTower.pos) + player.moveSpeed * player.heroTP.tpNeedTime;
            if (distance2 < distance1)
            {
                player.changeState(fsmState.tp);
                return true;
            }
        }

        return false;
    }

}
