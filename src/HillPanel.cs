/*
 * Hides every hill, including inactive ones, then shows the one matching the saved Ground
 * accessory; Show reveals another by index without hiding any.
 */
using UnityEngine;

public class HillPanel : MonoBehaviour {
	public static HillPanel Instance { get; private set; }

	private UIHill[] hills;

	private void Awake() {
		Instance = this;

		hills = transform.GetComponentsInChildren<UIHill>(true);
		for(int i=0;i<hills.Length;i++) {
			hills[i].Hide();
		}
		hills[UserData.Current.Accessory[(int)AccessoryData.eType.Ground]].Show();
	}

	public void Show(int index) {
		hills[index].Show();
	}
}
