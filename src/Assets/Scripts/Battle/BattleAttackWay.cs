/*
 * Chooses which lane a BattlePlayer pushes and looks up structures along that lane. resetAttackWay
 * is the entry point: it writes player.attack_way_type by trying jungle handling first, then a
 * one-shot TPBackDefenseWay, then the blue team's forced mid push, then the lane of the tower
 * cached at construction, and finally a push strategy. The outermost-structure lookups loop over
 * BattleManage.attackStructureSeq outside and allStructures inside, so the earliest structure type
 * in that sequence with a match wins. Several lookups read the attack_way_type that resetAttackWay
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleAttackWay{
    
    BattlePlayer player;

    /// <summary>
    /// Enemy outer tower on the player's way_type, found once in the constructor; resetAttackWay
    /// follows its lane while it stays alive.
    /// </summary>
    BattlePlayer defaultAttackTower;
    /// <summary>
    /// One-shot lane override: when it is not none, the next non-jungle resetAttackWay uses it and
    /// sets it back to none.
    /// </summary>
    public wayType TPBackDefenseWay;

    float checkTime = 1f;


    public BattleAttackWay(BattlePlayer _player)
    {
        player = _player;
        // Uses player.way_type as it stands when this object is built, so a later change to
        // way_type does not move the cached tower.
        defaultAttackTower = setSelfDefaultTower();
    }

    public void update()
    {
    }

    /// <summary>
    /// Leaves jungle status first, passing the new lane, then writes the lane and puts the player
    /// into retreat.
    /// </summary>
    public void forceChangeWay(wayType way)
    {
        if(player.heroJungle.isInJungleStatus())
        {
            player.heroJungle.outJungleStatus(way);
        }
        player.attack_way_type = way;
        player.changeState(fsmState.retreat);
    }

    /// <summary>
    /// For a jungle player, reason 3 always enters jungle status, while reason 1 does so only when
    /// heroJungle.activeAttackWay is set; HeroFSM passes 1 when a hero goes from home to idle. A
    /// jungle player returns before the lane logic, so attack_way_type is not written for it here.
    /// </summary>
    public void resetAttackWay(int reason = 0)
    {
        if(player.isJungle())
        {
            if(reason == 3)//进门先刷野
            {
                player.heroJungle.inToJungleStatus();
            }
            if(player.heroJungle.activeAttackWay)
            {
                if(reason == 1)
                {
                    player.heroJungle.inToJungleStatus();
                }

            }
            return;
        }

        if(TPBackDefenseWay != wayType.none)
        {
            player.attack_way_type = TPBackDefenseWay;
            TPBackDefenseWay = wayType.none;
            return;
        }

        // Blue with pushStrategy 1 goes mid unless ClubController's battleMidPushAI is set. In
        // that case it falls through to the cached tower's lane, and once that tower is down it
        // reaches pushStrategy 1 below, which also gives mid.
        if(player.team_type == teamType.blue && BattleManage.singleton.pushStrategy == 1 && !ClubController.singleton.battleMidPushAI)
        {
            player.attack_way_type = wayType.mid;
        }
        else if(defaultAttackTower && defaultAttackTower.isAlive())
        {
            player.attack_way_type = defaultAttackTower.way_type;
        }
        else
        {
            // The red team always uses strategy 2; only blue reads BattleManage.pushStrategy. A
            // value other than 1, 2 or 3 leaves attack_way_type unchanged.
            int pushStrategy = 2;
            if(player.team_type == teamType.blue) {pushStrategy = BattleManage.singleton.pushStrategy;}
            if (pushStrategy == 1)
            {
                setAttackWayMid();
            }
            else if (pushStrategy == 2)
            {
                setAttackWayByEnemyTower();
            }
            else if (pushStrategy == 3)
            {
                setAttackWay41();
            }
        }
    }

    /// <summary>
    /// Returns the first enemy outerTower in allStructures whose way_type equals the player's, or
    /// null when there is none.
    /// </summary>
    public BattlePlayer setSelfDefaultTower()
    {
        foreach (BattlePlayer build in BattleManage.singleton.allStructures)
        {
            if (build.team_type != player.team_type)
            {
                if(build.way_type == player.way_type)
                {
                    if(build.structure_type == structureType.outerTower)
                    {
                        return build;
                    }
                }
            }
        }
        return null;
    }


    public void setAttackWayMid()
    {
        player.attack_way_type = wayType.mid;
    }

    /// <summary>
    /// Takes the enemy's next target for each lane and heads for the nearest one. A stronghold or
    /// incisorTower can be returned for any lane, so when one of those is nearest the player goes
    /// mid; otherwise it follows that tower's lane. Only targets closer than 999 count, and if none
    /// qualify the lane is left as it was.
    /// </summary>
    public void setAttackWayByEnemyTower()
    {
        List<BattlePlayer> attackWayList = new List<BattlePlayer>();
        attackWayList.Add(getEnemyOutermostTower(wayType.top));
        attackWayList.Add(getEnemyOutermostTower(wayType.mid));
        attackWayList.Add(getEnemyOutermostTower(wayType.bot));
        float minDis = 999;
        BattlePlayer target = null;
        foreach (BattlePlayer item in attackWayList)
        {
            float dis = Vector2.Distance(item.pos, player.pos);
            if (dis < minDis)
            {
                target = item;
                minDis = dis;
            }
        }
        if (target != null)
        {
            if (target.structure_type == structureType.stronghold || target.structure_type == structureType.incisorTower)
            {
                player.attack_way_type = wayType.mid;
            }
            else
            {
                player.attack_way_type = target.way_type;
            }

        }
    }


    /// <summary>
    /// Only a hero on battleStation.top picks a side lane; every other station goes mid. If the
    /// enemy's outermost target for bot is a lane structure, it goes bot. If bot already resolves
    /// to a stronghold or incisorTower but top does not, it goes top. If both resolve to those, it
    /// picks one with CommonManage.isRandomHit(0.5f).
    /// </summary>
    public void setAttackWay41()
    {
        if (player.battle_station == battleStation.top)
        {

            BattlePlayer enemy_bot = getEnemyOutermostTower(wayType.bot);
            BattlePlayer enemy_top = getEnemyOutermostTower(wayType.top);

            if ((enemy_bot.structure_type == structureType.incisorTower || enemy_bot.structure_type == structureType.stronghold))
            {
                if ((enemy_top.structure_type == structureType.incisorTower || enemy_top.structure_type == structureType.stronghold))
                {
                    //如果都能推 
                    if(CommonManage.isRandomHit(0.5f))
                    {
                        player.attack_way_type = wayType.top;
                    }
                    else
                    {
                        player.attack_way_type = wayType.bot;
                    }
                    
                }
                else
                {
                    player.attack_way_type = wayType.top;
                }
            }
            else
            {
                player.attack_way_type = wayType.bot;
            }

        }
        else
        {
            player.attack_way_type = wayType.mid;
        }

    }

    /// <summary>
    /// Walks the structure types in attackStructureSeq order and returns the first alive enemy
    /// structure of the current type. A stronghold or incisorTower matches on any lane; any other
    /// type must sit on the given way. Example: if the sequence lists outer towers before
    /// strongholds and the top outer tower is alive, way top returns that tower even while a
    /// stronghold is alive. Returns null when nothing matches.
    /// </summary>
    public BattlePlayer getEnemyOutermostTower(wayType way)
    {
        //前两条线 最外层塔 => 水晶    第三条路高地   和   本条路中央高地
        foreach (structureType structureType in BattleManage.attackStructureSeq)
        {
            foreach (BattlePlayer build in BattleManage.singleton.allStructures)
            {

                if (build.team_type != player.team_type)
                {
                    if (structureType == build.structure_type)
                    {
                        if (build.isAlive())
                        {
                            if (structureType == structureType.incisorTower || structureType == structureType.stronghold)
                            {
                                return build;
                            }
                            else
                            {
                                if (build.way_type == way)
                                {
                                    return build;
                                }
                            }

                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as getEnemyOutermostTower, but the lane is the player's current attack_way_type.
    /// </summary>
    public BattlePlayer getNextTargetTower()
    {
        //前两条线 最外层塔 => 水晶    第三条路高地   和   本条路中央高地
        foreach (structureType structureType in BattleManage.attackStructureSeq)
        {
            foreach (BattlePlayer build in BattleManage.singleton.allStructures)
            {

                if (build.team_type != player.team_type)
                {
                    if (structureType == build.structure_type)
                    {
                        if (build.isAlive())
                        {
                            if (structureType == structureType.incisorTower || structureType == structureType.stronghold)
                            {
                                return build;
                            }
                            else
                            {
                                if (build.way_type == player.attack_way_type)
                                {
                                    return build;
                                }
                            }

                        }
                    }
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Searches the player's own structures on attack_way_type in attackStructureSeq order. Every
    /// type, stronghold and incisorTower included, must be on that lane. A barrack is returned
    /// whether it is alive or not; any other type is returned only while alive.
    /// </summary>
    public BattlePlayer getSelfOutermostTowerLeastBarrack()
    {
        foreach (structureType structureType in BattleManage.attackStructureSeq)
        {
            foreach (BattlePlayer build in BattleManage.singleton.allStructures)
            {

                if (build.team_type == player.team_type)
                {
                    if (structureType == build.structure_type)
                    {
                        if (build.way_type == player.attack_way_type)
                        {
                            if (structureType == structureType.barrack)
                            {
                                return build;
                            }
                            else
                            {
                                if (build.isAlive())
                                {
                                    return build;
                                }
                            }
                        }


                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Own-team counterpart of getEnemyOutermostTower on attack_way_type. It returns the first
    /// alive stronghold or incisorTower on any lane, or the first alive structure of another type
    /// on that lane, in attackStructureSeq order. HeroDragon uses it to judge whether a laner's
    /// lane is under pressure.
    /// </summary>
    public BattlePlayer getSelfOutermostTower()
    {
        foreach (structureType structureType in BattleManage.attackStructureSeq)
        {
            foreach (BattlePlayer build in BattleManage.singleton.allStructures)
            {

                if (build.team_type == player.team_type)
                {
                    if (structureType == build.structure_type)
                    {
                        if (build.isAlive())
                        {
                            if (structureType == structureType.incisorTower || structureType == structureType.stronghold)
                            {
                                return build;
                            }
                            else
                            {
                                if (build.way_type == player.attack_way_type)
                                {
                                    return build;
                                }
                            }

                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the nearest own structure within 99 units of the player. Towers count only while
    /// alive; other structures count alive or not. A non-jungle player only considers its
    /// attack_way_type lane, while a jungle player considers all lanes. Logs an error and returns
    /// null when nothing qualifies.
    /// </summary>
    public BattlePlayer getSelfNearestTower()
    {
        BattlePlayer nearPlayer = null;
        float maxDis = 99f;
        foreach (BattlePlayer build in BattleManage.singleton.allStructures)
        {
            if (build.team_type == player.team_type)
            {
                if (build.isTower() && build.isAlive() || !build.isTower())
                {
                    if (!player.isJungle() && build.way_type != player.attack_way_type) { continue; }
                    float dis = Vector2.Distance(build.pos, player.pos);
                    if (dis < maxDis)
                    {
                        maxDis = dis;
                        nearPlayer = build;
                    }
                }
            }
        }
        if (nearPlayer == null)
        {
            Debug.LogError("getSelfNearestTower Error");
        }
        return nearPlayer;
    }


    /// <summary>
    /// Picks a teleport point. The first choice is the nearest own structure that is no farther
    /// from homePos than the player is; a tp guide point replaces it when the guide is at least as
    /// close. Candidates follow the tower-alive and lane rules of getSelfNearestTower, except that
    /// a stronghold is allowed on any lane.
    /// </summary>
    public Vector3 getSelfNearestPos4TP(bool isUseTpGuide = true)
    {
        //选择离自己最近的其他塔
        BattlePlayer nearPlayer = null;
        float maxDis = 99f;
        foreach (BattlePlayer build in BattleManage.singleton.allStructures)
        {
            bool isCheck = true;
            if (build.team_type != player.team_type) { isCheck = false; }
            if (isCheck && build.isTower() && !build.isAlive()) { isCheck = false; }
            if (isCheck && build.structure_type != structureType.stronghold && !player.isJungle() && build.way_type != player.attack_way_type) { isCheck = false; }
            
            if(isCheck)
            {
                // A structure farther from home than the player is dropped, so only structures
                // between the player and home remain and the player never teleports forward.
                float dis1 = Vector2.Distance(player.pos, player.homePos);
                float dis2 = Vector2.Distance(build.pos, player.homePos);
                if (dis2 > dis1) { isCheck = false; }
            }

            if (isCheck)
            {
                float dis = Vector2.Distance(build.pos, player.pos);
                if (dis < maxDis)
                {
                    maxDis = dis;
                    nearPlayer = build;
                }
            }
        }

        // Guide positions are compared in x and z against the 2D pos values. A guide qualifies
        // only when it is more than 0.2 farther from enemyHomePos than the player is, so guides
        // always lie behind the player; the nearest qualifying guide wins.
        if(isUseTpGuide)
        {
            Transform gui = null;
            float maxGuiDis = 9999f;
            foreach(Transform guide in BattleManage.singleton.tpGuidePoints)
            {
                // Each team skips one named guide: red skips "r_n" and blue skips "b_n".
                if(guide.name == "r_n" && player.team_type == teamType.red) { continue;}
                if (guide.name == "b_n" && player.team_type == teamType.blue) { continue; }
                Vector2 guiPos = new Vector2(guide.position.x, guide.position.z);
                float dis1 = Vector2.Distance(player.pos, player.enemyHomePos);
                float dis2 = Vector2.Distance(guiPos, player.enemyHomePos);
                float dis3 = Vector2.Distance(guiPos, player.pos);
                if (dis2 - 0.2f > dis1 )
                {
                    if(dis3 < maxGuiDis)
                    {
                        maxGuiDis = dis3;
                        gui = guide;
                    }
                }
            }

            // A guide is used only when a structure was also found and the guide is as close or
            // closer; ties go to the guide.
            if(gui != null && nearPlayer != null)
            {
                float toGuiDis = Vector2.Distance(player.pos, new Vector2(gui.position.x, gui.position.z));
                float toNearPlayerDis = Vector2.Distance(player.pos, new Vector2(nearPlayer.transform.position.x, nearPlayer.transform.position.z));
                if(toGuiDis <= toNearPlayerDis)
                {
                    return gui.position;
                }
            }
        }

        // With no structure the result is the home position. Otherwise it is the structure's
        // position moved 0.2 units toward home. Example: a structure at (10,0,0) and home at
        // (0,0,0) give (9.8,0,0).
        if (nearPlayer == null)
        {
            return player.homeTransform.position;
        }
        else
        {
            return nearPlayer.transform.position + (player.homeTransform.position - nearPlayer.transform.position).normalized * 0.2f;
        }

    }
    

}
