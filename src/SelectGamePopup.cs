/*
 * Gives each item in the grid its position as its index at start, and loads the game scene when
 * play is pressed.
 */
using UnityEngine;

public class SelectGamePopup : BasePopup {
	public Transform tmGrid;
	private UISelectGameItem[] items;

	public static SelectGamePopup Instance{get;private set;}
	
	protected override void Awake(){
		base.Awake ();
		Instance = this;
		items = tmGrid.GetComponentsInChildren<UISelectGameItem> ();
	}

	protected override void Start(){
		base.Start ();

		for(int i = 0,count = items.Length;i < count;i ++){
			items[i].Init(i);
		}
	}

	public void OnBtnPlay(){

		Application.LoadLevel ("RabbitPop");
	}
}
