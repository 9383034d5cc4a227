// Plain stand-in of Stan's Android Native real-time multiplayer (GooglePlayRTM, GP_*): a match search or an invitation creates a room with the local player; then a stand-in opponent joins and the room connects.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

public enum GP_GamesStatusCodes { STATUS_OK = 0 }

public enum GP_RTM_PackageType { RELIABLE }

public class GP_Participant {
	public string DisplayName { get; private set; }
	public GP_Participant(string displayName) { DisplayName = displayName; }
}

public class GP_Invite {
	public string Id { get; private set; }
	public GP_Participant Participant { get; private set; }
}

public class GP_RTM_Room {
	public List<GP_Participant> participants = new List<GP_Participant>();
}

public class GooglePlayRTM : SA_Singleton<GooglePlayRTM> {
	public static event Action<GP_GamesStatusCodes> ActionRoomCreated;
	public static event Action<GP_GamesStatusCodes> ActionRoomConnected;
	public static event Action<GP_GamesStatusCodes> ActionJoinedRoom;
	public static event Action<GP_Invite> ActionInvitationReceived;

	public GP_RTM_Room currentRoom = new GP_RTM_Room();

	public void FindMatch(int minPlayers, int maxPlayers) {
		SdkRecords.GameServices.Add("RTM find match " + minPlayers + "-" + maxPlayers);
		Match();
	}

	void Match() {
		Engine.RunOnMainThread(() => {
			currentRoom = new GP_RTM_Room();
			currentRoom.participants.Add(new GP_Participant(PlayerName));
			if (ActionRoomCreated != null) ActionRoomCreated(GP_GamesStatusCodes.STATUS_OK);
			GP_RTM_Room room = currentRoom;
			Engine.RunOnMainThread(() => {
				if (room != currentRoom) return;
				room.participants.Add(new GP_Participant(OpponentName));
				if (ActionRoomConnected != null) ActionRoomConnected(GP_GamesStatusCodes.STATUS_OK);
			});
		});
	}

	/// <summary>The player picks a friend in the system's invitation box; the friend accepts.</summary>
	public void OpenInvitationBoxUI(int minPlayers, int maxPlayers) {
		SdkRecords.GameServices.Add("RTM invitation box");
		Match();
	}
	public void ShowWaitingRoomIntent() { SdkRecords.GameServices.Add("RTM waiting room"); }
	/// <summary>
	/// Accepting does nothing in this stub and never raises ActionJoinedRoom, while the real plugin
	/// joins the invited player to the room.
	/// </summary>
	public void AcceptInvitation(string invitationId) { }
	/// <summary>
	/// The data is dropped here; the real plugin sends it to the other participants of the current
	/// room.
	/// </summary>
	public void SendDataToAll(byte[] data, GP_RTM_PackageType type) { }
	public void LeaveRoom() { currentRoom = new GP_RTM_Room(); }

	internal const string PlayerName = "Local Player", OpponentName = "Opponent";
}

public class GooglePlayInvitationManager : SA_Singleton<GooglePlayInvitationManager> {
	public static event Action<GP_Invite> ActionInvitationAccepted;

	public void RegisterInvitationListener() { }
	public void UnregisterInvitationListener() { }
}
