/*
 * Runs one hero unit through the whole match. Start builds the behaviour helpers (state machine,
 * poke, teleport, fight, gank, support, heal, dragon, jungle, tactic skill), each bound to this
 * hero, and Update ticks them every frame after the base class. initHero then registers the hero
 * and sets its lane, attack style, sprites and permanent proficiency buffs from its position;
 * initAtttibute loads its level-one stats and binds its UI row. While the match runs, addExp
 * drives upgradeLevel and tryBuyEquipment turns gold into stats. triggerDie pays kill, first-blood
 * and assist gold, sets the respawn delay and schedules doRevive.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LitJson;

/// <summary>
/// 英雄
/// </summary>
public class BattleHero : BattlePlayer
{
    /// <summary>
    /// Shown and restarted by showTPEffect, hidden by unShowTPEffect.
    /// </summary>
    public Animator tpAnimator;
    public GameObject healingObject;
    /// <summary>
    /// Every animator here is restarted from frame zero each time showHealingEffect runs.
    /// </summary>
    public Animator[] healingAnimator;
    public Sprite blueArrowSprite;
    public Sprite redArrowSprite;

    int tpPoint;

    // Use this for initialization
    void Start ()
    {
        // All helpers must exist before Update runs, because Update calls each of them without a
        // null check.
        heroFSM = new HeroFSM (this);
        heroPoke = new HeroPoke (this);
        heroTP = new HeroTP (this);
        heroFight = new HeroFight (this);
        heroGank = new HeroGank (this);
        heroRiseBlood = new HeroRiseBlood (this);
        heroSupport = new HeroSupport (this);
        heroDragon = new HeroDragon (this);
        heroJungle = new HeroJungle (this);
        tacticSkill = new TacticSkill (this);

        base.Start ();
    }

    // Update is called once per frame
    void Update ()
    {
        base.Update ();

        // The helpers tick in this fixed order every frame, after the base update, so later
        // helpers see the state the earlier ones changed this frame.
        heroPoke.update ();
        heroFSM.update ();
        heroTP.update ();
        heroFight.update ();
        heroGank.update ();
        heroSupport.update ();
        heroRiseBlood.update ();
        heroDragon.update ();
        heroJungle.update ();
        tacticSkill.update ();
    }

    public void initHero (teamType _team_type, RoleAttribute _attribute)
    {
        // The head renderer is looked up by child path, so the prefab must contain
        // "sprite/heroHead" or this throws.
        heroHeadSpriteRenderer = transform.Find ("sprite/heroHead").GetComponent<SpriteRenderer> ();

        // Joining allHeros is what later counts this hero for first-blood spirit and the five-dead
        // ace check.
        battleManage.allHeros.Add (this);
        attribute = _attribute;
        player_type = playerType.hero;
        team_type = _team_type;


        // The position string from the attribute picks the station, and the switch below derives
        // the attack style and lanes from that station.
        battle_station = BattleManage.getBattleStation (attribute.battlePosId);
        kdaData.roleid = attribute.roleid;

        switch (battle_station) {
        case battleStation.top:
            attack_type = attackType.remote;
            way_type = wayType.top;
            attack_way_type = way_type;
            break;
        case battleStation.mid:
            attack_type = attackType.remote;
            way_type = wayType.mid;
            attack_way_type = way_type;
            break;
        // The jungler fights in melee and gets no attack lane (wayType.none), so HeroMove never
        // sends it down the lane-push branch.
        case battleStation.jun:
            attack_type = attackType.melee;
            way_type = wayType.mid;
            attack_way_type = wayType.none;
            break;
        case battleStation.adc:
            attack_type = attackType.remote;
            way_type = wayType.bot;
            attack_way_type = way_type;
            break;
        case battleStation.sup:
            attack_type = attackType.remote;
            way_type = wayType.bot;
            attack_way_type = way_type;
            break;
        }

        spriteRenderer.sprite = BattleRes.getBodySpriteBG (player_type, team_type);

        heroHeadSpriteRenderer.sprite = HeroInfo.getBattleHeroHead (roleHero.heroId);
        arrowTransform = spriteRenderer.transform.Find ("sprite_arrow");
        // Only red heroes get a new arrow sprite; blue heroes keep the sprite already on the arrow
        // object.
        if (team_type == teamType.red) {
            arrowTransform.GetComponent<SpriteRenderer> ().sprite = redArrowSprite;
        }
        // The body sprite is lifted 0.1 units per station value so heroes standing together don't
        // overlap exactly; a station value of 3 lifts it by 0.3.
        spriteRenderer.transform.position += new Vector3 (0, 0.1f * (int)battle_station, 0);
        battleAttribute.initRoleAttribute ();

        battleBuff.setSkillValue ();

        // Each team keeps a reference to its own jungler.
        if (isJungle ()) {
            if (team_type == teamType.blue) {
                battleManage.BlueJunglePlayer = this;
            } else {
                battleManage.RedJunglePlayer = this;
            }
        }
        // Runs last, after battleBuff.setSkillValue, so the proficiency buffs go on top of the
        // skill values already set.
        updateHeroProficiencyAddition ();
    }
    // 初始化英雄属性
    public override void initAtttibute ()
    {
        money = BattleManage.game_start_hero_gold;
        kdaData.money = money;
        // Interval is the inverse of attacks per second; for example 0.8 attacks per second gives
        // one attack every 1.25 s.
        attack_interval = 1 / BattleManage.hero_attack_speed;
        // Config distances and speeds are in yards and are divided by yards2meter to get scene
        // units.
        moveSpeed = BattleManage.hero_move_speed / BattleManage.yards2meter;
        level = 1;
        respawn_interval = 10f;
        // Base attack and defense come from row 0 (level 1) of the hero level table; upgradeLevel
        // later adds only the difference between rows.
        if (attack_type == attackType.remote) {
            attackLevel = ConfigManage.Data["battle_hero_level"][0]["ranged_hero_base_attack"].AsFloat;
            defenseLevel = ConfigManage.Data["battle_hero_level"][0]["ranged_hero_base_defense"].AsFloat;
            attack_radius = BattleManage.ranged_hero_attack_range / BattleManage.yards2meter;
        } else {
            attackLevel = ConfigManage.Data["battle_hero_level"][0]["melee_hero_base_attack"].AsFloat;
            defenseLevel = ConfigManage.Data["battle_hero_level"][0]["melee_hero_base_defense"].AsFloat;
            // Melee heroes reach 75% of the ranged range; if that range were 550 yards, melee
            // would reach 412.5 yards before conversion.
            attack_radius = 0.75f * BattleManage.ranged_hero_attack_range / BattleManage.yards2meter;
        }
            
        view_radius = BattleManage.hero_visual_range / BattleManage.yards2meter;

        // The base class runs after the hero's own stats are set; then setBloodInit and blood =
        // bloodInit start the hero at full health.
        base.initAtttibute ();
        setBloodInit ();
        blood = bloodInit;
        // The UI row is bound before the blood bar and head are built.
        relateDataUI ();

        initBloodBar ();
        setHeroHead ();

        _battleMove.inIdle ();
    }

    void setHeroHead ()
    {
        transform.Find ("sprite/head").GetComponent<Spine3D> ().initRoleInfo (attribute);
        transform.Find ("sprite/pos").GetComponent<SpriteRenderer>().sprite = BattleRes.getBodySprite (player_type, team_type, soldier_type, battle_station);
    }

    /// <summary>
    /// 升级等级
    /// </summary>
    public override void upgradeLevel ()
    {
        // Level is capped at 18; addExp stops before this point, so in normal play this branch
        // does not clamp.
        level += 1;
        if (level > 18) {
            level = 18;
        }
        // Stats grow by the difference between this level's row and the last one instead of being
        // reset to the table value, so bonuses already added to attackLevel and defenseLevel
        // (equipment, for example) are kept. At level 2 the rows read are 0 and 1.
        float prev_attack = 0, prev_defense = 0;
        float cur_attack = 0, cur_defense = 0;
        if (attack_type == attackType.remote) {
            prev_attack = ConfigManage.Data["battle_hero_level"][level - 2]["ranged_hero_base_attack"].AsFloat;
            prev_defense = ConfigManage.Data["battle_hero_level"][level - 2]["ranged_hero_base_defense"].AsFloat;

            cur_attack = ConfigManage.Data["battle_hero_level"][level - 1]["ranged_hero_base_attack"].AsFloat;
            cur_defense = ConfigManage.Data["battle_hero_level"][level - 1]["ranged_hero_base_defense"].AsFloat;
        } else {
            prev_attack = ConfigManage.Data["battle_hero_level"][level - 2]["melee_hero_base_attack"].AsFloat;
            prev_defense = ConfigManage.Data["battle_hero_level"][level - 2]["melee_hero_base_defense"].AsFloat;

            cur_attack = ConfigManage.Data["battle_hero_level"][level - 1]["melee_hero_base_attack"].AsFloat;
            cur_defense = ConfigManage.Data["battle_hero_level"][level - 1]["melee_hero_base_defense"].AsFloat;
        }
        attackLevel += (cur_attack - prev_attack);
        defenseLevel += (cur_defense - prev_defense);
        // Recomputes bloodInit after the stat change; current blood is left as it is.
        setBloodInit();
    }

    /// <summary>
    /// 尝试购买装备
    /// </summary>
    public override void tryBuyEquipment ()
    {
        // The table row is picked by equipment_level, so each purchase moves to the next row.
        JSONNode equipmentConfig = ConfigManage.Data ["battle_hero_equipment_upgrade"] [equipment_level];
        // Falls back to "tank_TOP" when the position string matches no case.
        string positionKey = "tank_TOP";
        // 此处装备取决于位置,如果是下路，取决于别的值
        switch (attribute.battlePosId.ToUpper()) {
        case "TOP":
            positionKey = "tank_TOP";
            // 是否变更特性-- 武士之魂
            if (tacticSkill.getBoolValue (SkillValueType.secondEquipment)) {
                // 武士之魂
                positionKey = "Vanguard_TOP";
            }
            break;
        case "JUN":
            positionKey = "Vanguard_JUN";
            // 是否变更特性-- 狮心大帝
            if (tacticSkill.getBoolValue (SkillValueType.secondEquipment)) {
                // 狮心大帝
                positionKey = "assassin_JUN";
            }
            break;
        case "MID":
            positionKey = "mage_MID";
            break;
        case "ADC":
            positionKey = "ADC";
            break;
        case "SUP":
            positionKey = "tank_SUP";
            // 是否变更特性-- 武士之魂
            if (tacticSkill.getBoolValue (SkillValueType.secondEquipment)) {
                // 武士之魂
                positionKey = "enchanter_SUP";
            }
            break;
        default:
            break;
        }
        // The column names are built from positionKey, for example "mage_MID_attack_up".
        int upgradeGold = equipmentConfig [positionKey + "_equipment_upgrade_gold"].AsInt;
        int attackAdd = equipmentConfig [positionKey + "_attack_up"].AsInt;
        int defenseAdd = equipmentConfig [positionKey + "_defense_up"].AsInt;

        // A price of 0 ends buying for this tier and also stops the recursion below.
        if (upgradeGold == 0) {
            return;
        }
            

        if (money >= upgradeGold) {
            uiData.showBuyEquipment ();
            equipment_level += 1;
            attackLevel += attackAdd;
            defenseLevel += defenseAdd;
            setBloodInit ();
            money -= upgradeGold;
            // Calls itself again to buy as many tiers as the gold allows in one call. With 3000
            // gold and tiers costing 1000 and 1500, it buys two and keeps 500, then stops if the
            // next tier costs more.
            tryBuyEquipment ();
        }
    }

    // 关联ui数据
    public void relateDataUI ()
    {
        // Maps team and station to one of the UI slots, five per team, in the order shown in the
        // trailing note.
        int pos = 5 * (int)this.team_type + (int)this.battle_station - 1; // 1->(top, mid, jun, adc, sup / blue)2->(top, mid, jun, adc, sup / red)=5
        uiData = battleManage.ui_battle.battleDataList [pos];
        uiData.initBattleData (this);
    }

    public override void addExp (float add)
    {
        // Zero exp is ignored, and a level 18 hero gains no exp at all.
        if (add == 0) {
            return;
        }
        // 要去除相应等级的上限
        if (this.level == 18) {
            return;
        }
        float upgradeExp = ConfigManage.Data ["battle_hero_level"] [level - 1] ["hero_levelup_exp"].AsFloat;

        this.exp += add;
        // At most one level is gained per call, and the extra exp carries over. With 100 needed,
        // 90 stored and 50 added, exp becomes 40 and the hero levels once.
        if (this.exp >= upgradeExp) {
            this.exp = exp - upgradeExp;
            upgradeLevel ();
        }
    }

    /// <summary>
    /// 死亡触发,来自上一个死亡时触发的事件
    /// </summary>
    /// <param name="fromPlayer">攻击者</param>
    public override void triggerDie (BattlePlayer fromPlayer)
    {
        // The big dragon buff is lost when the hero dies.
        if (battleBuff.isHaveBigDragonBuff ()) {
            battleBuff.removeBuff (BattleBuff.bigDragonBuffId);
        }
        addCountData (battleDataType.die);
        shutdownKill ();
        battleManage.checkBothKillCount ();

        int heroKillBonus = 0;
        // 如果不是英雄杀死,则查找到这个英雄的伤害源英雄
        if (!fromPlayer.isHero ()) {
            BattlePlayer lastYingXiongFromPlayer = getLastAttackHero ();
            if (lastYingXiongFromPlayer != null) {
                fromPlayer = lastYingXiongFromPlayer;
            }
        }
        // The system message id depends on what finally gets the credit: hero, tower, minion or
        // jungle monster.
        if (fromPlayer.isHero ()) {
            battleManage.showSystemSentence (2, fromPlayer, this, teamType.neutral, teamType.neutral);
        } else if (fromPlayer.isTower ()) {
            battleManage.showSystemSentence (3, null, this, teamType.neutral, teamType.neutral);
        } else if (fromPlayer.isMinion ()) {
            battleManage.showSystemSentence (4, null, this, teamType.neutral, teamType.neutral);
        } else if (fromPlayer.isJungleMonster ()) {
            battleManage.showSystemSentence (5, null, this, teamType.neutral, teamType.neutral);
        }

        // 由于与小兵小怪产生了战斗也是会造成小兵小怪的伤害的.所以这里的fromPlayer也可能是小兵和小怪
        if (fromPlayer.isHero ()) {
            fromPlayer.uiData.addBurstPoints (1);
            // 连杀
            fromPlayer.doContinuousKill (this);
            // 多杀
            fromPlayer.doMultipleKill (this);

            heroKillBonus = BattleManage.hero_slayer_bonus;

            // First blood adds first_blood_extra_bonus and clears the flag, so it happens once per
            // match. Spirit is handed out only when the killer is on the blue team.
            if (battleManage.isFirstKill) {
                battleManage.showSystemSentence (6, fromPlayer, null, teamType.neutral, teamType.neutral);
                battleManage.showCommentarySentence (2, fromPlayer, this, fromPlayer.team_type, team_type);
                battleManage.isFirstKill = false;
                // first_blood_extra_bonus
                heroKillBonus += BattleManage.first_blood_extra_bonus;
                if (fromPlayer.team_type == teamType.blue) {
                    foreach (BattlePlayer heroPlayer in battleManage.allHeros) {
                        if (heroPlayer.team_type == teamType.blue) {
                            heroPlayer.attribute.addSpirit((int)SkillManage.getSkillValue (87, heroPlayer.attribute), 0);
                            heroPlayer.uiData.updateSpirit ();
                        }
                    }
                }
            }

            // 英雄的击杀奖励
            float heroMomeyRate = fromPlayer.tacticSkill.getFloatValue (SkillValueType.heroMomeyRate);
            // Kill gold is scaled by the killer's tactic rate; with a 300 bonus and a rate of 0.1
            // the killer gets 330.
            fromPlayer.addMoney (heroKillBonus * (1 + heroMomeyRate));
            fromPlayer.tacticSkill.killHero (this);

            fromPlayer.addCountData (battleDataType.kill);
            int assistCount = 0;
            List<BattlePlayer> list = new List<BattlePlayer> ();

            // Any attacker other than the killer that hit this hero within assists_time seconds of
            // the kill gets an assist.
            foreach (KeyValuePair<BattlePlayer, float> item in attackHistoryTime) {
                if (item.Key != fromPlayer && battleManage.battleRealTime - item.Value <= BattleManage.assists_time) { // 触发助攻条件
                    item.Key.uiData.addBurstPoints (2);
                    assistCount++;
                    list.Add (item.Key);
                    item.Key.addCountData (battleDataType.assist);
                }
            }
            if (assistCount > 0) {
                // 助攻后获得额外先额
                int moneyEach = Mathf.RoundToInt (heroKillBonus * BattleManage.assists_kill_hero_bonus_parameter / assistCount);
                foreach (BattlePlayer item in list) {
                    item.addMoney (moneyEach);
                }
            }

            // 英雄被杀后团队士气降低
            battleManage.triggerReduceSpirit (6, fromPlayer);
        }

        // 玩家被杀之后，有士气降低效果
        battleManage.triggerReduceSpirit (1, this);
            
        checkBeAce(fromPlayer);

        // Before 20 minutes the delay is 3 × level + 4, so 22 s at level 6. After that it grows 2%
        // per full minute past 20: level 18 at 25 minutes gives 58 × 1.1 = 63.8 s.
        if (battleManage.battleTime <= 1200) {   // 20分钟前
            respawn_interval = 3 * level + 4;
        } else {
            respawn_interval = (3 * level + 4) * (1 + 0.02f * (Mathf.FloorToInt(battleManage.battleTime / 60.0f) - 20));   // 大于20分钟后
        }
            
        // Low levels hit the 10 s floor; level 1 would otherwise get 7 s.
        if (respawn_interval < 10f) {
            respawn_interval = 10f;//至少10秒
        }

        // The agent stops and jumps home right away, while doRevive waits on a coroutine for the
        // respawn delay and the UI shows the same countdown.
        _battleMove.navMeshAgent.isStopped = true;
        _battleMove.navMeshAgent.Warp (homeTransform.position);
        StartCoroutine (CommonManage.DelayToInvokeDo (delegate {
            doRevive ();
        }, respawn_interval));
        uiData.startReviveTime (respawn_interval);
    }

    public void checkBeAce(BattlePlayer fromPlayer) {
        int deadCount = 0;
        foreach (BattlePlayer heroPlayer in battleManage.allHeros) {
            // Counts dead heroes on this hero's team; exactly five triggers the ace message and
            // the battle event.
            if (heroPlayer.team_type == team_type && heroPlayer.isDie) {
                deadCount++;
            }
        }
        // 终结
        if (deadCount == 5) {
            battleManage.showCommentarySentence (7, null, null, BattleManage.getEnemyTeamType(team_type), team_type);
            battleManage.showSystemSentence(11, fromPlayer, null, teamType.neutral, teamType.neutral );
            battleManage.ui_battle.addBattleEvent(2, 0, fromPlayer, null);
        }
    }

    /// <summary>
    /// 复活
    /// </summary>
    public override void doRevive ()
    {
        base.doRevive ();
        // Revival restarts the hero in the home state with visuals, blood bar and arrow shown
        // again.
        changeState (fsmState.home);
        spriteRenderer.gameObject.SetActive (true);
        bloodBar.SetActive (true);
        arrowTransform.gameObject.SetActive (true);
        // Setting movePosSeq to -1 resets the move-path progress.
        _battleMove.movePosSeq = -1;

        // The hero comes back at full health from the current bloodInit.
        blood = bloodInit;
        setBloodPercent();
        isDie = false;
        battleManage.showSystemSentence (24, this, null, teamType.neutral, teamType.neutral);
        tacticSkill.heroRevive();
    }

    /// <summary>
    /// 显示传送特效
    /// </summary>
    public override void showTPEffect ()
    {
        tpAnimator.gameObject.SetActive (true);
        // Playing at normalized time 0 restarts the effect even if it is already running.
        tpAnimator.Play ("MapTransfer", 0, 0f);
    }

    /// <summary>
    /// 解除传送特效
    /// </summary>
    public override void unShowTPEffect ()
    {
        tpAnimator.gameObject.SetActive (false);
    }

    /// <summary>
    /// 展示治疗特效
    /// </summary>
    public override void showHealingEffect ()
    {
        healingObject.gameObject.SetActive (true);
        foreach (Animator animator in healingAnimator) {
            animator.Play ("MessLight", 0, 0f);
        }
    }

    /// <summary>
    /// 解除治疗特效
    /// </summary>
    public override void unShowHealingEffect ()
    {
        // Only the root object is hidden; the animators are restarted on the next
        // showHealingEffect.
        healingObject.gameObject.SetActive (false);
    }

    private void updateHeroProficiencyAddition() {
        Dictionary<int, float> dict = attribute.getHeroProficiencyDict(roleHero.heroId);
        // 熟练属性加成独立于其他所有加成--同时会在英雄刚结束战斗的时候影响展示的属性值
        foreach (KeyValuePair<int,float> kv in dict) {
            // Each dictionary key is cast to a BuffType and added as a permanent buff under the
            // proficiency id.
            battleBuff.addBuff(BattleBuff.proficiencySkillId, (BuffType)kv.Key, kv.Value, BattleBuff.foreverTime);
        }
    }
}
