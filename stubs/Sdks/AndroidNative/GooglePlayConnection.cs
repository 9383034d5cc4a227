// Plain stand-in of Stan's Android Native GooglePlayConnection: Connect() signs in as the local player on the next frame.
using System;
using UnityEngine.StandIn;

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	/// <summary>
	/// The connection state. GPConnectionState is the game's own copy of the plugin enum (src/GooglePlayEnums.cs),
	/// which this assembly cannot see, so the state is this value that compares equal (==, !=) to the enum member
	/// with the same number: 0 unconfigured, 1 disconnected, 2 connecting, 3 connected.
	/// </summary>
	public struct ConnectionState {
		public readonly int Value;
		public ConnectionState(int value) { Value = value; }
		public static bool operator ==(ConnectionState a, Enum b) { return b != null && Convert.ToInt32(b) == a.Value; }
		public static bool operator !=(ConnectionState a, Enum b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is Enum && this == (Enum)obj; }
		public override int GetHashCode() { return Value; }
	}

	const int Disconnected = 1, Connecting = 2, Connected = 3;

	public static event Action ActionPlayerConnected;

	int current = Disconnected;

	public static ConnectionState state { get { return new ConnectionState(Instance.current); } }

	public bool IsConnected { get { return current == Connected; } }

	public void Connect() {
		if (current != Disconnected) return;
		current = Connecting;
		Engine.RunOnMainThread(() => {
			current = Connected;
			if (ActionPlayerConnected != null) ActionPlayerConnected();
		});
	}
}
