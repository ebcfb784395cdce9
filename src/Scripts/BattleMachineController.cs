/*
 * Holds one battle event's type, kill type and both players.
 */
using UnityEngine;

internal class BattleEvent
{
  public int eventType = 1;
  public int killType = 0;
  public BattlePlayer fromPlayer;
  public BattlePlayer toPlayer;
}
