/*
 * A juice menu whose items get their index at Awake; Show refreshes items 1 and 2 from the current
 * Energy each time it opens.
 */
using UnityEngine;

public class JuicePanel : MonoBehaviour {
	public static JuicePanel Instance { get; private set; }
	public bool Visible { get; private set; }

	public UIJuiceItem[] items;

	private RectTransform rtm;

	private void Awake() {
		Instance = this;
		Hide();

		for(int i=0;i<items.Length;i++) {
			items[i].Init(i);
		}

		rtm = transform as RectTransform;
		// Keeps the existing y and resets x to 0.
		rtm.anchoredPosition = new Vector2(0.0f, rtm.anchoredPosition.y);
	}

	public void Show() {
		Visible = true;
		gameObject.SetActive(true);
		
		items[1].OnEnergyChanged1(UserData.Current.Energy);	
		items[2].OnEnergyChanged2(UserData.Current.Energy);
	}
	
	public void Hide() {
		Visible = false;
		gameObject.SetActive(false);
	}
}
