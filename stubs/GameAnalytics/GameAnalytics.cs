// Stand-in for the GameAnalytics SDK: keeps each event as a line of text and prints it.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static List<string> events = new List<string>();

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

        static void Add(string text)
        {
            events.Add(text);
            Debug.Log("GameAnalytics: " + text);
        }
    }
}
