// Plain stand-in of the AdColony Unity plugin (v2): a video is always available, "plays" at once and reports that it was shown.
public static class AdColony {
	public delegate void VideoFinishedDelegate(bool adShown);
	public static VideoFinishedDelegate OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds) { }
	public static bool IsVideoAvailable(string zoneId) { return true; }

	public static void ShowVideoAd(string zoneId) {
		SdkRecords.Ads.Add("video AdColony " + zoneId);
		if (OnVideoFinished != null)
			OnVideoFinished(true);
	}
}
