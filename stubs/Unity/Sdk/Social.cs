/*
 * Stands in for UnityEngine.Social: sign-in always succeeds (until PlayerLoop.Reset); reports
 * are printed and recorded; the UIs are printed.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Declares only Authenticate. Unity's ILocalUser also has members such as authenticated and
    /// friends.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        // Stand-in only: (leaderboard, score) reported.
        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

        // Stand-in only: achievements unlocked, once each.
        public static readonly List<string> UnlockedAchievements = new List<string>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            StandInLog.Write("social", "score " + score + " to " + board + (user.signedIn ? "" : " (not signed in)"));
            if (user.signedIn)
            {
                ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            }
            if (callback != null)
            {
                callback(user.signedIn);
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            StandInLog.Write("social", "achievement " + achievementID + " " + progress + "%" + (user.signedIn ? "" : " (not signed in)"));
            if (user.signedIn && progress >= 100.0 && !UnlockedAchievements.Contains(achievementID))
            {
                UnlockedAchievements.Add(achievementID);
            }
            if (callback != null)
            {
                callback(user.signedIn);
            }
        }

        public static void ShowLeaderboardUI()
        {
            StandInLog.Write("social", "leaderboard UI");
        }

        public static void ShowAchievementsUI()
        {
            StandInLog.Write("social", "achievements UI");
        }

        private class LocalUser : ILocalUser
        {
            internal bool signedIn;
            private bool resetHooked;

            public void Authenticate(Action<bool> callback)
            {
                if (!resetHooked)
                {
                    resetHooked = true;
                    PlayerLoop.Resetting += () => signedIn = false;
                }
                if (!signedIn)
                {
                    signedIn = true;
                    StandInLog.Write("social", "signed in");
                }
                if (callback != null)
                {
                    callback(true);
                }
            }
        }
    }
}
