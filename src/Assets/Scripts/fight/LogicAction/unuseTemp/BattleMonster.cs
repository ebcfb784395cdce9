/*
 * Runs a jungle monster on top of BattlePlayer, with its stats read from the "battle_monster_base"
 * row picked by monster_type and from the per-level table. initAtttibute fills stats, registers
 * dragons and every monster with battleManage, then runs the base setup and shows the sprite only
 * after initial_time. On death, triggerDie pays hero killers, grants team dragon buffs and
 * schedules doRevive after respawn_interval. Each revive raises the level (capped at 18) except
 * for monster 8, which instead levels on a timer in Update. KDAData is a separate serializable
 * record of one player's match statistics.
 */
using UnityEngine;
using LitJson;

public class BattleMonster : BattlePlayer
{

    /// <summary>
    /// Kept after initAtttibute so triggerDie can still read slayer_reward_exp when the monster
    /// dies.
    /// </summary>
    JSONNode configNode;
    
    int monsterId;//怪物的id ， 
    float initial_time;//刷新时间
    const float selfUpgradeDefaultTime = 9999f;
    /// <summary>
    /// Stays at 9999 for every monster except 8; initAtttibute replaces it with
    /// monster8_level_up_time for monster 8.
    /// </summary>
    float monster8UpgradeTime = selfUpgradeDefaultTime;//xdy怪物的升级时间

    void Start()
    {
        // Start is hidden rather than overridden, so the base setup must be called explicitly
        // before hiding the sprite.
        base.Start();
        showAliveStatus(false);//初始状态下XDY是隐藏的
    }

    void Update()
    {
        // Monster 8 counts down only once battleRealTime has passed its initial_time; on reaching
        // zero it is reset to the full interval, so any negative leftover is dropped.
        if (monsterId == 8 && battleManage.battleRealTime > initial_time)
        {
            monster8UpgradeTime -= Time.deltaTime;
            if (monster8UpgradeTime <= 0f)
            {
                monster8UpgradeTime = BattleManage.monster8_level_up_time;
                upgradeBigDragonLevel();
            }
        }
        //暴君和主宰回血
        if (attack_cd < -1f && battleManage.battleRealTime - lastBeAttackTime > 5f)
        {
            // Setting attack_cd to 0 makes the check false until attack_cd drops below -1 again,
            // so the heal of monster_max_hp_restore times bloodInit is not repeated every frame.
            attack_cd = 0f;
            addBlood(bloodInit * BattleManage.monster_max_hp_restore);
        }

        checkBloodBarIsShow();
        base.Update();
    }
    

    public override void initAtttibute()
    {
        // monster_type values start at 1 while rows start at 0, so type 3 reads row 2.
        int configIndex = (int)monster_type - 1;
        configNode = ConfigManage.Data["battle_monster_base"][configIndex];
        //读取配置信息并初始化属性
        monsterId = configNode["monster_id"].AsInt;
        name = (string)configNode["monster_name"];
        level = configNode["base_level"].AsInt;
        initial_time = configNode["initial_time"].AsFloat;//刷新时间
        // Converts attacks per second into seconds per attack, e.g. attack_speed 2 gives 0.5.
        attack_interval = 1.0f / configNode["attack_speed"].AsFloat;
        // Configured range is tripled and then divided by yards2meter, the same unit conversion
        // used for move_speed.
        attack_radius = 3f * configNode["attack_range"].AsFloat / BattleManage.yards2meter;
        view_radius = 0;
        moveSpeed = configNode["move_speed"].AsFloat / BattleManage.yards2meter;
        slayer_bonus = configNode["slayer_bonus"].AsInt;
        global_extra_bonus_each = configNode["global_extra_bonus_each"].AsFloat;
        global_reward_exp_each = configNode["global_reward_exp_each"].AsFloat;
        respawn_interval = configNode["respawn_time"].AsFloat;//复活间隔
        //level attributes
        if (monsterId != 8)
        {
            setLevelAttribute();
        }
        else//xdy
        {
            attackLevel = BattleManage.monster8_base_attack;
            defenseLevel = BattleManage.monster8_base_defense;
            armor = BattleManage.monster8_armor;
            monster8UpgradeTime = BattleManage.monster8_level_up_time;
        }
        // Blood is filled only after the stats are set, so it starts at the full value
        // setBloodInit computes.
        setBloodInit();
        blood = bloodInit;
        //大小龙的引用
        if (monster_type == monsterType.bigDragon)
        {
            // Dragons start flagged dead so they count as absent until the delayed setup makes
            // them appear.
            isDie = true;
            battleManage.bigDragon = this;
        }
        else if (monster_type == monsterType.smallDragon)
        {
            isDie = true;
            battleManage.smallDragon = this;
        }
        battleManage.allMonsters.Add(this);

        //monster的被点击范围
        if (monster_type == monsterType.bigDragon)
        {
            body_radius = 0.18f;
        }
        else if (monster_type == monsterType.smallDragon)
        {
            body_radius = 0.15f;
        }

        // Until initial_time elapses the base setup has not run and the sprite stays hidden as set
        // in Start.
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            base.initAtttibute();
            showAliveStatus(true);
        }, initial_time));

        initBloodBar();//初始化血条
    }

    public void setLevelAttribute()
    {
        float attack = 0;
        float defense = 0;
        float armor = 0;

        // Row index is level minus one and the column name embeds monsterId, e.g. monsterId 3 at
        // level 2 reads row 1, "monster3_attack".
        attack = ConfigManage.Data["battle_monster_level"][level - 1]["monster" + monsterId + "_attack"].AsFloat;
        defense = ConfigManage.Data["battle_monster_level"][level - 1]["monster" + monsterId + "_defense"].AsFloat;
        armor = ConfigManage.Data["battle_monster_level"][level - 1]["monster" + monsterId + "_armor"].AsFloat;
        attackLevel = attack;
        defenseLevel = defense;
        this.armor = armor;
        // Recomputing blood here means a revive at a higher level gets the new maximum before
        // doRevive refills blood.
        setBloodInit();
    }
    
    public override void triggerDie(BattlePlayer fromPlayer)//被谁杀死
    {
        // Only hero killers are paid; the respawn below is scheduled whoever the killer is.
        if(fromPlayer.isHero())
        {
            if(fromPlayer.isJungle())
            {
                fromPlayer.heroGank.addKillMonsterNumBeforeNextGank();//++不补兵程度加5%杀敌收益
            }
            //击杀者获得奖励  获得金钱 和经验

            float 战术效果_提高野怪金钱获得比例 = fromPlayer.tacticSkill.getFloatValue(SkillValueType.monsterMomeyRate);

            // The tactic rate adds on top of the base bounty, e.g. slayer_bonus 100 with rate 0.2
            // pays 120.
            fromPlayer.addMoney(slayer_bonus*(1+战术效果_提高野怪金钱获得比例));
            fromPlayer.addExp(configNode["slayer_reward_exp"].AsFloat);

            if (global_extra_bonus_each > 0)
            {
                // Each hero returned for the killer's team gets the flat extra bonus in addition
                // to the killer's own reward.
                foreach (BattlePlayer hero in battleManage.getTeamHeroList(fromPlayer.team_type))
                {
                    hero.addMoney(global_extra_bonus_each);//队友的加钱
                }
            }

            //大小龙的特殊效果
            if (this.monster_type == monsterType.smallDragon)
            {
                battleManage.showSystemSentence(20, fromPlayer);
                //记录最先击杀
                if (battleManage.isFirstKillSmallDragon)
                {
                    battleManage.isFirstKillSmallDragon = false;
                    battleManage.showCommentarySentence(5, fromPlayer, null, fromPlayer.team_type, fromPlayer.enemyTeamType);
                }
                getSmallDragonBuff(fromPlayer.team_type);//拿到增益buff get buff 
            }else if(this.monster_type == monsterType.bigDragon)
            {
                battleManage.showSystemSentence (21, fromPlayer);
                //记录最先击杀
                if(battleManage.isFirstKillBigDragon)
                {
                    battleManage.isFirstKillBigDragon = false;
                    battleManage.showCommentarySentence(6, fromPlayer, null, fromPlayer.team_type, fromPlayer.enemyTeamType);
                }
                getBigDragonBuff(fromPlayer.team_type);//拿到增益buff 
            }
        }

        //等待重生
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {//等待复活
            // Revival waits respawn_interval seconds after death, regardless of who made the kill.
            doRevive();
        }, respawn_interval));
    }

    //获得大龙buff
    public void getBigDragonBuff(teamType team)
    {
        battleManage.bigDragonBuffTeam = team;
        battleManage.ui_battle.showGetBigDragonBuff(team);

        //为获胜者占领情况增加数据
        if (team == teamType.blue) {
            ClubController.singleton.matchInfo.bDragonMe += 1;
        } else {
            ClubController.singleton.matchInfo.bDragonEnemy += 1;
        }

        foreach (BattlePlayer hero in battleManage.allHeros)
        {
            // Only living heroes of the taking team are buffed; each one schedules its own effect
            // to switch off after bigDragonBufTime.
            if(hero.team_type == team && hero.isAlive())
            {
                hero.bigDragonEffect.gameObject.SetActive(true);
                StartCoroutine(CommonManage.DelayToInvokeDo(() => {
                    hero.bigDragonEffect.gameObject.SetActive(false);
                }, BattleManage.bigDragonBufTime));

                hero.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.Halo, 0, BattleManage.bigDragonBufTime);
                // The big dragon adds a flat attack-level bonus of 10, while the small dragon buff
                // below adds a 6 percent attack-level rate.
                hero.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.AttackLevel_v, 10, BattleManage.bigDragonBufTime, true);
                if (team == teamType.blue)
                {
                    hero.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.HeroBearDamage_p, -0.08f, BattleManage.bigDragonBufTime);
                }
                else if (team == teamType.red)
                {
                    hero.battleBuff.addBuff(BattleBuff.bigDragonBuffId, BuffType.HeroBearDamage_p, -0.08f, BattleManage.bigDragonBufTime);
                }
            }
        }
            //吹风效果
        battleManage.triggerReduceSpirit(10, team);
        battleManage.triggerReduceSpirit(5, BattleManage.getEnemyTeamType(team));
    }
    //获得小龙buff
    public void getSmallDragonBuff(teamType team)
    {
        if (team == teamType.blue)
        {
            battleManage.blueSmallDragonBuffNum++;
            ClubController.singleton.matchInfo.sDragonMe+=1;
        }
        else
        {
            battleManage.redSmallDragonBuffNum++;
            ClubController.singleton.matchInfo.sDragonEnemy+=1;
        }
        battleManage.ui_battle.updateSmallDragonBuff(team);

        // Unlike the big dragon, this applies to every hero of the team whether alive or not, and
        // lasts for foreverTime; the per-team counters above record how many were taken.
        foreach (BattlePlayer hero in battleManage.allHeros)
        {
            if (hero.team_type == team)
            {
                hero.battleBuff.addBuff(BattleBuff.smallDragonBuffId, BuffType.AttackLevel_p, 0.06f, BattleBuff.foreverTime, true);
            }
        }

        //吹风效果
        battleManage.triggerReduceSpirit(9, team);
        battleManage.triggerReduceSpirit(4, BattleManage.getEnemyTeamType(team));
    }

    public override void doRevive()//复活
    {
        base.doRevive();
        if (monsterId != 8)
        {
            // Each revive raises the level by one up to 18, so a monster already at 18 stays there
            // and revives with the same stats.
            level++;
            if (level > 18)//最高18级
            {
                level = 18;
            }
            setLevelAttribute();
        }
        showAliveStatus(true);
        // Blood is refilled after setLevelAttribute so it matches the new level's maximum.
        blood = bloodInit;
        isDie = false;
    }


    public override void showDieEffect()
    {
        //显示死亡光效
        if (monster_type == monsterType.smallDragon || monster_type == monsterType.bigDragon)
        {
            GameObject effectObject = BattleRes.getMonsterDieEffect(monster_type);
            // The effect is spawned 2 units above the monster, rotated 90 degrees on X, and
            // destroyed after 2 seconds.
            GameObject newObject = Instantiate(effectObject, transform.position + new Vector3(0, 2f, 0), Quaternion.Euler(90, 0, 0)) as GameObject;
            newObject.transform.SetParent(battleManage.transform, false);
            Destroy(newObject, 2f);
        }

        showAliveStatus(false);//隐藏
    }
    //当前是否显示
    public void showAliveStatus(bool flag)
    {
        if (flag)
        {
            spriteRenderer.enabled = true;
            spriteRenderer.sprite = selfSprite;
            if(monster_type == monsterType.smallDragon)
            {
                battleManage.showSystemSentence(22);
            }
            else if (monster_type == monsterType.bigDragon)
            {
                battleManage.showSystemSentence(23);
            }
        }
        else
        {
            // Types 5 and above stay visible with a damaged sprite while down; lower types are
            // hidden completely.
            if ((int)monster_type >= 5)
            {
                spriteRenderer.sprite = BattleRes.getDamagedJungleMonsterSprite();
            }
            else 
            {
                spriteRenderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// 为xdy升级
    /// </summary>
    private void upgradeBigDragonLevel()
    {
        // Attack rises each tick up to monster8_max_attack, while defense keeps rising with no
        // cap.
        level += 1;

        //等级提升攻击力提升
        attackLevel += BattleManage.monster8_attack_level_up;
        if (attackLevel > BattleManage.monster8_max_attack)
        {
            attackLevel = BattleManage.monster8_max_attack;
        }
        defenseLevel += BattleManage.monster8_defense_level_up;
        setBloodInit();
    }


}

/// <summary>
/// Plain serializable per-player tally of kills, deaths, assists, damage figures and kill streaks
/// for one match.
/// </summary>
[System.Serializable]
public class KDAData
{
    public int roleid;//玩家的id
    public float money;
    public int killCount;//杀敌
    public int dieCount;//死亡
    public int assistCount;//助攻
    public int heroDamage;
    public int bearHeroDamage;
    public int pokeDamage;
    public int reductionDamage;
    public int dodgeCount;
    public int continuousKill;
    public int multipleKill;

    public float getKDAScore()//kda分数评定
    {
        // The score is computed by CompetitionManage.calculateKDA from kills, deaths and assists
        // only; the damage fields play no part.
        return CompetitionManage.calculateKDA(killCount,dieCount,assistCount);
    }
}
