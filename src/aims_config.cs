/*
 * Serializable aim record: id, reward type, reward id, reward count and doneCount.
 */
using System;
[Serializable]
public class aims_config
{
    public int id;
    public int rewardType;
    public int rewardId;
    public int rewardCount;
    public int doneCount;
}
