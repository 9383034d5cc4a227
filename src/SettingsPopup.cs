/*
 * Settings popup that wires toggles for music, sound and push messages, links for review,
 * community and sharing, and coupon redemption. A toggle is on when its feature is off, so the
 * music and push handlers invert the value, while sound maps straight to mute. Coupon submission
 * uses the wait flag and a disabled input field to block another submit until the server reply
 * arrives.
 */
using UnityEngine;

using UnityEngine.UI;

public class SettingsPopup : BasePopup {
	public Toggle[] btnToggles;
	public InputField txtCoupon;
	public GameObject objCoupon;
	
	public static SettingsPopup Instance {get;private set;}

	private bool wait = false;

	protected override void Awake(){
		base.Awake ();
		Instance = this;
	}

	protected override void Start(){
		base.Start ();
		// Toggle on means off: with music enabled, toggle 0 shows unchecked.
		btnToggles [0].isOn = !AppData.Music;
		btnToggles [1].isOn = SoundManager.Instance.Mute;
		btnToggles [2].isOn = !AppData.PushMessage;
	}

	public override void Show(){
		wait = false;
		txtCoupon.interactable = true;
		
		// Each Show resets the coupon lock and forces the box height to 790 with the coupon row
		// visible.
		RectTransform rtm = box as RectTransform;

		Vector2 size = rtm.sizeDelta;
		objCoupon.SetActive (true);
		size.y = 790;
		rtm.sizeDelta = size;
		base.Show ();
	}

	public void OnBtnBGM(bool isOn){
		AppData.Music = !isOn;
		if (AppData.Music) {
			MainPanel.Instance.bgm.Play ();
		} else {
			MainPanel.Instance.bgm.Stop ();
		}
	}

	public void OnBtnSound(bool isOn){
		SoundManager.Instance.Mute = isOn;
	}

	public void OnBtnNotification(bool isOn){
		AppData.PushMessage = !isOn;
	}

	public void OnBtnReview(){
		Application.OpenURL (AppData.MarketURL);
		// Counts each review tap.
		AppData.Review ++;
	}

	public void OnBtnCommunity(){
		Application.OpenURL (GoogleDocsLocalization.Instance.IsKorean ? "http://community.example/ko" : "https://community.example/en");
	}

	public void OnBtnShare(){
		AndroidSocialGate.StartShareIntent (GoogleDocsLocalization.Instance.Get("title"), string.Format("[{0}]\n{1}\n{2}", GoogleDocsLocalization.Instance.Get("title"),GoogleDocsLocalization.Instance.Get("desc"),AppData.MarketURL), string.Empty);
	}

	public void OnCouponSubmit(string code){
		if (wait)
			return;
		wait = true;
		txtCoupon.interactable = false;

		// Codes are trimmed and upper-cased, so " abcd1234 " becomes "ABCD1234".
		code = code.Trim ().ToUpper ();
		
		// Empty input only re-enables the field, with no message.
		if (code.Length == 0) {
			wait = false;
			txtCoupon.interactable = true;
			return;
		}

		// Only 8 or 9 characters pass. An 8-character code gets a dash after four characters, so
		// "ABCD1234" is sent as "ABCD-1234", the same length as a 9-character dashed code.
		if (code.Length < 8 || code.Length > 9) {
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_coupon_invalid"));
			wait = false;
			txtCoupon.interactable = true;
			return;
		}
		
		UserController.CouponCheck (new pCoupon () {Code = code.Length == 8 ? code.Insert(4,"-") : code }, (BaseProtocol res) => {
			pCoupon result = res as pCoupon;
			if (result.Result) {
				// A valid coupon with no gems clears the field but shows no reward.
				if (result.Gem > 0) {
					RewardPopup.Instance.Show (StorePopup.Instance.texGems [(int)DataManager.EInAppID.GEM_5000], GoogleDocsLocalization.Instance.Format ("noti_gem_reward", result.Gem), false);
					UserData.Current.Gem += result.Gem;
				}
				txtCoupon.text = string.Empty;
			}else{
				MessagePopup.Show (GoogleDocsLocalization.Instance.Get ("message_coupon_invalid"));
			}
			// Both branches release the lock so another code can be entered.
			wait = false;
			txtCoupon.interactable = true;
			return;
		});
	}
}
