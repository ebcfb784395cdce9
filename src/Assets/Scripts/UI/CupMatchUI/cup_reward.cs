/*
 * Fills a cup match's reward slots from its Reward string and resizes the background to fit.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cup_reward : UI_Base
{
    public GameObject bg;

    public GameObject[] rewardList;

    public void initWithData(JSONNode matchNode)
    {
        Dictionary<int, int> rewardInfo = CommonManage.splitString(matchNode["Reward"]);
        int i = 0;
        foreach(KeyValuePair<int, int> keyValue in rewardInfo)
        {
            if (i == 0) 
            {
                // The first slot shows the champion money for this match_id instead of its own
                // Reward value.
                rewardList[i].transform.Find("Text_reward").GetComponent<Text>().text = CompetitionManage.getMatchChampionRewardMoney(matchNode["match_id"].AsInt) + CommonManage.quantifier;
            }
            else
            {
                rewardList[i].transform.Find("Text_reward").GetComponent<Text>().text = keyValue.Value + CommonManage.quantifier;
            }
            i++;
        }

        for(int j = rewardInfo.Count; j < 3; j++)
        {
            rewardList[j].SetActive(false);
        }

        Vector2 pos = bg.GetComponent<RectTransform>().sizeDelta;
        // The height changes by 42 per entry relative to two: one entry shrinks it by 42, and
        // three grow it by 42.
        bg.GetComponent<RectTransform>().sizeDelta = new Vector2(pos.x, pos.y - (2-rewardInfo.Count) * 42);
    }
}
