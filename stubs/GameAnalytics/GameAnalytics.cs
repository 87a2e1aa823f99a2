// Stand-in for the GameAnalytics SDK: prints each event.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Add("Design " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Add("Design " + eventName + " = " + eventValue);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02)
        {
            Add("Progression " + status + " " + progression01 + ":" + progression02);
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
        {
            Add("Progression " + status + " " + progression01 + ":" + progression02 + ":" + progression03 + " score " + score);
        }

        /// <summary>
        /// Only writes the event to the log; the real SDK queues events and sends them to its
        /// servers.
        /// </summary>
        static void Add(string text)
        {
            Debug.Log("GameAnalytics: " + text);
        }
    }
}
