using UnityEngine;

/// <summary>
/// 짝 찾기에서 만난 다른 사용자의 프로필 (CouplingPopup, UIRoomItem.Profile).
/// </summary>
public class ProfileData {
	public string Name;
	public string Email;
	public string ID;
	public Texture2D ImageLarge;
	public UserInfo info;	// 방문할 때 VisitPanel.Show(info)
}
