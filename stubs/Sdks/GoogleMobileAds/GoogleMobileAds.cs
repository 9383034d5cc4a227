// Plain stand-in of the Google Mobile Ads (AdMob) Unity plugin: ads load on the next frame and are recorded in SdkRecords.Ads, never drawn.
using System;
using UnityEngine.StandIn;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}

	public class BannerView {
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		readonly string id;

		public BannerView(string adUnitId, AdSize size, AdPosition position) { id = adUnitId; }
		public BannerView(string adUnitId, AdSize size, int x, int y) { id = adUnitId; }

		public void LoadAd(AdRequest request) {
			Engine.RunOnMainThread(() => { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
		}
		public void Show() { SdkRecords.Ads.Add("banner show " + id); }
		public void Hide() { SdkRecords.Ads.Add("banner hide " + id); }
	}

	public class InterstitialAd {
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		readonly string id;
		bool loaded;

		public InterstitialAd(string adUnitId) { id = adUnitId; }

		public void LoadAd(AdRequest request) {
			Engine.RunOnMainThread(() => {
				loaded = true;
				if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
			});
		}
		public bool IsLoaded() { return loaded; }
		/// <summary>
		/// Show raises neither OnAdOpening nor OnAdClosed in this stub, unlike the real
		/// interstitial, which raises both around the shown ad.
		/// </summary>
		public void Show() { SdkRecords.Ads.Add("interstitial show " + id); }
	}

	public class RewardBasedVideoAd {
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		/// <summary>
		/// Always true here, with no load; the real reward video is loaded only after a successful
		/// LoadAd.
		/// </summary>
		public bool IsLoaded() { return true; }
	}
}
