/*
 * A lazily created singleton that wraps Unity's Social API for sign-in, leaderboards and
 * achievements. Each sign-in, display and report method returns at once in the editor, where
 * IsAuthenticated reports false. On devices the calls go straight to Social and its localUser.
 * Results arrive in the private callbacks, and only the sign-in callback acts on them, by logging.
 */
using System;
using UnityEngine;

namespace RennoTo.Social
{
    public class KGameSocial
    {
        protected static KGameSocial _instance = null;

        protected KGameSocial()
        {

        }

        /// <summary>
        /// Builds the instance on first call and returns that same instance afterwards; the
        /// protected constructor keeps outside code from making others.
        /// </summary>
        public static KGameSocial GetInstance()
        {
            if (_instance == null)
            {
                _instance = new KGameSocial();
            }

            return _instance;
        }

        /// <summary>
        /// Returns false in the editor; on devices it asks the local user.
        /// </summary>
        public bool IsAuthenticated()
        {
            if (Application.isEditor)
            {
                return false;
            }

            return UnityEngine.Social.localUser.authenticated;
        }

        /// <summary>
        /// Returns at once in the editor; on devices it signs in unless already signed in, or
        /// always with force.
        /// </summary>
        public void Authenticate(bool force = false)
        {
            if (Application.isEditor)
            {
                return;
            }
            if (force || !IsAuthenticated())
            {
                UnityEngine.Social.localUser.Authenticate(ProcessAuthentication);
            }
        }


        /// <summary>
        /// Opens only the leaderboard UI, not the achievements UI.
        /// </summary>
        public void ShowGamecenter()
        {
            ShowLeaderboard();
        }

        public void ShowAchievement()
        {
            if (Application.isEditor)
            {
                return;
            }
            UnityEngine.Social.ShowAchievementsUI();
        }

        public void ShowLeaderboard()
        {
            if (Application.isEditor)
            {
                return;
            }
            UnityEngine.Social.ShowLeaderboardUI();
        }


        /// <summary>
        /// Reports the score to the leaderboard categoryID; nothing is sent in the editor.
        /// </summary>
        public void UpdateScore(long score, String categoryID)
        {
            if (Application.isEditor)
            {
                return;
            }
            UnityEngine.Social.ReportScore(score, categoryID, ProcessReportScore);
        }

        public void UpdateAchievment(String achievmentId, int percent)
        {
            if (Application.isEditor)
            {
                return;
            }

            // Clamps the percent to the range 0 to 100 before reporting, so 150 becomes 100 and -5
            // becomes 0.
            float percentageComplete = Mathf.Min(Mathf.Max(0, percent), 100);
            UnityEngine.Social.ReportProgress(achievmentId, percentageComplete, ProcessReportAchievment);
        }
        /// <summary>
        /// Logs the outcome only; no state is kept, so IsAuthenticated is asked again each time.
        /// </summary>
        private void ProcessAuthentication(bool success)
        {
            if (success)
            {
                Debug.Log("Authenticated");
            }
            else
            {
                Debug.Log("Failed to authenticate");
            }


        }


        /// <summary>
        /// The score and achievement callbacks ignore the success flag.
        /// </summary>
        private void ProcessReportScore(bool success)
        {
        }

        private void ProcessReportAchievment(bool success)
        {
        }
    }
}
