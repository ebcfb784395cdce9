/*
 * Holds a skill id and its parameter list, with p1 to p3 reading the first three entries.
 */
using System.Collections.Generic;

public class BattleSkill
{
    public int id;
    public List<float> pList = new List<float>();//参数

    public float p1
    {
        get { return pList[0]; }
    }

    public float p2
    {
        get { return pList[1]; }
    }

    public float p3
    {
        get { return pList[2]; }
    }
}
