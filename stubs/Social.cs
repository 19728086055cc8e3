// Stand-in for the Unity engine's Social API, the games sign-in service: it keeps what is
// reported, and the two Show calls print it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Social
    {
        static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public static void ShowAchievementsUI() { Console.WriteLine("Achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%"))); }
        public static void ShowLeaderboardUI() { Console.WriteLine("Leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value))); }
    }
}
