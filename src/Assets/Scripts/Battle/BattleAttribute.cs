/*
 * Computes a player's effective combat values from base stats, active buffs and, for heroes,
 * tactic skill rates. initRoleAttribute must run first: it caches the four mental stats with staff
 * skill bonuses applied. The apm, reaction, exquisite and sense getters then scale those cached
 * values by buff percentages on every read, and they return 0 before that call.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleAttribute{

    BattlePlayer player;

    float init_apm;
    float init_reaction;
    float init_exquisite;
    float init_sense;

    public BattleAttribute(BattlePlayer _player)
    {
        player = _player;
    }

    public void initRoleAttribute()
    {
        List<float> final = player.attribute.getRealBattleAttributeList();

        init_apm = final[0] * (1+ player.attribute.getStaffSkillBuffValue(staffSkillBuff.APM));
        init_reaction = final[1] * (1 + player.attribute.getStaffSkillBuffValue(staffSkillBuff.Reflexes));
        init_exquisite = final[2] * (1 + player.attribute.getStaffSkillBuffValue(staffSkillBuff.Accuracy));
        init_sense = final[3] * (1 + player.attribute.getStaffSkillBuffValue(staffSkillBuff.Intuition));
    }

    //********* read value *********
    public float moveSpeed
    {
        // The move speed rate is the buff sum plus the tactic skill rate. BearEscapeReduceSpeed_p
        // is added back only when that sum is negative. Example: a sum of -0.15 and 0.1 of that
        // buff give -0.05, so speed is 0.95 of base.
        get {
            float v = player.battleBuff.getBuffValue(BuffType.MoveSpeed);
            float s = 0f;
            if (player.isHero())
            {
                s = player.tacticSkill.getFloatValue(SkillValueType.moveSpeedRate);
            }
            float final = v + s;
            if (final < 0f)
            {
                float bearEscapeBuff = player.battleBuff.getBuffValue(BuffType.BearEscapeReduceSpeed_p);
                final += bearEscapeBuff;
            }
            return player.moveSpeed * (1f + final);
        }
    }

    public float attack_interval
    {
        get
        {
            float s = 0f;
            if (player.isHero())
            {
                s = player.tacticSkill.getFloatValue(SkillValueType.attackSpeedRate);
            }
            // A positive AttackSpeed or skill rate shortens the interval and a negative one
            // lengthens it: 0.25 gives 0.75 of base, while -0.5 gives 1.5 of base.
            return player.attack_interval * (1f - player.battleBuff.getBuffValue(BuffType.AttackSpeed) - s);
        }
    }

    public float apm
    {
        get
        {
            return init_apm * (1f + player.battleBuff.getBuffValue(BuffType.APM));
        }
    }

    public float reaction
    {
        get
        {
            return init_reaction * (1f + player.battleBuff.getBuffValue(BuffType.REACTION));
        }
    }

    public float exquisite
    {
        get
        {
            return init_exquisite * (1f + player.battleBuff.getBuffValue(BuffType.EXQUISITE));
        }
    }

    public float sense
    {
        get
        {
            return init_sense * (1f + player.battleBuff.getBuffValue(BuffType.SENSE));
        }
    }

    public float attackLevel
    {
        get
        {
            // The flat AttackLevel_v is added before the AttackLevel_p percentage multiplies.
            // Example: base 10, plus 5, with 20% gives 18.
            return (player.attackLevel + player.battleBuff.getBuffValue(BuffType.AttackLevel_v)) * (1f + player.battleBuff.getBuffValue(BuffType.AttackLevel_p));
        }
    }



}
