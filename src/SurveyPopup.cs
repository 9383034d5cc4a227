/*
 * Opens an external survey page, then closes through the OK path.
 */
using UnityEngine;

public class SurveyPopup : BasePopup {
	public static SurveyPopup Instance{get;private set;}

	protected override void Awake(){
		base.Awake ();
		Instance = this;
	}

	public void OnBtnSurvey(){
		Application.OpenURL ("https://survey.example/form");
		OnBtnOK ();
	}
}
