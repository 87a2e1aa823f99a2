// Stand-in for the Unity engine's Social API (leaderboards and achievements): a local player, the best score per board and the highest progress per achievement, printed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        /// <summary>
        /// The local stand-in has no account server: the player signs in locally.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social: local player signed in");
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static Dictionary<string, long> bestScores = new Dictionary<string, long>();
        public static Dictionary<string, double> achievementProgress = new Dictionary<string, double>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
            {
                bestScores[board] = score;
            }
            Debug.Log("Social: score " + score + " on " + board + ", best " + bestScores[board]);
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            double highest;
            if (!achievementProgress.TryGetValue(achievementID, out highest) || progress > highest)
            {
                achievementProgress[achievementID] = progress;
            }
            Debug.Log("Social: achievement " + achievementID + " at " + progress + ", highest " + achievementProgress[achievementID]);
            callback(true);
        }
    }
}
