/*
 * Mirrors the stored gender filter ("all", "male", "female") onto three toggles in grid order, and
 * writes the choice back by toggle index.
 */
using UnityEngine;

using UnityEngine.UI;

public class SelectGenderPopup : BasePopup {
	public Transform tmGrid;

	public static SelectGenderPopup Instance{get;private set;}
	
	private Toggle[] toggles;

	protected override void Awake(){
		base.Awake ();
		Instance = this;
		toggles = tmGrid.GetComponentsInChildren<Toggle> ();
	}

	public override void Show(){
		base.Show ();
		
		// Any other stored value leaves all toggles as they were.
		switch(AppData.Gender){
		case "all":
			toggles[0].isOn = true;
			break;
		case "male":
			toggles[1].isOn = true;
			break;
		case "female":
			toggles[2].isOn = true;
			break;
		}
	}

	public void OnBtnClicked(int index){
		// Indices other than 0 to 2 leave the setting unchanged.
		switch(index){
		case 0:
			AppData.Gender = "all";
			break;
		case 1:
			AppData.Gender = "male";
			break;
		case 2:
			AppData.Gender = "female";
			break;
		}
	}
}
