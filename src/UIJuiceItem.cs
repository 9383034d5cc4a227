using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 주스 마시기 버튼 하나: 가진 병 수 (UserData.Juice[index]) 를 보여 주고, 누르면 한 병 마셔 에너지를 채운다.
/// 에너지가 가득하거나 병이 없으면 누를 수 없다.
/// </summary>
public class UIJuiceItem : MonoBehaviour {
	public Image imgJuice;
	public Text txtCount;
	public Button button;

	private int index;
	private GroceryData.Data data;

	public void Init(int index) {
		this.index = index;
		data = DataManager.Grocery.GetData(GroceryData.eType.Juice, index);
		imgJuice.sprite = data.image;
		Refresh(UserData.Current.Energy);
	}

	// 패널이 열릴 때마다 (JuicePanel.Show) 병 수를 다시 읽는다.
	private void OnEnable() {
		Refresh(UserData.Current.Energy);
	}

	public void OnEnergyChanged1(int energy) {
		Refresh(energy);
	}

	public void OnEnergyChanged2(int energy) {
		Refresh(energy);
	}

	public void OnBtnDrink() {
		if (!Drink(data)) {
			return;
		}

		SoundManager.Instance.Play("button");

		Refresh(UserData.Current.Energy);
	}

	/// <summary> 한 병 마셔 에너지를 채운다 (식료품의 주스 칸도 이것으로 마신다). 병이 없거나 에너지가 가득하면 false. </summary>
	public static bool Drink(GroceryData.Data data) {
		if (UserData.Current.Juice[data.index] <= 0 || UserData.Current.Energy >= UserData.Current.EnergyMax) {
			return false;
		}

		UserData.Current.Juice[data.index]--;
		UserData.Current.Energy = Mathf.Min(UserData.Current.EnergyMax, UserData.Current.Energy + (int)data.value);
		FieldPanel.Instance.EmitParticleJuice();
		return true;
	}

	private void Refresh(int energy) {
		int count = UserData.Current.Juice[index];
		txtCount.text = count.ToString("N0");
		button.interactable = count > 0 && energy < UserData.Current.EnergyMax;
	}
}
