/*
 * Shows a reward image and message, with coin particles only for coin rewards, and resumes the
 * tutorial when it closes while the tutorial is on step 37.
 */
using UnityEngine;

using UnityEngine.UI;

public class RewardPopup : BasePopup {
	public Image image;
	public Text txtMessage;
	public ParticleSystem particle;

	protected override void Awake(){
		base.Awake ();
		Instance = this;
	}

	public static RewardPopup Instance{get;private set;}

	public void Show(Sprite sprite,string message,bool isCoin){
		image.sprite = sprite;
		txtMessage.text = message;
		Show ();
		if(isCoin){
			particle.Play();
		}
	}

	public void SetOnClose(BasePopup.EventHandler onClose){
		// Subscribing to both events runs the handler whichever button closes the popup; each call
		// adds it once more.
		onOK += onClose;
		onCancel += onClose;
	}

	protected override void Close(){
		if(TutorialPopup.Instance.IsTutorial && TutorialPopup.Instance.Current == 37){
			TutorialPopup.Instance.WakeUp();
		}
		base.Close ();
	}
}
