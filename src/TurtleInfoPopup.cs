/*
 * Offers REWARD gems for watching an ad. During the quest tutorial the button skips the ad and
 * grants the gems at once. Cancelling there also points the tutorial hands at the next step.
 */
using UnityEngine;

using UnityEngine.UI;

public class TurtleInfoPopup : BasePopup {
	private const int REWARD = 3;

	public Text txtButton;
	public GameObject imgHand;
	public Button button;

	public static TurtleInfoPopup Instance{get;private set;}

	protected override void Awake(){
		base.Awake ();
		Instance = this;
	}

	public override void Show(){
		// Tutorial mode changes the label and shows the pointing hand.
		txtButton.text = GoogleDocsLocalization.Instance.Get (TutorialPopup.Instance.QuestTutorial ? "tutorial_ad_pass" : "watch_ad");
		imgHand.SetActive (TutorialPopup.Instance.QuestTutorial);
		button.interactable = true;
		base.Show ();
	}

	public override void OnBtnCancel ()
	{
		if (TutorialPopup.Instance.QuestTutorial) {
			MenuPanel.Instance.ShowHand((int)MenuPanel.eButton.Status);
			AccessoryRoomPanel.Instance.imgHandGlass.SetActive(true);
			AccessoryRoomPanel.Instance.scroller.ReloadData(0);
		}
		base.OnBtnCancel ();
	}

	public void OnBtnAd(){
		UITurtle.Instance.Hide ();
		imgHand.SetActive (false);
		
		if (TutorialPopup.Instance.QuestTutorial) {
			UserData.Current.Gem += REWARD;
			RewardPopup.Instance.Show(StorePopup.Instance.texGems[(int)DataManager.EInAppID.GEM_5000], GoogleDocsLocalization.Instance.Format("message_reward_gem", REWARD), false);
			OnBtnCancel();
		} else {
			// Stays disabled until the ad callback closes the popup, blocking a second ad request;
			// Show enables it again.
			button.interactable = false;
			AdsManager.Instance.Show (() => {
				UserData.Current.Gem += REWARD;
				RewardPopup.Instance.Show(StorePopup.Instance.texGems[(int)DataManager.EInAppID.GEM_5000], GoogleDocsLocalization.Instance.Format("message_reward_gem", REWARD), false);
				// Closing through OnBtnCancel also runs the tutorial hand steps when QuestTutorial
				// is set.
				OnBtnCancel();
				
				SoldeFen.GPGSManager.Instance.PostAchievementTurtle();
			});
		}
	}
}
