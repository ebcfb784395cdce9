/*
 * Runs a hero's state-change side effects each frame. update heals the hero once a second while it
 * is in the home state. checkFSM then compares oldState, the state seen on the previous frame,
 * with the current state to fire transition actions. The current state is recorded only
 * afterwards, so each action fires once per transition. Nothing runs after the battle has ended.
 */
using UnityEngine;

public class HeroFSM {

    BattlePlayer player;
    fsmState oldState;
    float restoreBloodTime = 1f;
    float tpTime = 8f;
    float tpNeedTime = 8f;
    public HeroFSM(BattlePlayer _player)
    {
        player = _player;
    }

    public void update()
    {
        if(BattleManage.singleton.isBattleEnd())
        {
            return;
        }
        if (player.state == fsmState.home)
        {
            restoreBloodTime -= Time.deltaTime;
            if (restoreBloodTime <= 0)
            {
                restoreBloodTime = 1f;
                restoreBloodBySpring();
            }
        }
        checkFSM();
        oldState = player.state;
    }

    public void checkFSM()
    {
        if (player.state == fsmState.idle)
        {
        }
        else if(player.state == fsmState.retreat)
        {
        }

        // Retreating straight from attack adds a permanent -15% move speed buff, which is removed
        // below when the hero leaves retreat.
        if(oldState != fsmState.retreat && player.state == fsmState.retreat && oldState == fsmState.attack)
        {
            player.battleBuff.addBuff(BattleBuff.retreatBuffId, BuffType.MoveSpeed, -0.15f, BattleBuff.foreverTime);
            player.battleEffect.showRetreatEffect();
        }

        if (oldState != fsmState.tp && player.state == fsmState.tp)
        {
            player.battleEffect.showTpEffect();
        }

        if (oldState != fsmState.idle && player.state == fsmState.idle)
        {
        }

        if (oldState != fsmState.home && player.state == fsmState.home)
        {
            player.tryBuyEquipment();
        }

        // Coming out of home re-picks the lane with reason 1.
        if(oldState == fsmState.home && player.state == fsmState.idle)
        {
            player.battleAttackWay.resetAttackWay(1);
        }

        if(oldState == fsmState.gank && player.state != fsmState.gank)
        {
            player.heroGank.stopGank();
        }

        if(oldState == fsmState.retreat && player.state != fsmState.retreat)
        {
            player.battleBuff.removeBuff(BattleBuff.retreatBuffId);
        }
    }

    /// <summary>
    /// Each tick adds spring_max_hp_restore of max blood. Reaching full clamps blood and sends the
    /// hero to idle, which then triggers the home-to-idle lane reset.
    /// </summary>
    public void restoreBloodBySpring()
    {
        player.blood += player.bloodInit * BattleManage.spring_max_hp_restore;
        if (player.blood >= player.bloodInit)
        {
            player.blood = player.bloodInit;
            player.changeState(fsmState.idle);
        }
        player.setBloodPercent();
    }
}
