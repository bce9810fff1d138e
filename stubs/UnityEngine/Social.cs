// Stands in for Unity's Social API. This machine has no game-service account, so sign-in and
// reports answer false; each call is logged (Debug.Log).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ILocalUser also extends IUserProfile and has friends, underage, LoadFriends and a
    /// second Authenticate overload, while this stub keeps only these two members.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    class NoAccountUser : ILocalUser
    {
        public bool authenticated { get { return false; } }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social Authenticate: no account");
            callback(false);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new NoAccountUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social ReportScore(" + score + ", " + board + "): no account");
            callback(false);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social ReportProgress(" + achievementID + ", " + progress + "): no account");
            callback(false);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social ShowAchievementsUI: no account");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social ShowLeaderboardUI: no account");
        }
    }
}
