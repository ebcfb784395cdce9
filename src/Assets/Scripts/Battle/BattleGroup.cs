using UnityEngine;

/// <summary>
/// Running totals for one team within one group; every counter starts at zero.
/// </summary>
class battleGroupTeamInfo
{
    public teamType team_type;
    public int groupId;
    public int unitsCount = 0;
    public float allAttack = 0;
    public float allBlood = 0;
    //how long time the enemy is not in the ace unit's Vision
    public float aceEnemyTime = 0;
    public float killTate = 0;
    public float allRetreatTime = 0;
    public float averageRetreatTime = 0;

    public battleGroupTeamInfo(teamType team, int _gruopId)
    {
        team_type = team;
        groupId = _gruopId;
    }
}
