using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 배경 고르기 창의 하늘/언덕 한 칸. 누르면 미리 보고 (가진 것이면 바로 입힌다), 없는 것은 보석으로 산다.
/// 가진 배경의 value 는 UserData.CalculateBackgroundBooster 가 더한다.
/// </summary>
public class UISelectBackgroundItem : MonoBehaviour {
	public Image imgPreview;
	public Text txtName;
	public Text txtPrice;
	public GameObject imgSelected;

	private BackgroundData.Data data;
	private int index;

	public void Init(BackgroundData.eType type, int index, Sprite preview) {
		this.index = index;
		var list = DataManager.Background.GetList(type);
		// 칸이 배경 수보다 많으면 남는 칸은 숨긴다.
		data = index < list.Count ? list[index] : null;
		gameObject.SetActive(data != null);
		if (data == null) {
			return;
		}

		imgPreview.sprite = preview;
		txtName.text = data.name;
		txtPrice.text = data.price.ToString("N0");
		txtPrice.gameObject.SetActive(!UserData.Current.HaveAccessory[(int)type][index]);
	}

	public void Refresh(bool selected) {
		imgSelected.SetActive(selected);
	}

	public void OnBtnClicked() {
		SoundManager.Instance.Play("button");
		SelectBackgroundPopup.Instance.Selected(index);
	}

	public void OnBtnBuy() {
		int group = SelectBackgroundPopup.Instance.GetAccessoryIndex();
		if (data == null || UserData.Current.HaveAccessory[group][index]) {
			return;
		}
		if (UserData.Current.Gem < data.price) {
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_gem"));
			return;
		}

		UserData.Current.Gem -= data.price;
		UserData.Current.HaveAccessory[group][index] = true;
		UserData.Current.CalculateBackgroundBooster();
		txtPrice.gameObject.SetActive(false);

		// 산 배경을 바로 입힌다.
		SelectBackgroundPopup.Instance.Selected(index);
		MessagePopup.Show(GoogleDocsLocalization.Instance.Get("bought"));
	}
}
