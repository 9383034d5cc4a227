// Plain stand-in of Firebase Cloud Messaging (Firebase.Messaging): no token and no message ever arrive locally, so its events are never raised.
using System;

namespace Firebase.Messaging {
	public class FirebaseMessage {
		public string From { get; private set; }
	}

	public class TokenReceivedEventArgs : EventArgs {
		public string Token { get; private set; }
	}

	public class MessageReceivedEventArgs : EventArgs {
		public FirebaseMessage Message { get; private set; }
	}

	public static class FirebaseMessaging {
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}
