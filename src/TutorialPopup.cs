/*
 * Runs the step-by-step tutorial overlay. Start compares the saved step with
 * DataManager.Tutorial.Count to decide whether it is active. Each tap runs the action for the
 * current step, then ShowTutorial advances Current and lays out the text, hand and highlight hole
 * from that step's data. Steps marked wait show their wait text without cover, hand or hole until
 * WakeUp restores them. Reaching the last index ends the tutorial and saves the count as the
 * finished mark.
 */
using UnityEngine;

using UnityEngine.UI;

public class TutorialPopup : MonoBehaviour {
	public const int REWARD = 1000;
	public const int REWARD_END = 5000;

	public TutorialData.Data currentData;
	
	public GameObject imgCover;
	public Text txtMessage;
	public RectTransform rtmText;
	public UITutorialHand hand;
	public RectTransform rtmHole;
	public Image imgLight;

	public bool QuestTutorial = false;

	private Image imgBackground;

	private RectTransform rtm;
	public static TutorialPopup Instance{get;private set;}

	public bool Visible{
		get{
			return gameObject.activeInHierarchy;
		}
	}

	public bool IsTutorial{
		get;private set;
	}

	public int Current{
		get;private set;
	}

	void Awake(){
		Instance = this;
		imgBackground = GetComponent<Image> ();

		rtm = transform as RectTransform;
		rtm.anchoredPosition = Vector2.zero;
	}

	void Start () {
		Current = UserData.Current.Tutorial;
		// With 20 steps, a saved value of 20 or more means finished.
		IsTutorial = Current < DataManager.Tutorial.Count;

		if(IsTutorial){
			ShowTutorial();
			UserData.Current.Energy = 0;

			if(Instance.Current == 0){
				HUDPanel.Instance.GetComponent<CanvasGroup>().interactable = false;
			}
		}else{
			Hide();
		}
	}

	void ShowTutorial(){
		// With 20 steps, a tap at step 18 loads step 19, and the next tap ends the tutorial and
		// saves 20.
		if (Current == DataManager.Tutorial.Count - 1) {
			IsTutorial = false;
			UserData.Current.Tutorial = DataManager.Tutorial.Count;
			Hide ();
			return;
		}
		// Current is pre-incremented so the shown data is the next step; UserData.Current.Tutorial
		// is not updated here.
		currentData = DataManager.Tutorial.GetData (++ Current);
		txtMessage.text = currentData.wait ? currentData.waitText : currentData.text;

		rtmText.anchoredPosition = currentData.textPos;
		
		hand.Set (currentData.handPos,currentData.handAngle);
		rtmHole.anchoredPosition = currentData.holePos;
		rtmHole.sizeDelta = currentData.holeSize;

		imgCover.SetActive (!currentData.wait);
		hand.gameObject.SetActive (!currentData.wait);
		rtmHole.gameObject.SetActive (!currentData.wait);
		// noCover steps let taps pass through the background.
		imgBackground.raycastTarget = !currentData.noCover;
	}

	public void OnBtnClicked(){
		// Steps with no case here, such as 2 and 7, only advance.
		switch (Current) {
		case 0:
			MenuPanel.Instance.ShowButton(1);
			break;

		case 1:
			MenuPanel.Instance.ChangeMenu((int)MenuPanel.eButton.Mate, false);
			break;

		case 3:
			MenuPanel.Instance.ShowButton(2);
			break;

		case 4:
			MenuPanel.Instance.OnBtnMenu((int)MenuPanel.eButton.Rocket);
			break;

		case 5:
			MenuPanel.Instance.ShowButton(3);
			break;

		case 6:
			MenuPanel.Instance.OnBtnMenu((int)MenuPanel.eButton.Space);
			break;

		case 8:
			MenuPanel.Instance.OnBtnMenu((int)MenuPanel.eButton.Mate);
			break;

		case 9:
			MatePanel.Instance.TutorialFever();
			break;

		case 10:
			RewardPopup.Instance.Show(StorePopup.Instance.texCoins[5],GoogleDocsLocalization.Instance.Format("tutorial_reward_doing",REWARD),true);
			UserData.Current.Coin += REWARD;
			break;

		case 11:
			// Closes the reward from step 10, unlocks the remaining menus and input, and hands
			// over to the quest tutorial.
			RewardPopup.Instance.OnBtnCancel();
			UIRabbitTalk.Instance.Show(UIRabbitTalk.eType.Touch);
			MenuPanel.Instance.ShowButton(4);
			MenuPanel.Instance.ShowButton(5);
			AccessoryRoomPanel.Instance.tmMenu.GetComponent<CanvasGroup>().interactable = true;
			HUDPanel.Instance.GetComponent<CanvasGroup>().interactable = true;
			MenuPanel.Instance.imgHandMission.SetActive(true);
			RocketListPanel.Instance.imgHandUpgrade.SetActive(true);
			QuestPopup.Instance.tmHand.gameObject.SetActive(true);
			QuestPopup.Instance.MoveHand((int)Quest.eQuest.RocketLevelUp);

			QuestTutorial = true;
			break;
		}

		ShowTutorial ();
	}

	public void WakeUp(){
		if (!IsTutorial)
			return;
		hand.Set(currentData.handPos,currentData.handAngle);
		// Swaps to the step's normal text and shows cover, hand and hole, undoing a wait step's
		// layout.
		txtMessage.text = currentData.text;
		
		imgCover.SetActive (true);
		hand.gameObject.SetActive (true);
		rtmHole.gameObject.SetActive (true);
		imgBackground.raycastTarget = true;
	}

	public void JuiceUp(){
	}

	public void Show(){
		if(IsTutorial){
			gameObject.SetActive(true);
		}

		// The menu group is made interactable even when the tutorial is finished.
		MenuPanel.Instance.group.interactable = true;
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
