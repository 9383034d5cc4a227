/*
 * Steps through intro cuts one at a time; after the last cut it marks the intro as seen and opens
 * the loading panel. Start also hides the panel and activates loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroPanel : MonoBehaviour {
	public static IntroPanel Instance { get; private set; }

	public GameObject[] cuts;
	public Image imgTitle;
	public Sprite[] title;

	private int cut;

	private void Awake() {
		Instance = this;
		cuts[0].SetActive(true);
		
		for(int i=1;i<cuts.Length;i++) {
			cuts[i].SetActive(false);
		}
	}

	private void Start() {
		// Index 0 is the Korean title, 1 is used otherwise.
		imgTitle.sprite = title[GoogleDocsLocalization.Instance.IsKorean ? 0 : 1];
		LoadingPanel.Instance.gameObject.SetActive(true);
		gameObject.SetActive(false);
	}

	public void OnBtnNext() {
		// Post-increment hides the current cut, then moves to the next.
		cuts[cut++].SetActive(false);
		if(cut < cuts.Length) {
			cuts[cut].SetActive(true);
		}
		else {
			UserData.Current.Intro = true;
			gameObject.SetActive(false);
			LoadingPanel.Instance.gameObject.SetActive(true);
		}
	}
}
