/*
 * Drives one lane minion. initSoldier sets its team, lane, attack style and sprite; initAtttibute
 * then scales its base stats from the config row for its type by how long the battle has run. On
 * death, triggerDie splits exp among nearby enemy heroes and gold among those same heroes except
 * one support, then removes the minion from allPlayers one second later.
 */
using UnityEngine;
using DG.Tweening;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 小兵
/// </summary>
public class BattleMinion : BattlePlayer
{
    public BattleMinion ()
    {
    }

    // Use this for initialization
    void Start ()
    {
        base.Start ();
    }
	
    // Update is called once per frame
    void Update ()
    {
        base.Update ();
    }

    public void initSoldier (BattleManage bm, soldierType _soldier_type, teamType _team_type, wayType _way_type)
    {
        battleManage = bm;
        // 基础属性
        player_type = playerType.soldier;
        soldier_type = _soldier_type;
        team_type = _team_type;
        way_type = _way_type;
        attack_way_type = _way_type;
        // Melee and super minions attack in melee; every other type attacks from range.
        if (soldier_type == soldierType.melee || soldier_type == soldierType.super) {
            attack_type = attackType.melee;
        } else {
            attack_type = attackType.remote;
        }

        spriteRenderer.sprite = BattleRes.getBodySprite (player_type, team_type, soldier_type, battleStation.none);
        if (soldier_type == soldierType.super) {
            // The super minion's big dragon effect is drawn 1.5 times larger.
            bigDragonEffect.localScale *= 1.5f;
        }
    }

    /// <summary>
    /// 初始化小兵属性
    /// </summary>
    public override void initAtttibute ()
    {
        // The config table is indexed from zero, while soldier types start at 1.
        int soliderTypeInt = (int)soldier_type - 1;
        JSONNode json = ConfigManage.Data ["battle_minion_base"] [soliderTypeInt];
        int level = 0;
        // Level grows once per level_up_time seconds of real battle time; at 300 s with a 90 s
        // interval the level is 3, so attack becomes base_attack + 3 × attack_level_up.
        level = Mathf.FloorToInt(battleManage.battleRealTime / json ["level_up_time"].AsFloat);
        name = (string)json ["minion_name"];
        attackLevel = json ["base_attack"].AsFloat;
        attackLevelGrowValue = json ["attack_level_up"].AsFloat;
        defenseLevel = json ["base_defense"].AsInt;
        defenseLevelGrowValue = json ["defense_level_up"].AsFloat;
        armor = json ["base_armor"].AsInt;
        moveSpeed = json ["move_speed"].AsFloat / BattleManage.yards2meter;
        // Minions see only half the configured visual range.
        view_radius = json ["visual_range"].AsFloat / BattleManage.yards2meter / 2;
        attack_interval = 1 / json ["attack_speed"].AsFloat;
        attack_radius = json ["attack_range"].AsFloat / BattleManage.yards2meter + 0.1f;
        if (soldier_type == soldierType.melee) {
            // Melee reach is randomly widened by up to 100%, so melee minions spread out at
            // different distances from a target.
            attack_radius *= (1f + Random.Range (0, 1f));
        }
        slayer_bonus = json ["slayer_bonus"].AsInt;
        nearby_reward_exp_average = json ["nearby_reward_exp_average"].AsFloat;
        level_slayer_bonus_up = json ["level_slayer_bonus_up"].AsFloat;

        attackLevel += attackLevelGrowValue * level;
        defenseLevel += defenseLevelGrowValue * level;
        setBloodInit ();
        blood = bloodInit;
        base.initAtttibute ();
    }

    public override void triggerDie (BattlePlayer fromPlayer)
    {
        List<BattlePlayer> list = getNearbyEnemyHeroList ();

        // With no nearby heroes the division gives a non-finite value, but the loop then has no
        // one to award.
        float rewardExp = nearby_reward_exp_average / list.Count;
        // 辅助不参与金钱分配
        foreach (BattlePlayer item in list) {
            item.addExp (rewardExp);
        }
        // Only the first support found is taken out, so supports get exp but not gold.
        for (int i = 0; i < list.Count; ++i) {
            BattlePlayer battlePlayer = list [i];
            if (battlePlayer.battle_station == battleStation.sup) {
                list.RemoveAt (i);
                break;
            }
        }
        if (list.Count > 0) {
            // Gold is split evenly among those left; a 20 bonus at level 3 with 1 per level gives
            // 22, which is 11 each for two heroes before each hero's tactic rate.
            float slayer_bonus_each = (slayer_bonus + (level - 1) * level_slayer_bonus_up) / list.Count;
            foreach (BattlePlayer item in list) {
                float soldierMomeyRate = item.tacticSkill.getFloatValue (SkillValueType.soldierMomeyRate);
                item.addMoney (slayer_bonus_each * (1 + soldierMomeyRate));
            }
        }

        // Removal waits one second of unscaled time, so it is not affected by time scale.
        battleManage.StartCoroutine (CommonManage.DelayToInvokeDoUnscaleTime (delegate {
            battleManage.allPlayers.Remove (this);
        }, 1));
    }
}
