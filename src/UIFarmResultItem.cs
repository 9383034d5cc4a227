using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 수확 결과 창의 당근 한 종류 줄: 아이콘, 이름, 이번 판에 뽑은 개수.
/// </summary>
public class UIFarmResultItem : MonoBehaviour {
	public Image imgCarrot;
	public Text txtName;
	public Text txtCount;

	public void Init(int carrotType) {
		CarrotData.Data data = DataManager.Carrot.GetData(carrotType);
		imgCarrot.sprite = ResourceCache.Load<Sprite>(AppData.ATLAS_MAIN, data.image);
		txtName.text = data.name;
	}

	public void Show(int count) {
		gameObject.SetActive(true);
		txtCount.text = string.Format("x{0:N0}", count);
	}
}
