/*
 * Initializes GameAnalytics at start and sends design events named by the configured channel plus
 * a suffix, e.g. abc:PlayDay, with the number as value.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class GameAnalyticsHelper : MonoBehaviour
{
    void Start()
    {
        GameAnalytics.Initialize();
    }

    public static void sendPlayDay(int day)
    {
        string channel = ConfigManage.versionInfo.channel + ":PlayDay";
        GameAnalytics.NewDesignEvent(channel, day);
    }

    public static void sendNewGuideLog(int guideId)
    {
        string channel = ConfigManage.versionInfo.channel + ":NewGuide";
        GameAnalytics.NewDesignEvent(channel, guideId);
    }
}
