/*
 * Sets up and activates the Google Play Games platform at Awake and keeps the instance in
 * Instance. Login wraps Social.localUser.Authenticate, logs an Answers login event on success and
 * then forwards the result. The achievement and leaderboard screens sign in first when needed and
 * show nothing if sign-in fails. Score and achievement reports do nothing unless the user is
 * already signed in.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace SoldeFen {
    public class GPGSManager : MonoBehaviour {

        #region GPGS

        void Awake() {
            Instance = this;
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }

        public static GPGSManager Instance {
            get;
            private set;
        }

        /// <summary>
        /// The callback is optional and runs only after authentication reports back, receiving the
        /// same success flag.
        /// </summary>
        public void Login(System.Action<bool> callback) {
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    Fabric.Answers.Answers.LogLogin(null, null, null);
                }
                if (callback != null) {
                    callback(success);
                }
            });
        }

        /// <summary>
        /// When not signed in it logs in first, and both the event and the screen wait for a
        /// successful sign-in; ShowLeaderBoard below follows the same flow.
        /// </summary>
        public void ShowAchievements() {
            if (Social.localUser.authenticated == false) {
                Login((bool result) => {
                    if (result) {
                        Fabric.Answers.Answers.LogCustom("Achievement", null);
                        Social.ShowAchievementsUI();
                    }
                });
            } else {
                Fabric.Answers.Answers.LogCustom("Achievement", null);
                Social.ShowAchievementsUI();
            }
        }

        public void ShowLeaderBoard() {
            if (Social.localUser.authenticated == false) {
                Login((bool result) => {
                    if (result) {
                        Fabric.Answers.Answers.LogCustom("Ranking", null);
                        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                    }
                });
            } else {
                Fabric.Answers.Answers.LogCustom("Ranking", null);
                PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
            }
        }

        /// <summary>
        /// The score is sent only if the user is already signed in; this call never triggers a
        /// login, and the result of the report is ignored.
        /// </summary>
        public void PostScore(long score) {
            if (Social.localUser.authenticated == true) {
                Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => {

                });
            }
        }

        #endregion

        #region 업적

        static System.Action<bool> onLogin1;

        /// <summary>
        /// The thresholds are checked one after another, so planet 12 reports both the 5 and the 10
        /// achievements at 100, which completes them; planet 4 reports none.
        /// </summary>
        public void CheckAchievementPlanet(int planet) {
            if (Social.localUser.authenticated == true) {
                if (planet >= 5) { // 5개
                    Social.ReportProgress("YOUR_ACHIEVEMENT_PLANET_5_ID", 100, null);
                }
                if (planet >= 10) { // 10개
                    Social.ReportProgress("YOUR_ACHIEVEMENT_PLANET_10_ID", 100, null);
                }
                if (planet >= 20) { // 20개
                    Social.ReportProgress("YOUR_ACHIEVEMENT_PLANET_20_ID", 100, null);
                }
            }
        }

        static System.Action<bool> onLogin2;

        public void PostAchievementWolf() {
            if (Social.localUser.authenticated == true) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_WOLF_ID", 100, null);
            }
        }

        static System.Action<bool> onLogin3;

        public void PostAchievementTurtle() {
            if (Social.localUser.authenticated == true) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_TURTLE_ID", 100, null);
            }
        }

        #endregion
    }
}
