// Stand-in for the GameAnalytics Unity SDK (namespace GameAnalyticsSDK): nothing is sent anywhere; design events are kept in memory.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        private static bool initialized;
        private static readonly List<KeyValuePair<string, float>> designEvents = new List<KeyValuePair<string, float>>();

        public static void Initialize()
        {
            initialized = true;
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            designEvents.Add(new KeyValuePair<string, float>(eventName, eventValue));
        }
    }
}
