using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 주스 레시피 한 줄: 주스 그림, 이름, 가진 병 수. 누르면 그 주스 한 병을 만든다 (CarrotFactoryPopup.MakeJuice).
/// </summary>
public class UIJuicerRecipeItem : MonoBehaviour {
	public Image imgJuice;
	public Text txtName;
	public Text txtCount;

	private int juice;

	public void Init(int juice) {
		this.juice = juice;
		imgJuice.sprite = CarrotFactoryPopup.Instance.texJuice[juice];
		txtName.text = DataManager.Grocery.GetData(GroceryData.eType.Juice, juice).name;
		txtCount.text = UserData.Current.Juice[juice].ToString("N0");
	}

	public void OnBtnMake() {
		SoundManager.Instance.Play("button");
		CarrotFactoryPopup.Instance.MakeJuice(juice, 1);
		txtCount.text = UserData.Current.Juice[juice].ToString("N0");
	}
}
