// Stand-in for UnityEngine.Social (Google Play sign-in): sign-in always answers "not signed in",
// the UIs open nothing, and progress reports fail.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser user = new SignedOutUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: no leaderboard UI here.");
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: no achievements UI here.");
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: not signed in, progress " + progress + " on " + achievementID + " not reported.");
            if (callback != null)
                callback(false);
        }

        private class SignedOutUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: sign-in is not available here.");
                // Sign-in always fails here with no attempt made; Unity's
                // Social.localUser.Authenticate asks the active social platform.
                if (callback != null)
                    callback(false);
            }
        }
    }
}
