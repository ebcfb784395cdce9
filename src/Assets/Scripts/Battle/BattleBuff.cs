/*
 * Keeps a timed list of stat modifiers for each player and sums them by type for BattleAttribute
 * and other readers. An entry is identified by skill id plus type, and addBuff overwrites or
 * stacks an existing entry instead of adding a second one. Entries are never taken out of the
 * list, so an expired entry is one whose remainingTime is at or below zero. update counts down
 * every non-permanent entry each frame and runs halo entries that spread the big dragon buff to
 * allied minions. For heroes it also re-evaluates kill-based buffs once a second, using values
 * cached by setSkillValue.
 */
using UnityEngine;
using System.Collections.Generic;

public class buff
{
    public int skillId;
    public BuffType type;
    public float value;
    /// <summary>
    /// Seconds left. A value of exactly BattleBuff.foreverTime is never counted down, and zero or
    /// below means inactive.
    /// </summary>
    public float remainingTime;

    public buff(int skillId, BuffType type, float value, float remainingTime)
    {
        this.skillId = skillId;
        this.type = type;
        this.value = value;
        this.remainingTime = remainingTime;
    }
}

public class BattleBuff{

    BattlePlayer player;
    List<buff> buffList;

    /// <summary>
    /// Sentinel lifetime. update skips the countdown only on exact equality, so a buff added with
    /// this value stays active until removeBuff zeroes it.
    /// </summary>
    public static float foreverTime = 9999f;

    //公共BUFF 最好唯一 会直接根据ID顶掉同BUFF
    public static int jingyaId = 1001;
    public static int burstId = 1002;

    public static int smallDragonBuffId = 1003;
    public static int bigDragonBuffId = 1004;
    public static int retreatBuffId = 1005;
    public static int gankBuffId = 1006;

    public static int xintaibaozhaId = 1007;
    public static int teamKillCountLessSkillId = 1008;
    //死得很惨
    public static int dieCountLessSkillId = 1009;
    //所向披靡
    public static int killCountLessSkillId = 1010;

    //州府BUFF
    public static int haveChampionRedBehindBuffId = 1011;

    //玩家属性值(放在battleBard 便于公共值处理)
    public static int proficiencySkillId = 1012;

    //特战队技能
    public static int tactic68 = 2000 + 68;
    /// <summary>
    /// The 2000 offset keeps tactic ids apart from the 1001–1012 common ids.
    /// </summary>
    public static int tactic69 = 2000 + 69;
    public static int tactic72 = 2000 + 72;
    public static int tactic73 = 2000 + 73;
    public static int tactic74 = 2000 + 74;
    public static int tactic79 = 2000 + 79;
    public static int tactic81 = 2000 + 81;
    public static int tactic83 = 2000 + 83;

    //编队
    public static int lineupSkillStart = 3000;

    //公共BUFF 会根据是否顶替进行区分
    float checkTime = 1f;
    public BattleBuff(BattlePlayer _player)
    {
        player = _player;
        buffList = new List<buff>();
    }

    /// <summary>
    /// Cached values of skills 89–96 used by checkEverySecond; they stay 0 for non-heroes and until
    /// setSkillValue runs.
    /// </summary>
    float skill89_value;
    float skill90_value;
    float skill91_value;
    float skill92_value;
    float skill93_value;
    float skill94_value;
    float skill95_value;
    float skill96_value;
    /// <summary>
    /// Needs player.attribute to be ready. Until this runs, checkEverySecond adds the kill-based
    /// buffs with value 0.
    /// </summary>
    public void setSkillValue()
    {
        if(player.isHero())
        {
            skill89_value = SkillManage.getSkillValue(89, player.attribute);
            skill90_value = SkillManage.getSkillValue(90, player.attribute);
            skill91_value = SkillManage.getSkillValue(91, player.attribute);
            skill92_value = SkillManage.getSkillValue(92, player.attribute);
            skill93_value = SkillManage.getSkillValue(93, player.attribute);
            skill94_value = SkillManage.getSkillValue(94, player.attribute);
            skill95_value = SkillManage.getSkillValue(95, player.attribute);
            skill96_value = SkillManage.getSkillValue(96, player.attribute);
        }
    }

    public void update()
    {
        foreach (buff b in buffList)
        {
            // The halo check runs before the countdown, and checkHaloBuff ignores a halo whose
            // time is already at or below zero.
            if (b.type == BuffType.Halo)
            {
                checkHaloBuff(b);
            }
            if(b.remainingTime == BattleBuff.foreverTime)
            {
                continue;
            }
            float t0 = b.remainingTime;
            b.remainingTime -= Time.deltaTime;
            float t1 = b.remainingTime;
            //时间由0转为-1
            if (t0 >= 0 && t1 < 0)
            {
                expireBuff(b);
            }
        }
        checkBuffEffect();

        if(player.isHero())
        {
            checkEverySecond();
        }
    }

    /// <summary>
    /// Runs once a second for heroes. Trailing the enemy team in kills grants four stat buffs under
    /// one id. Having more kills than deaths grants one pair of buffs and clears the other pair,
    /// and otherwise the reverse, so after each check only one of those pairs is active. Example: 3
    /// kills and 3 deaths is not more kills than deaths, so the killCountLessSkillId pair applies.
    /// </summary>
    void checkEverySecond()
    {
        checkTime -= Time.deltaTime;
        if(checkTime > 0f)
        {
            return;
        }
        checkTime = 1f;

        if (player.getTeamKillCount() < player.getEnemyTeamKillCount())
        {
            addBuff(teamKillCountLessSkillId, BuffType.APM, skill89_value, foreverTime);
            addBuff(teamKillCountLessSkillId, BuffType.REACTION, skill90_value, foreverTime);
            addBuff(teamKillCountLessSkillId, BuffType.EXQUISITE, skill91_value, foreverTime);
            addBuff(teamKillCountLessSkillId, BuffType.SENSE, skill92_value, foreverTime);
        }
        else
        {
            removeBuff(teamKillCountLessSkillId);
        }

        if (player.kdaData.killCount > player.kdaData.dieCount)
        {
            addBuff(dieCountLessSkillId, BuffType.EXQUISITE, skill93_value, foreverTime);
            addBuff(dieCountLessSkillId, BuffType.SENSE, skill94_value, foreverTime);

            removeBuff(killCountLessSkillId);
        }
        else
        {
            addBuff(killCountLessSkillId, BuffType.APM, skill95_value, foreverTime);
            addBuff(killCountLessSkillId, BuffType.REACTION, skill96_value, foreverTime);

            removeBuff(dieCountLessSkillId);
        }

    }

    /// <summary>
    /// Shows the slow effect on a hero whenever its summed MoveSpeed modifier is negative, such as
    /// during the -0.15 retreat buff.
    /// </summary>
    void checkBuffEffect()
    {
        if(player.isHero())
        {
            if (getBuffValue(BuffType.MoveSpeed) < 0)
            {
                player.battleEffect.showJianSuEffect(true);
            }
            else
            {
                player.battleEffect.showJianSuEffect(false);
            }
        }
       
    }

    /// <summary>
    /// Updates in place when the same skill id and type already exist, even if that entry has
    /// expired. Without superimposition the value is replaced; with it the value is added. In both
    /// cases the timer restarts at keepTime. Example: 0.1 then 0.2 with superimposition gives 0.3,
    /// and without it gives 0.2.
    /// </summary>
    public void addBuff(int skill_id, BuffType type, float value, float keepTime, bool superimposition = false)
    {
        buff b = getBuff(skill_id, type);
        if (b != null)
        {
            if (superimposition)
            {
                b.value += value;
            }
            else
            {
                b.value = value; 
            }
            
            b.remainingTime = keepTime;
            return;
        }
        b = new buff(skill_id, type, value, keepTime);
        buffList.Add(b);
    }

    /// <summary>
    /// Only turns off the visual effects for the big dragon and jingyaId buffs. The entry stops
    /// counting through getBuffValue's remainingTime check, not here.
    /// </summary>
    public void expireBuff(buff b)
    {
        if (b.skillId == bigDragonBuffId)
        {
            player.bigDragonEffect.gameObject.SetActive(false);
        }else if(b.skillId == jingyaId)
        {
            player.jingYaEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks every entry with this id, whatever its type, as inactive by setting its time to 0;
    /// update then calls expireBuff for each of them on the next frame.
    /// </summary>
    public void removeBuff(int skill_id)
    {
        foreach(buff b in buffList)
        {
            if(b.skillId == skill_id)
            {
                b.remainingTime = 0f;
            }
        }
    }

    buff getBuff(int skill_id, BuffType type)
    {
        foreach(buff b in buffList)
        {
            if(b.skillId == skill_id)
            {
                if(b.type == type)
                {
                    return b;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first active entry with this id, checking only the id and not the type.
    /// </summary>
    public buff getActiveBuff(int skill_id)
    {
        foreach (buff b in buffList)
        {
            if (b.skillId == skill_id)
            {
                if (b.remainingTime > 0f)
                {
                    return b;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sums the values of all active entries of this type, so several skill ids can add to one
    /// type. For HeroBearDamage_p it also adds the negative RangeReduceDamage_p total of each other
    /// alive allied hero within BattleManage.nearby_range. Returns 0 when nothing matches.
    /// </summary>
    public float getBuffValue(BuffType type)
    {
        float addCount = 0;//added to the value
        foreach (buff b in buffList)
        {
            if (b.remainingTime > 0f && b.type == type)
            {
                addCount += b.value;
            }
        }
        if (type == BuffType.HeroBearDamage_p)
        {
            foreach (BattlePlayer hero in BattleManage.singleton.allHeros)
            {
                if (hero.team_type == player.team_type && hero != player && hero.isAlive())
                {
                    if (player.isTargetInRange(hero, BattleManage.nearby_range))
                    {
                        if (hero.battleBuff.getBuffValue(BuffType.RangeReduceDamage_p) < 0f)
                        {
                            float heroBearDamageValue = hero.battleBuff.getBuffValue(BuffType.RangeReduceDamage_p);
                            addCount += heroBearDamageValue;
                        } 
                    }
                }
            }
        }
        return addCount;
    }

    public void checkHaloBuff(buff b)
    {
        if(b.remainingTime <= 0)
        {
            return;
        }
        if(b.type != BuffType.Halo)
        {
            return;
        }
        if (b.skillId == BattleBuff.bigDragonBuffId)
        {
            checkBigDragonHalo();
        }

    }

    /// <summary>
    /// On each frame the halo is active, every alive allied minion within 800 yards of the holder
    /// gets 1-second big dragon buffs that depend on its soldier type, and its effect object is
    /// turned on. addBuff restarts the timer on each refresh, so a minion keeps the buffs while in
    /// range. It loses them about one second after leaving the range, when expireBuff hides the
    /// effect.
    /// </summary>
    void checkBigDragonHalo()
    {
        //inside the shield , minion apply the buff 
        
        float range = BattleMath.yards2meter(800f);
        float keepTime = 1f;

        foreach (BattlePlayer item in BattleManage.singleton.allPlayers)
        {
            if (item.isAlive() && item.isMinion() && item.team_type == player.team_type)
            {
                if (player.isTargetInRange(item, range))
                {
                    item.bigDragonEffect.gameObject.SetActive(true);
                    item.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.MoveSpeed, 0.2f, keepTime);
                    if(item.soldier_type == soldierType.melee)
                    {
                        item.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.AttackLevel_v, 5, keepTime);
                    }else if(item.soldier_type == soldierType.remote)
                    {
                        item.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.AttackRange_v, 600, keepTime);
                        item.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.AttackLevel_v, 15, keepTime);
                        item.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.AttackSpeed, -0.5f, keepTime);
                    }else if(item.soldier_type == soldierType.super)
                    {
                        item.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.AttackSpeed, 0.25f, keepTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the Halo entry counts, so minions that received the spread big dragon buffs of other
    /// types do not report true.
    /// </summary>
    public bool isHaveBigDragonBuff()
    {
        buff b = getBuff(BattleBuff.bigDragonBuffId, BuffType.Halo);
        if (b != null)
        {
            if (b.remainingTime > 0) { return true; }
        }
        return false;
    }

    public bool isHaveBuff(int skill_id)
    {
        foreach(buff b in buffList)
        {
            if(b.skillId == skill_id)
            {
                if (b.remainingTime > 0f)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
