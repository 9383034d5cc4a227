using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 화면 위의 프로필 줄: 이름과 레벨. 방문 중에는 방문한 사용자를, 아니면 내 것을 보여 준다.
/// </summary>
public class UIProfile : MonoBehaviour {
	public static UIProfile Instance { get; private set; }

	public Text txtName;
	public Text txtLevel;

	private UserInfo visit;

	private void Awake() {
		Instance = this;
	}

	private void Start() {
		UserDataManager.AddIntValueChangedHandler(UserData.KEY_LEVEL, OnLevelChanged);
		Visit(null);
	}

	private void OnDestroy() {
		UserDataManager.RemoveIntValueChangedHandler(UserData.KEY_LEVEL, OnLevelChanged);
	}

	private void OnLevelChanged(int level) {
		if (visit == null) {
			txtLevel.text = string.Format("Lv.{0}", level);
		}
	}

	public void UpdateName() {
		if (visit == null) {
			txtName.text = UserData.Current.Name;
		}
	}

	/// <summary> user 가 null 이면 내 프로필로 돌아온다. </summary>
	public void Visit(UserInfo user) {
		visit = user;
		if (user != null) {
			txtName.text = user.Name;
			txtLevel.text = string.Format("Lv.{0}", user.Level);
		} else {
			UpdateName();
			OnLevelChanged(UserData.Current.Level);
		}
	}
}
