/*
 * Sends a hero home by teleport when it is worn down or has enough money for upgrades. Every
 * update, isReachCondition scores affordable upgrades and lost blood, and a hero in battle state
 * is switched to the tp state. While inTping is set, a countdown runs: reaching zero warps the
 * hero home through finishTP. Leaving the tp state first cancels it through leaveTP.
 */
using System;
using LitJson;
using UnityEngine;

[Serializable]
public class HeroTP
{
    BattlePlayer player;
    public bool inTping;
    float tpTime = 6;
    public HeroTP(BattlePlayer _player)
    {
        this.player = _player;
    }

    /// <summary>
    /// The fraction of max blood lost that earns each 2 TP points. Blue uses 0.16, 0.15 or 0.14 for
    /// attackStrategy 1 to 3; every other case uses 0.15.
    /// </summary>
    public float tpPointValue
    {
        get
        {
            if (player.team_type == teamType.blue)
            {
                if(BattleManage.singleton.attackStrategy==1)
                {
                    return 0.16f;
                } 
                if( BattleManage.singleton.attackStrategy==2)
                {
                    return 0.15f;
                }
                if( BattleManage.singleton.attackStrategy==3)
                {
                    return 0.14f;
                }
            }
            return 0.15f;
        }
    }
    
    public float tpNeedTime
    {
        get
        {
            if (player.battleBuff.isHaveBigDragonBuff())
            {
                return 3.0f;
            }
            return 6.0f;
        }
    }

    public void update()
    {
        if (isReachCondition() && player.state == fsmState.battle)
        {
            player.changeState(fsmState.tp);
        }
        if (inTping)
        {
            tpTime -= Time.deltaTime;
            if (tpTime <= 0)
            {
                finishTP();
            }

            // This check also runs right after finishTP in the same frame. inTping is cleared only
            // here, through leaveTP.
            if (player.state != fsmState.tp)
            {
                leaveTP();
            }
        }
    }

    public void startTP()
    {
        // Repeat calls during a teleport don't restart the countdown.
        if (inTping)
        {
            return;
        }
        inTping = true;
        tpTime = tpNeedTime;
        player.showTPEffect();
    }

    public void leaveTP()
    {
        if (!inTping)
        {
            return;
        }
        inTping = false;
        player.unShowTPEffect();
    }

    public void finishTP()
    {
        player.changeState(fsmState.home);
        player._battleMove.navMeshAgent.Warp(player.homeTransform.position);
        if (player.battleBuff.isHaveBigDragonBuff())
        {
            // With the big dragon buff, arriving home also restores half of bloodInit.
            player.addBlood(player.bloodInit * 0.5f);
        }
    }

    public bool isReachCondition()
    {
        int point = 0;
        int upEquPoint = 0;
        int bloodPoint = 0;
        
         // Each affordable equipment upgrade is worth 2 points.
         upEquPoint = getUpEquipmentTimes() *2;
        float tempBlood = player.bloodInit - player.blood;
        float lossBloodPercent=tempBlood/player.bloodInit;
        // Example: with tpPointValue 0.15 and 46% blood lost, floor(3.07) = 3 gives 6 points.
        // Adding 2 affordable upgrades (4 points) reaches the threshold of 10.
        bloodPoint = (Mathf.FloorToInt(lossBloodPercent / this.tpPointValue))*2;
        point = upEquPoint + bloodPoint;
        player.VVV_tpPoint = point;
        player.VVV_tpBloodPoint = bloodPoint;
        if (point >= 10)
        {
            // A jungler fighting a jungle monster never teleports, however high its score.
            if (player.isJungle() && player.attackTarget != null && player.attackTarget.isJungleMonster())
            {
                return false;
            }
            return true;
        }
        return false;
     }

    /// <summary>
    /// Simulates buying successive equipment upgrades with a local copy of the hero's money,
    /// walking the upgrade table from the current level. It stops at the first level it can't
    /// afford or whose cost is 0. The player's own money and level are not changed. Unrecognised
    /// positions fall back to the TOP column.
    /// </summary>
    int getUpEquipmentTimes()
    {
        int times = 0;
        string tempPos = "tank_TOP";
        switch (player.attribute.battlePosId.ToUpper())
        {
            case "TOP":
                tempPos = "tank_TOP";
                break;
            case "JUN":
                tempPos = "Vanguard_JUN";
                break;
            case "MID":
                tempPos = "mage_MID";
                break;
            case "ADC":
                tempPos = "ADC";
                break;
            case "SUP":
                tempPos = "tank_SUP";
                break;
        }
        int equipment_level = player.equipment_level;
        float money = player.money;
        while (true)
        {
            JSONNode cur = ConfigManage.Data["battle_hero_equipment_upgrade"][equipment_level];
            int cost = cur[tempPos + "_equipment_upgrade_gold"].AsInt;
            if (cost == 0)
            {
                break;
            }
            if (money >= cost)
            {
                equipment_level++;
                times++;
                money -= cost;
            }
            else
            {
                break;
            }
        }
        return times;
    }
}
