/*
 * Exit-confirmation popup that records itself as the static instance on Awake and chooses its
 * description on Show from the rocket state. While visible, it rewrites the countdown text every
 * frame. OK ends the session and quits the app; the review button opens the market page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPopup : BasePopup {
	public static ExitPopup Instance { get; private set; }
	
	public Text txtDesc;
	private string formatDesc;

	#region MonoBehaviour

	protected override void Awake() {
		base.Awake();
		
		// Each Awake overwrites Instance, so the last popup to wake is the one reachable.
		Instance = this;
	}

	#endregion
	
	public override void Show() {
		base.Show();
		
		formatDesc = GoogleDocsLocalization.Instance.Get("popup_exit_rocket");
		// Slot 1 equal to -2 selects the countdown text; any other value shows the bonus text.
		if (UserData.Current.RocketRabbitCount[1] == -2)
		{
			txtDesc.text = string.Format(formatDesc, TimeManager.ToString(UserData.Current.SecondRocketTime.Value, TimeManager.TimeFormat.MS));
		}
		else
		{
			txtDesc.text = GoogleDocsLocalization.Instance.Get("popup_exit_bonus");
		}
	}
	
	protected override void Update() {
		base.Update();
		
		if (Visible && UserData.Current.RocketRabbitCount[1] == -2)
		{
			// Update reuses formatDesc set by Show, also when the rocket state turns -2 after Show
			// took the bonus branch.
			txtDesc.text = string.Format(formatDesc, TimeManager.ToString(UserData.Current.SecondRocketTime.Value, TimeManager.TimeFormat.MS));
		}
	}

	protected override void Close() {
		base.Close();
	}

	#region UI Event

	public override void OnBtnOK() {
		// The session ends before base.OnBtnOK and Application.Quit so it completes before the app
		// exits.
		IgaworksManager.EndSession();
		base.OnBtnOK();

		Application.Quit();
	}

	public void OnBtnReview() {
		Application.OpenURL(AppData.MarketURL);
	}

	#endregion
}
