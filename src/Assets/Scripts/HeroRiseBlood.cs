/*
 * Heals the hero once per second by a percentage of its initial blood, boosted by the
 * BloodRecover_p buff. Healing is skipped while the hero is in the tp state.
 */
using LitJson;
using UnityEngine;

public class HeroRiseBlood
{
    private BattlePlayer player;
    float time;
    float interval = 1.0f;
    float risePercent = 0.01f;

    public HeroRiseBlood(BattlePlayer _player)
    {
        this.player = _player;
    }

    public void update()
    {
        checkTime();
    }

    public void checkTime()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            time = interval;
            if (player.state == fsmState.tp)
            {
                return;
            }
            riseBlood();
        }
    }

    public void riseBlood()
    {
        // Recomputed every tick so buff changes apply at once. Example: a buff value of 0.5 gives
        // 0.015, so 1.5% of bloodInit per second.
        risePercent = 0.01f * (1 + player.battleBuff.getBuffValue(BuffType.BloodRecover_p));
        player.addBlood(player.bloodInit * risePercent);
    }
}
