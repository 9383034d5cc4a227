/*
 * Collects child rocket items in Start and forwards Launch and Build calls to them by index, so
 * those calls work only after Start.
 */
using UnityEngine;

public class LauncherPanel : MonoBehaviour {
	public static LauncherPanel Instance { get; private set; }

	public GameObject imgHand;

	private UIRocketItem[] rockets;
	private RectTransform rtm;

	private void Awake() {
		Instance = this;
	}

	private void Start() {
		rtm = transform as RectTransform;
		rockets = rtm.GetComponentsInChildren<UIRocketItem>();
		for(int i=0;i<rockets.Length;i++) {
			rockets[i].Init(i);
		}
	}

	public void Launch(int index) {
		rockets[index].OnBtnLaunch();
	}

	public void Build(int index) {
		rockets[index].Build();
	}

	public void OnBtnItem() {
		// Blocked during either tutorial.
		if(TutorialPopup.Instance.IsTutorial || TutorialPopup.Instance.QuestTutorial) {
			return;
		}

		UseItemPopup.Instance.Show(UseItemPopup.eType.RocketRabbitDouble);
	}
}
