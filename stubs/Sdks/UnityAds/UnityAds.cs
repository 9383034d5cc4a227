// Plain stand-in of Unity Ads (UnityEngine.Advertisements): always ready; a video "plays" at once and reports Finished.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool isSupported { get { return true; } }
		public static void Initialize(string gameId) { }
		public static bool IsReady() { return true; }

		public static void Show(string placementId, ShowOptions options) {
			SdkRecords.Ads.Add("video UnityAds " + placementId);
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
