using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 친구 목록 한 줄: 이름과 레벨. 방문하면 친구 토끼를 보러 가고 (VisitPanel), 지우면 서버에 알린 뒤 목록에서 뺀다.
/// </summary>
public class UIFriendItem : MonoBehaviour {
	public Text txtName;
	public Text txtLevel;

	private FriendInfo info;

	public void Init(FriendInfo info) {
		this.info = info;
		txtName.text = info.Name;
		txtLevel.text = string.Format("Lv.{0}", info.Level);
	}

	public void OnBtnVisit() {
		SoundManager.Instance.Play("button");

		UserInfo user = new UserInfo();
		user.Name = info.Name;
		user.Level = info.Level;
		user.Exp = info.Exp;
		user.Glasses = info.Glasses;
		user.Hat = info.Hat;
		user.Neck = info.Neck;
		user.Rabbit = info.Rabbit;
		user.Sky = info.Sky;
		user.Hill = info.Hill;
		user.Flower = info.Flower;
		user.Planet = info.Planet;

		FriendListPopup.Instance.OnBtnCancel();
		VisitPanel.Instance.Show(user);
	}

	public void OnBtnDelete() {
		SoundManager.Instance.Play("button");
		UserController.FriendDelete(new pFriendDelete { FriendID = info.FriendID }, (BaseProtocol res) => {
			FriendListPopup.Instance.Delete(this);
		});
	}
}
