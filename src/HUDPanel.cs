/*
 * Keeps the top HUD in step with user data. Start subscribes to UserDataManager change handlers
 * and sets initial text, and OnDestroy removes the same handlers. Quest-count changes in two id
 * ranges, skipping RabbitTouch, all re-run CheckQuest, which pulses the quest icon when QuestPopup
 * reports something to show. Also shows the rabbit booster item and a one-time gem purchase
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class HUDPanel : MonoBehaviour {
	public static HUDPanel Instance { get; private set; }

	public Text txtCoin;
	public Text txtGem;
	public Text txtRabbit;
	public Text txtStar;

	public GameObject[] itemRabbitBooster;
	public Slider barRabbitBooster;
	public Text txtRabbitBooster;

	public Image imgQuest;
	public GameObject imgQuestNoti;
	private UITweenColor tweenColor;

	public GameObject btnGem999;

public GameObject handRabbit;
	/// <summary>
	/// The rabbit handler is a lambda, so it is stored here to remove the same delegate instance in
	/// OnDestroy.
	/// </summary>
	private UserDataManager.OnDoubleValueChanged onRabbitChanged;

	private void Awake() {
		Instance = this;
		tweenColor = imgQuest.GetComponent<UITweenColor>();
	}

	private void Start() {
		UserDataManager.AddDoubleValueChangedHandler(UserData.KEY_COIN, OnCoinChanged);
		txtCoin.text = SoldeFen.Utils.ToMetricPrefixString(UserData.Current.Coin);
		
		UserDataManager.AddIntValueChangedHandler(UserData.KEY_GEM, OnGemChanged);
		txtGem.text = UserData.Current.Gem.ToString("N0");
		
		UserDataManager.AddIntValueChangedHandler(UserData.KEY_STAR, OnStarChanged);
		txtStar.text = UserData.Current.Star.ToString("N0");

		UserDataManager.AddDoubleValueChangedHandler(UserData.KEY_RABBIT, onRabbitChanged = (double value) => {
			txtRabbit.text = SoldeFen.Utils.ToMetricPrefixString(value);
// The first time rabbits exceed 1000 outside the quest tutorial, the tutorial flag is set so this
// hint shows only once.
if(!TutorialPopup.Instance.QuestTutorial && !UserData.Current.Tutorials[UserData.TUTORIAL_SELL_RABBIT] && value > 1000) {
	UserData.Current.Tutorials[UserData.TUTORIAL_SELL_RABBIT] = true;
	UIMessage.Instance.ShowLocalized("tutorial_sell_rabbit");
	handRabbit.SetActive(true);
}
		});
		txtRabbit.text = SoldeFen.Utils.ToMetricPrefixString(UserData.Current.Rabbit);

// Relies on the quest ids from Login to Gem, and from NameChange to BuildRocket3, being
// consecutive enum values.
for(int i=(int)Quest.eQuest.Login;i<=(int)Quest.eQuest.Gem;i++) {
	if(i != (int)Quest.eQuest.RabbitTouch) {
		UserDataManager.AddIntValueChangedHandler(UserData.Current.QuestCount.GetKey(i), CheckQuest);
	}
}
for(int i=(int)Quest.eQuest.NameChange;i<=(int)Quest.eQuest.BuildRocket3;i++) {
	UserDataManager.AddIntValueChangedHandler(UserData.Current.QuestCount.GetKey(i), CheckQuest);
}
// Initial check, since the handlers fire only on later changes.
CheckQuest();

		itemRabbitBooster[0].SetActive (UserData.Current.RabbitBoosterTime > 0);
		itemRabbitBooster[1].SetActive (UserData.Current.RabbitBoosterTime > 0);
		barRabbitBooster.maxValue = UserData.Current.RabbitBoosterTimeMax;
		txtRabbitBooster.text = TimeManager.ToString(UserData.Current.RabbitBoosterTime, TimeManager.TimeFormat.MS);

		btnGem999.SetActive(!UserData.Current.Tutorials[UserData.TUTORIAL_GEM999]);
	}

	private void OnDestroy() {
		UserDataManager.RemoveDoubleValueChangedHandler(UserData.KEY_COIN, OnCoinChanged);
		UserDataManager.RemoveIntValueChangedHandler(UserData.KEY_GEM, OnGemChanged);
		UserDataManager.RemoveIntValueChangedHandler(UserData.KEY_STAR, OnStarChanged);
		UserDataManager.RemoveDoubleValueChangedHandler(UserData.KEY_RABBIT, onRabbitChanged);
		for(int i=(int)Quest.eQuest.Login;i<=(int)Quest.eQuest.Gem;i++) {
			if(i != (int)Quest.eQuest.RabbitTouch) {
				UserDataManager.RemoveIntValueChangedHandler(UserData.Current.QuestCount.GetKey(i), CheckQuest);
			}
		}
		for(int i=(int)Quest.eQuest.NameChange;i<=(int)Quest.eQuest.BuildRocket3;i++) {
			UserDataManager.RemoveIntValueChangedHandler(UserData.Current.QuestCount.GetKey(i), CheckQuest);
		}
	}

	private void OnCoinChanged(double value) {
		txtCoin.text = SoldeFen.Utils.ToMetricPrefixString(value);
	}
	
	private void OnGemChanged(int value) {
		txtGem.text = value.ToString("N0");
	}
	
	private void OnStarChanged(int value) {
		txtStar.text = value.ToString("N0");
	}

	#region 퀘스트 관련
	/// <summary>
	/// The unused parameter lets this method serve as an int change handler.
	/// </summary>
	public void CheckQuest(int value = 0) {
		if(QuestPopup.Instance.Check()) {
			tweenColor.enabled = true;
			imgQuestNoti.gameObject.SetActive(true);
		} else {
			// Stopping the tween can leave the icon mid-color, so it is reset to white.
			imgQuest.color = Color.white;
			tweenColor.enabled = false;
			imgQuestNoti.gameObject.SetActive(false);
		}
	}
	#endregion

	public void OnBtnGem999() {
		InAppPurchaseManager.Instance.Buy("rabbitplanet_gem_999", () => {
			RewardPopup.Instance.Show(StorePopup.Instance.texGems[(int)DataManager.EInAppID.GEM_999], GoogleDocsLocalization.Instance.Format("bought_gem", 999), false);

			// Setting the flag keeps the button hidden on later launches through the check in
			// Start.
			UserData.Current.Tutorials[UserData.TUTORIAL_GEM999] = true;
			btnGem999.SetActive(false);
		});
	}

	public void OnBtnItem() {
		// An active booster item means a booster is already running, so no popup is shown.
		if(!itemRabbitBooster[0].activeInHierarchy) {
			UseItemPopup.Instance.Show(UseItemPopup.eType.RabbitDouble);
		}
	}
}
