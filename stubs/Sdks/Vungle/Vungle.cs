// Plain stand-in of the Vungle Unity plugin: an ad is always available, "plays" at once and reports its end.
using System;

public static class Vungle {
	public static event Action onAdEndedEvent;

	public static void init(string androidAppId, string iosAppId, string windowsAppId) { }
	public static bool isAdvertAvailable() { return true; }

	public static void playAd(bool incentivized, string user, int orientation) {
		SdkRecords.Ads.Add("video Vungle");
		if (onAdEndedEvent != null)
			onAdEndedEvent();
	}
}
