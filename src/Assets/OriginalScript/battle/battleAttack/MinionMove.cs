/*
 * Walks a lane minion along a fixed route from its own outer tower, through the lane's middle
 * point, past each enemy tower and barrack, to the enemy stronghold. Start builds the route and
 * sets the starting point. Update advances one waypoint at a time, stops the agent while a target
 * can be hit, and chases a target it cannot hit yet.
 */
using UnityEngine;
using DG.Tweening;


/// <summary>
/// 小兵巡逻
/// </summary>
public class MinionMove : BattleMove
{
    public MinionMove ()
    {
    }

    void Awake ()
    {
        base.Awake ();
    }

    // Use this for initialization
    void Start ()
    {
        initMovePath();
        setStartMovePoint();
    }

    public void initMovePath(){

        // The route starts at the minion's own outer tower on its lane.
        movePathList.Add (battleManage.getStructureByType(player.team_type, structureType.outerTower, player.way_type).transform.position);

        teamType enemyTeamType = BattleManage.getEnemyTeamType(player.team_type);
        // Middle points are indexed from zero, while lane types start at 1.
        movePathList.Add (battleManage.middlePoints[(int)player.way_type - 1].position);
        movePathList.Add(battleManage.getStructureByType(enemyTeamType, structureType.outerTower, player.way_type).transform.position);
        movePathList.Add(battleManage.getStructureByType(enemyTeamType, structureType.midTower, player.way_type).transform.position);
        movePathList.Add(battleManage.getStructureByType(enemyTeamType, structureType.highlandTower, player.way_type).transform.position);
        movePathList.Add(battleManage.getStructureByType(enemyTeamType, structureType.barrack, player.way_type).transform.position);
        // Bot-lane minions pass the bot incisor tower first; every other lane passes the top one
        // first.
        if (player.way_type == wayType.bot) {
            movePathList.Add(battleManage.getIncisorTowerStructure(enemyTeamType, wayType.bot).transform.position);
            movePathList.Add(battleManage.getIncisorTowerStructure(enemyTeamType, wayType.top).transform.position);
        } else {
            movePathList.Add(battleManage.getIncisorTowerStructure(enemyTeamType, wayType.top).transform.position);
            movePathList.Add(battleManage.getIncisorTowerStructure(enemyTeamType, wayType.bot).transform.position);
        }
        movePathList.Add(battleManage.getStructureByType(enemyTeamType, structureType.stronghold, player.way_type).transform.position);
    }

    // Update is called once per frame
    void Update ()
    {
        base.Update ();
        moveAI checkmoveAI = player.checkMoveAI ();
        // The agent stops on death or once the battle has a result.
        if (player.isDie || battleManage.result > 0) {
            navMeshAgent.isStopped = true;
            return;
        }

        if (player.attackTarget && _battleAttack.canDoAttackTarget (player.attackTarget)) {
            navMeshAgent.isStopped = true;
        } else if (player.attackTarget) {
            navMeshAgent.isStopped = false;
            navMeshAgent.SetDestination (player.attackTarget.transform.position);
        } else {
            navMeshAgent.isStopped = false;
            if (Vector3.Distance (player.transform.position, appointPos) < 0.2f) {
                // Within 0.2 of the current waypoint the minion moves to the next one. The index
                // is clamped at the last entry, so minions stay at the stronghold.
                movePosSeq++;
                if (movePosSeq > movePathList.Count - 1) {
                    movePosSeq = movePathList.Count - 1;
                }
                appointPos = movePathList [movePosSeq];
            }
        }
    }

    public override Vector3 getFirstStandPos ()
    {
        // The first stand point is the outer tower on the minion's attack lane.
        return battleManage.getStructureByType(player.team_type, structureType.outerTower, player.attack_way_type).transform.position;
    }
}
