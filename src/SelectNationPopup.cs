/*
 * Publishes itself as Instance on wake; all other behaviour comes from BasePopup.
 */
using UnityEngine;

public class SelectNationPopup : BasePopup {

	public static SelectNationPopup Instance{get;private set;}
	
	protected override void Awake(){
		base.Awake ();
		Instance = this;
	}
}
