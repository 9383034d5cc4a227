// Records of the SDK stand-ins: what a real device would have shown or sent (ads, notifications, shares, dialogs, analytics, store calls).
using System.Collections.Generic;

public static class SdkRecords {
	/// <summary>Banners, interstitials, videos, offerwalls and promotions "shown".</summary>
	public static List<string> Ads = new List<string>();
	/// <summary>Local notifications now scheduled ("id|title|message|delaySeconds"); CancelAll empties it.</summary>
	public static List<string> Notifications = new List<string>();
	/// <summary>Share intents and native dialogs.</summary>
	public static List<string> Shares = new List<string>();
	public static List<string> Dialogs = new List<string>();
	/// <summary>Achievements, scores and leaderboard/achievement screens.</summary>
	public static List<string> GameServices = new List<string>();
	/// <summary>Analytics events and sessions.</summary>
	public static List<string> Analytics = new List<string>();
	/// <summary>Store requests (purchases started, refusals).</summary>
	public static List<string> Store = new List<string>();

	public static void Clear() {
		Ads.Clear(); Notifications.Clear(); Shares.Clear(); Dialogs.Clear(); GameServices.Clear(); Analytics.Clear(); Store.Clear();
	}
}
