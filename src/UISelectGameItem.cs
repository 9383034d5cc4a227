using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 미니게임 고르기 한 칸: 최고 점수 (UserData.MiniGameHighScore[index]). 0 번은 RabbitPop, 1 번은 StarshipDash 의 대전 찾기 창.
/// </summary>
public class UISelectGameItem : MonoBehaviour {
	public Text txtScore;
	public StarshipDashPopup starshipDash;

	private int index;

	public void Init(int index) {
		this.index = index;
		txtScore.text = UserData.Current.MiniGameHighScore[index].ToString("N0");
	}

	public void OnBtnClicked() {
		SoundManager.Instance.Play("button");
		if (index == 0) {
			SelectGamePopup.Instance.OnBtnPlay();
		} else {
			starshipDash.Show();
		}
	}
}
