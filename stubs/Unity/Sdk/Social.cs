/*
 * Stands in for UnityEngine.Social and UnityEngine.SocialPlatforms, the game-service front (sign
 * in, leaderboard and achievements). Sign-in always succeeds and lasts until the scene is torn
 * down (an app restart). Reports from a signed-in user are printed and recorded in
 * ReportedScores and UnlockedAchievements (stand-in only, kept across restarts like the service's
 * own records); the UIs are printed.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        /// <summary>
        /// Stand-in only: each score reported, with its leaderboard id, in order.
        /// </summary>
        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

        /// <summary>
        /// Stand-in only: the id of each achievement unlocked (progress 100), once each, in order.
        /// </summary>
        public static readonly List<string> UnlockedAchievements = new List<string>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            StandInLog.Write("social", "score " + score + " to " + board + (user.authenticated ? "" : " (not signed in)"));
            if (user.authenticated)
            {
                ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            }
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            StandInLog.Write("social", "achievement " + achievementID + " " + progress + "%" + (user.authenticated ? "" : " (not signed in)"));
            if (user.authenticated && progress >= 100.0 && !UnlockedAchievements.Contains(achievementID))
            {
                UnlockedAchievements.Add(achievementID);
            }
            if (callback != null)
            {
                callback(user.authenticated);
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
            private bool signedIn;
            private bool resetHooked;

            public bool authenticated
            {
                get { return signedIn; }
            }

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
