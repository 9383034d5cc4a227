/*
 * Matchmaking popup for the multiplayer mode, built on Google Play real-time multiplayer. Start
 * subscribes to room, invitation and connection events, and OnDestroy removes the same handlers.
 * The random, invite and find-match buttons need a connection; without one they only start
 * connecting, and the player must tap again once connected. While the popup is visible, a new
 * connection registers the invitation listener. Room creation starts a counting wait message, and
 * a connected room, like the single-player button, loads scene 3.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class StarshipDashPopup : BasePopup {
	public Text txtMessage;

	protected override void Start(){
		base.Start ();
		GooglePlayRTM.ActionRoomCreated += OnRoomCreated;
		GooglePlayRTM.ActionRoomConnected += OnRoomConnected;
		GooglePlayInvitationManager.ActionInvitationAccepted += ActionInvitationAccepted;
		GooglePlayRTM.ActionJoinedRoom += OnJoinedRoom;
		GooglePlayRTM.ActionInvitationReceived += OnInvitationReceived;
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
	}

	public override void Show(){
		base.Show ();
		// The listener is registered here only when already connected; otherwise OnPlayerConnected
		// registers it later.
		txtMessage.text = GoogleDocsLocalization.Instance.Get ("popup_starshipdash_wait");
		if (GooglePlayConnection.Instance.IsConnected) {
			GooglePlayInvitationManager.Instance.RegisterInvitationListener();
		}
	}

	protected override void Close(){
		// Stops the AnimFind loop, which would otherwise run without end.
		StopAllCoroutines();
		if (GooglePlayConnection.Instance.IsConnected) {
			GooglePlayInvitationManager.Instance.UnregisterInvitationListener();
		}
		base.Close ();
	}

	private void OnPlayerConnected(){
		// Registers only while visible, so a connection made elsewhere does not start listening
		// for invitations.
		if (Visible)
			GooglePlayInvitationManager.Instance.RegisterInvitationListener();
	}

	public void OnBtnRandom(){
		if (GooglePlayConnection.Instance.IsConnected){
			GooglePlayRTM.Instance.FindMatch(1,1);
			txtMessage.text = GoogleDocsLocalization.Instance.Get("popup_starshipdash_initializing");
		}else{
			GooglePlayConnection.Instance.Connect();
		}
	}

	public void OnBtnInvite(){
		if(GooglePlayConnection.Instance.IsConnected){
			GooglePlayRTM.Instance.OpenInvitationBoxUI(1,1);
			txtMessage.text = GoogleDocsLocalization.Instance.Get("popup_starshipdash_initializing");
		}else{
			GooglePlayConnection.Instance.Connect ();
		}
	}

	public void OnBtnSingle(){
		SceneManager.LoadScene (3);
	}

	void OnDestroy(){
		GooglePlayRTM.ActionRoomCreated -= OnRoomCreated;
		GooglePlayRTM.ActionRoomConnected -= OnRoomConnected;
		GooglePlayInvitationManager.ActionInvitationAccepted -= ActionInvitationAccepted;
		GooglePlayRTM.ActionJoinedRoom -= OnJoinedRoom;
		GooglePlayRTM.ActionInvitationReceived -= OnInvitationReceived;
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
	}

	private void OnRoomCreated(GP_GamesStatusCodes code){
		int count = GooglePlayRTM.Instance.currentRoom.participants.Count;
		string name = string.Empty;
		for(int i = 0;i < count;i ++){
			name += GooglePlayRTM.Instance.currentRoom.participants[i].DisplayName + " ";
		}

		// Starts the wait text, which keeps counting until Close stops coroutines or the scene
		// changes.
		StartCoroutine (AnimFind ());
	}

	IEnumerator AnimFind(){
		int i = 1;
		while (true) {
			// The counter starts at 1 and rises by one each second, giving 1, 2, 3 in the "find
			// user" text.
			txtMessage.text = GoogleDocsLocalization.Instance.Format("popup_starshipdash_find_user",i++);
			yield return new WaitForSeconds(1f);
		}
	}

	private void OnRoomConnected(GP_GamesStatusCodes code){
		SceneManager.LoadScene (3);
	}

	private void ActionInvitationAccepted(GP_Invite invitation){
		GooglePlayRTM.Instance.AcceptInvitation(invitation.Id);
	}

	public void OnBtnFindMatch(){
		if (GooglePlayConnection.Instance.IsConnected) {
			GooglePlayRTM.Instance.FindMatch(1, 3);
			GooglePlayRTM.Instance.ShowWaitingRoomIntent();
		} else {
			GooglePlayConnection.Instance.Connect();
		}
	}

	public void OnBtnSendData(){
		string dataStr = "Send Data";
		
		// 1. create encoder and byte buffer
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		// The text is sent as UTF-8 bytes to every participant with reliable delivery.
		byte[] data = encoding.GetBytes(dataStr);
		// 2. send data to all (reliable or unreliable, depends on you)
		GooglePlayRTM.Instance.SendDataToAll(data, GP_RTM_PackageType.RELIABLE);
	}

	private void OnJoinedRoom(GP_GamesStatusCodes code){
		int count = GooglePlayRTM.Instance.currentRoom.participants.Count;
		string name = string.Empty;
		for(int i = 0;i < count;i ++){
			name += GooglePlayRTM.Instance.currentRoom.participants[i].DisplayName + " ";
		}
		
		// Shows a native message with the status code and the space-separated participant names.
		AndroidMessage.Create( "Room Joined", "Code : " + code + "\nName : " + name);
	}

	public void OnBtnRoomLeave(){
		GooglePlayRTM.Instance.LeaveRoom ();
	}

	private void OnInvitationReceived(GP_Invite invite){
		AndroidMessage.Create( "Invitation Received", "Code : " + invite.Id + "\nName : " + invite.Participant);
		// Received invitations are accepted at once, with no player choice.
		GooglePlayRTM.Instance.AcceptInvitation (invite.Id);
	}
}
