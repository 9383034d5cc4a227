// Plain stand-in of Fabric Answers (Crashlytics Fabric Unity): events are recorded in SdkRecords.Analytics, nothing is sent.
using System.Collections.Generic;

namespace Fabric.Answers {
	public static class Answers {
		public static void LogLogin(string method, bool? success, Dictionary<string, object> customAttributes) {
			SdkRecords.Analytics.Add("Answers login");
		}

		/// <summary>
		/// The attributes are dropped here, while real Answers sends them with the event.
		/// </summary>
		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null) {
			SdkRecords.Analytics.Add("Answers " + eventName);
		}

		public static void LogPurchase(decimal? price, string currency, bool? success, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes) {
			SdkRecords.Analytics.Add("Answers purchase " + itemId);
		}

		public static void LogShare(string method, string contentName, string contentType, string contentId, Dictionary<string, object> customAttributes) {
			SdkRecords.Analytics.Add("Answers share");
		}
	}
}
