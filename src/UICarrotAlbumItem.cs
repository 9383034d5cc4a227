using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 당근 도감의 한 칸: 당근 종류와 지금 가지고 있는 개수 (UserData.Carrots). 없는 종류는 검게 보인다.
/// </summary>
public class UICarrotAlbumItem : MonoBehaviour {
	public Image imgCarrot;
	public Text txtName;
	public Text txtCount;

	public void Init(int index) {
		// 칸이 당근 종류보다 많으면 남는 칸은 숨긴다.
		if (index >= DataManager.Carrot.Count) {
			gameObject.SetActive(false);
			return;
		}
		CarrotData.Data data = DataManager.Carrot.GetData(index);
		imgCarrot.sprite = ResourceCache.Load<Sprite>(AppData.ATLAS_MAIN, data.image);
		txtName.text = data.name;
	}

	public void Show(int index) {
		if (index >= DataManager.Carrot.Count) {
			return;
		}
		int count = UserData.Current.Carrots[index];
		imgCarrot.color = count > 0 ? Color.white : Color.black;
		txtCount.text = count.ToString("N0");
	}
}
