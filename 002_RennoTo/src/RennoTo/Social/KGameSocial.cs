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
        /// Lazy singleton with no locking, so it should be first called from one thread.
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
        /// Returns false both in the editor and on devices.
        /// </summary>
        public bool IsAuthenticated()
        {
            if (Application.isEditor)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns at once in the editor; on devices it still does nothing, whatever force is.
        /// </summary>
        public void Authenticate(bool force = false)
        {
            if (Application.isEditor)
            {
                return;
            }
        }


        /// <summary>
        /// Opens the leaderboard view; there is no separate Game Center screen.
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

        }

        public void ShowLeaderboard()
        {
            if (Application.isEditor)
            {
                return;
            }

        }


        /// <summary>
        /// Score and category are not sent anywhere, in the editor or on a device.
        /// </summary>
        public void UpdateScore(long score, String categoryID)
        {
            if (Application.isEditor)
            {
                return;
            }
        }

        public void UpdateAchievment(String achievmentId, int percent)
        {
            if (Application.isEditor)
            {
                return;
            }

            // Clamps to 0..100, so -5 gives 0 and 250 gives 100.
            float percentageComplete = Mathf.Min(Mathf.Max(0, percent), 100);

        }
        /// <summary>
        /// Only logs the outcome; no other state changes.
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


        private void ProcessReportScore(bool success)
        {
        }

        private void ProcessReportAchievment(bool success)
        {
        }
    }
}
