// Plain stand-in of the Google Play Games plugin for Unity: PlayGamesPlatform as Social.Active; sign-in succeeds as a local player, achievements and scores are recorded in SdkRecords.GameServices.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames {
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : ISocialPlatform {
		sealed class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }
			/// <summary>
			/// Sign-in succeeds at once, inside this call, here; the real plugin signs in
			/// asynchronously and can report false.
			/// </summary>
			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		readonly LocalUser user = new LocalUser();

		/// <summary>
		/// The configuration is ignored in this stub.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback) {
			SdkRecords.GameServices.Add("score " + board + " " + score);
			if (callback != null) callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			SdkRecords.GameServices.Add("achievement " + achievementID + " " + progress);
			if (callback != null) callback(true);
		}

		public void ShowAchievementsUI() { SdkRecords.GameServices.Add("achievements screen"); }
		public void ShowLeaderboardUI(string leaderboardId) { SdkRecords.GameServices.Add("leaderboard screen " + leaderboardId); }
	}
}
