/*
 * Lets a jungle hero gather nearby allied laners to take the big or small dragon, and then runs
 * that fight. Once a second an idle jungle hero checks the big dragon, then the small one, looking
 * for the smallest group of free allies that passes a kill estimate. On success every hero in
 * dragonCallHeroList gets the dragon as its target and enters the dragon state. Each frame
 * checkCallList watches that group, and as soon as any member leaves the dragon state the whole
 * group is sent back to idle.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HeroDragon
{
    public BattlePlayer targetDragon;

    BattlePlayer player;
    float checkTime = 0f;
    float checkInterval = 1f;

    /// <summary>
    /// The call ranges are in yards and go through BattleMath.yards2meter. The kill values are the
    /// highest time ratio that judgeKillDragonByList accepts.
    /// </summary>
    float bigDragonCallRange = 4000f;
    float smallDragonCallRange = 3500f;
    float bigDragonKillValue = 0.7f;
    float smallDragonKillValue = 1f;

    public List<BattlePlayer> dragonCallHeroList = new List<BattlePlayer>();
    

    public HeroDragon(BattlePlayer _player)
    {
        player = _player;
    }


    public void update()
    {
        checkCallList();
        if (player.state == fsmState.dragon)
        {
            checkFightDragonTarget();
        }
        else
        {
            if (!player.isJungle())
            {
                return;
            }
            checkCD();
        }
    }

    public void checkCD()
    {
        //检查是否有小龙或者大龙出现
        checkTime -= Time.deltaTime;
        if(checkTime <= 0)
        {
            checkTime = checkInterval;
            checkDragon();
        }
    }

    /// <summary>
    /// A member that drops out releases every other member too, for example when
    /// checkFightDragonTarget sets it idle after the dragon dies.
    /// </summary>
    public void checkCallList()
    {
        if (dragonCallHeroList.Count > 0)
        {
            bool isDel = false;
            foreach (BattlePlayer hero in dragonCallHeroList)
            {
                if (hero.state != fsmState.dragon)
                {
                    BattleTools.debugLog(hero.gameObject.name + " 退出了 打龙状态!!!!!!!!!!!!!!!!!!!!", logType.Default);
                    isDel = true;
                }
            }
            if (isDel)
            {
                foreach (BattlePlayer hero in dragonCallHeroList)
                {
                    hero.changeState(fsmState.idle);
                }
                dragonCallHeroList.Clear();
            }
        }
    }

    public void checkDragon()
    {
        if (player.state != fsmState.idle)
        {
            return;
        }
        bool isCallBig = false;
        bool isCallSmall = false;
        isCallBig = checkCallDragon(BattleManage.singleton.bigDragon);
        if (!isCallBig)
        {
            isCallSmall = checkCallDragon(BattleManage.singleton.smallDragon);
        }
        
        if(isCallBig || isCallSmall)
        {
            dragonCallHeroList.Add(player);
            foreach (BattlePlayer p in dragonCallHeroList)
            {
                p.attackTarget = targetDragon;
                p.heroDragon.targetDragon = targetDragon;
                p.changeState(fsmState.dragon);
            }
        }
    }

    /// <summary>
    /// Fails when the dragon is dead, the player already has a target, or the player is out of
    /// range. Otherwise it collects alive, idle, non-jungle allies in range whose lane is free. It
    /// then tries groups in list order, first none, then the first ally, then the first two and so
    /// on, and keeps the first group that passes. That group replaces dragonCallHeroList, and
    /// checkDragon then adds the player.
    /// </summary>
    bool checkCallDragon(BattlePlayer dragon)
    {
        if (!dragon.isAlive()){return false;}
        if (player.attackTarget != null) {return false;}
        float range = smallDragonCallRange;
        if (dragon == BattleManage.singleton.bigDragon)
        {
            range = bigDragonCallRange;
        }
        if(!dragon.isTargetInRange(player, BattleMath.yards2meter(range)))
        {
            return false;
        }
        dragonCallHeroList.Clear();

        List<BattlePlayer> checkList = new List<BattlePlayer>();
        foreach (BattlePlayer hero in BattleManage.singleton.allHeros)
        {
            if (hero.isAlive() && hero.team_type == player.team_type && !hero.isJungle() && hero.state == fsmState.idle 
                && dragon.isTargetInRange(hero, BattleMath.yards2meter(range))
                && checkLineHeroFree(hero))
            {
                checkList.Add(hero);
            }
        }

        for (int j = 0; j <= checkList.Count; j++)
        {
            List<BattlePlayer> checkCallList = new List<BattlePlayer>();
            for (int i = 0; i <= j; i++)
            {
                if (i > 0)
                {
                    checkCallList.Add(checkList[i - 1]);
                }
                if (judgeKillDragonByList(dragon, checkCallList))
                {
                    dragonCallHeroList = checkCallList;
                    this.targetDragon = dragon;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Compares how long the group needs to kill the dragon with how long the dragon needs to kill
    /// the group; damage counts at half against the big dragon. Example for the small dragon:
    /// bloodInit 1000 against a hero with attackLevel 50 gives 20, and hero blood 500 against
    /// dragon attackLevel 20 gives 25. The ratio 20/25 = 0.8 is under 1, so the hero goes alone.
    /// </summary>
    bool judgeKillDragonByList(BattlePlayer dragon,List<BattlePlayer> list)
    {
        float aceRatio = 1f;
        if (dragon == BattleManage.singleton.bigDragon)
        {
            aceRatio = 0.5f;
        }
        float score1 = player.battleAttribute.attackLevel * aceRatio;
        float score2 = player.blood;

        foreach (BattlePlayer p in list)
        {
            score1 += p.battleAttribute.attackLevel * aceRatio;
            score2 += p.blood;
        }

        float attack_time = dragon.bloodInit / score1;
        float hit_time = score2 / dragon.battleAttribute.attackLevel;
        float value = bigDragonKillValue;
        if(dragon == BattleManage.singleton.smallDragon)
        {
            value = smallDragonKillValue;
        }
        if (attack_time / hit_time < value)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A laner is free only when no enemy hero sees it and no alive enemy hero on its outermost
    /// tower's lane is within 3000 yards of that tower. A laner with no such tower counts as free.
    /// </summary>
    bool checkLineHeroFree(BattlePlayer hero)
    {
        if(!hero.isNotInEnemyHeroView())
        {
            return false;
        }

        BattlePlayer tower = hero.battleAttackWay.getSelfOutermostTower();
        if (tower != null)
        {
            List<BattlePlayer> enemyLineUpList = new List<BattlePlayer>();
            foreach (BattlePlayer item in BattleManage.singleton.allHeros)
            {
                if (item.isAlive() && item.team_type != player.team_type && item.attack_way_type == tower.way_type)
                {
                    if (tower.isTargetInRange(item, BattleMath.yards2meter(3000f)))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }



    /// <summary>
    /// Going idle when the dragon is missing or dead also makes the next checkCallList release the
    /// rest of the group.
    /// </summary>
    void checkFightDragonTarget()
    {
        if(targetDragon == null || targetDragon.isDie)
        {
            player.changeState(fsmState.idle);
            return;
        }
        if(player.isTargetInAttackRange(targetDragon))
        {
            player._battleAttack.tryDoAttackTarget(targetDragon);
        }
    }
}
