/*
 * Runs a two-second poke tick for a hero in battle state. findPokeTarget turns the hero's threat
 * table into a weighted random choice of target. The target leaves out an enemy jungler that is
 * waiting at a back-gank point. The attack is made only if BattleMath.isSuccessPoke allows it and
 * the hero is outside every enemy tower's attack radius.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class HeroPoke
{
    private BattlePlayer player;
    float pokeTime;
    float lastBePoke100Time;
    /// <summary>
    /// pokeTime starts at 0, so the first checkTime call evaluates a poke immediately.
    /// </summary>
    float pokeInterval = 2.0f;

    public HeroPoke(BattlePlayer _player)
    {
        this.player = _player;
    }

    public void update()
    {
        checkTime();
    }

    public void checkTime()
    {
        pokeTime -= Time.deltaTime;
        if (pokeTime <= 0)
        {
            pokeTime = pokeInterval;
            checkPoke();
        }
    }

    public void checkPoke()
    {
        if (player.state != fsmState.battle)
        {
            return;
        }
        BattlePlayer pokeTarget = findPokeTarget();
        if (pokeTarget != null && BattleMath.isSuccessPoke(this.player, pokeTarget) &&
            !inEnemyTowerAttackRange())
        {
            doPoke(pokeTarget);
        }
    }

    public void doPoke(BattlePlayer target)
    {
        player.battleEffect.showPokeAttackEffect(target);
        // A poke is a plain call to doAttack with both flags false.
        player._battleAttack.doAttack(target, false, false);
    }

    public BattlePlayer findPokeTarget()
    {
        Dictionary<BattlePlayer, float> dic = player.calculateThreatValue();
        BattlePlayer toPoke = null;
        foreach (var pair in dic)
        {
            BattlePlayer battlePlayer = pair.Key;
            // If several entries qualify, only the last one seen is removed from the candidates.
            if (battlePlayer.isAlive() && battlePlayer.team_type != player.team_type && battlePlayer.isJungle() &&
                battlePlayer.heroJungle.backGankStatus)
            {
                toPoke = battlePlayer;
            }
        }
        if (toPoke != null)
        {
            dic.Remove(toPoke);
        }
        // Each remaining entry's threat value becomes its weight, and the index ties the random id
        // back to battlePlayers. Example: weights 3 and 1 make the first candidate about three
        // times as likely, assuming getRandomId picks by weight.
        List<id_weight> id_weights = new List<id_weight>();
        List<BattlePlayer> battlePlayers = new List<BattlePlayer>();
        int index = 0;
        foreach (var pair in dic)
        {
            battlePlayers.Add(pair.Key);
            id_weights.Add(new id_weight(index, pair.Value));
            index++;
        }
        if (battlePlayers.Count > 0)
        {
            int id = CommonManage.getRandomId(id_weights);
            return battlePlayers[id];
        }
        else
        {
            return null;
        }
    }

    public bool inEnemyTowerAttackRange()
    {
        foreach (var structure in BattleManage.singleton.allStructures)
        {
            // Towers are matched by team only, and the range test is inclusive of attack_radius.
            if (structure.isTower() && structure.team_type != player.team_type)
            {
                float distance = Vector2.Distance(structure.pos, player.pos);
                if (distance <= structure.attack_radius)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when called within 2 seconds of the last recorded time. Otherwise it records
    /// the current battle time and returns false. Because lastBePoke100Time starts at 0, calls in
    /// the first 2 seconds of battle return true.
    /// </summary>
    public bool checkLastBePoke()
    {
        if (BattleManage.singleton.battleRealTime - lastBePoke100Time < 2.0f)
        {
            return true;
        }
        lastBePoke100Time = BattleManage.singleton.battleRealTime;
        return false;
    }
}
