// Plain stand-in of the IGAWorks Unity plugin for Android (IgaworksUnityAOS): offerwall/promotion/fan page recorded; the offerwall closes on the next frame with no reward.
using UnityEngine.StandIn;

namespace IgaworksUnityAOS {
	public class IgaworksUnityPluginAOS {
		public delegate void GetRewardInfoHandler(string campaignKey, string campaignName, string quantity, string cv, string rewardKey);
		public delegate void DidGiveRewardItemRequestResultHandler(bool isSuccess, string rewardKey);
		public delegate void ClosedOfferwallPageHandler();

		public static event GetRewardInfoHandler OnGetRewardInfo;
		public static event DidGiveRewardItemRequestResultHandler OnDidGiveRewardItemRequestResult;
		public static event ClosedOfferwallPageHandler OnClosedOfferwallPage;

		public static void InitPlugin() { }

		public static class Common {
			public static void setUserId(string userId) { }
			public static void startApplication() { SdkRecords.Analytics.Add("IGAWorks startApplication"); }
			public static void startSession() { }
			public static void endSession() { }
		}

		public static class Adpopcorn {
			public static void setClientRewardEventListener() { }
			public static void setAdpopcornOfferwallEventListener() { }

			public static void openOfferwall() {
				SdkRecords.Ads.Add("offerwall AdPopcorn");
				Engine.RunOnMainThread(() => { if (OnClosedOfferwallPage != null) OnClosedOfferwallPage(); });
			}

			/// <summary>No offer is ever completed here, so there are no pending rewards and no OnGetRewardInfo.</summary>
			public static void getClientPendingRewardItems() { }
			public static void didGiveRewardItem(string cv, string rewardKey) { }
		}

		public static class Nanoo {
			public static void openNanooFanPage(bool autoCreate) { SdkRecords.Ads.Add("Nanoo fan page"); }
		}

		public static class Promotion {
			public static void showAD(string placement) { SdkRecords.Ads.Add("promotion " + placement); }
		}
	}
}
