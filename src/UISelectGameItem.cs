using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 미니게임 고르기 한 칸: 최고 점수 (UserData.MiniGameHighScore[index]). 0 번은 RabbitPop, 그 뒤는 빌드 씬 index + 2.
/// </summary>
public class UISelectGameItem : MonoBehaviour {
	private const int FIRST_GAME_SCENE = 2;

	public Text txtScore;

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
			SceneManager.LoadScene(FIRST_GAME_SCENE + index);
		}
	}
}
