// Plain stand-in of Stan's Android Native device parts: local notifications, share intents, native dialogs, Google Analytics, GCM token, JNI proxy; all recorded in SdkRecords, nothing shown.
using UnityEngine;

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager> {
	int lastId;

	public int ScheduleLocalNotification(string title, string message, int seconds) {
		int id = ++lastId;
		SdkRecords.Notifications.Add(id + "|" + title + "|" + message + "|" + seconds);
		return id;
	}

	public void CancelAllLocalNotifications() { SdkRecords.Notifications.Clear(); }
}

public static class AndroidSocialGate {
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern) {
		SdkRecords.Shares.Add(caption + "|" + message + "|image");
	}

	public static void StartShareIntent(string caption, string message, string packageNamePattern) {
		SdkRecords.Shares.Add(caption + "|" + message);
	}
}

public class AndroidMessage {
	public static AndroidMessage Create(string title, string message) {
		SdkRecords.Dialogs.Add(title + "|" + message);
		return new AndroidMessage();
	}
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics> {
	public void SetTrackerID(string trackingId) { }
	public void StartTracking() { SdkRecords.Analytics.Add("GoogleAnalytics start tracking"); }
}

/// <summary>Push registration never happens locally, so the token is empty.</summary>
public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService> {
	public string registrationId { get { return string.Empty; } }
}

public static class AN_ProxyPool {
	public static void CallStatic(string className, string methodName, params object[] args) { }
}
