/*
 * Lets the player pick a sky or hill background from one shared grid of items. `current` picks the
 * tab (0 sky, 1 hill), and `selected` holds the highlighted item index for each tab. Every change
 * unhighlights the old item, stores the new index, then highlights it. A pick previews at once on
 * SkyPanel or HillPanel but is saved to the user's accessory only when owned. On close, an unowned
 * preview is reverted to the saved accessory.
 */
using UnityEngine;

using UnityEngine.UI;

public class SelectBackgroundPopup : BasePopup {
	private const string KEY_POPUP_TITLE_CHANGE_MOUNTAIN = "popup_title_change_mountain";
	private const string KEY_POPUP_TITLE_CHANGE_FIELD = "popup_title_change_field";

	public Transform tmGrid;
	public ScrollRect scroll;

	private int current = 0;
	
	private UISelectBackgroundItem[] items;
	/// <summary>
	/// Indexed by tab: slot 0 is the sky item, slot 1 the hill item.
	/// </summary>
	private int[] selected = new int[2];

	public static SelectBackgroundPopup Instance{
		get{
			if(instance == null){
				instance = FindObjectOfType<SelectBackgroundPopup>();
			}

			return instance;
		}
	}
	private static SelectBackgroundPopup instance = null;

	protected override void Awake(){
		base.Awake ();
		items = tmGrid.GetComponentsInChildren<UISelectBackgroundItem> ();
	}

	protected override void Start(){
		base.Start ();
		current = 0;

		// (current + 1) % 2 is the other tab; with current 0 it is slot 1, so the hill highlight
		// is cleared before the sky one is set.
		items [selected [(current + 1) % 2]].Refresh (false);
		items [selected [current]].Refresh (true);

		for(int i = 0;i < items.Length;i ++){
			items[i].Init(BackgroundData.eType.Sky,i,SpriteManager.Instance.SkyPreview[i]);
		}

		scroll.verticalNormalizedPosition = 1;
	}

	public override void Show(){
		scroll.verticalNormalizedPosition = 1;
		
		items [selected [current]].Refresh (false);
		// Both slots are reloaded from the saved accessories, dropping any unsaved preview from
		// the last visit.
		selected [0] = UserData.Current.Accessory [UserInfo.ACCESSORY_SKY];
		selected [1] = UserData.Current.Accessory [UserInfo.ACCESSORY_HILL];
		items [selected [current]].Refresh (true);

		base.Show ();
	}

	public void OnBtnTap(int index){
		SoundManager.Instance.Play ("button");
		current = index;
		
		items [selected [(current + 1) % 2]].Refresh (false);
		items [selected [current]].Refresh (true);
		
		for(int i = 0;i < items.Length;i ++){
			// The same items are re-initialised with the tab's type and previews, so item i means
			// sky i or hill i depending on the tab.
			items[i].Init(index == 0 ? BackgroundData.eType.Sky : BackgroundData.eType.Hill,i,index == 0 ? SpriteManager.Instance.SkyPreview[i] : SpriteManager.Instance.HillPreview[i]);
		}

		scroll.verticalNormalizedPosition = 1;
	}

	protected override void Close(){
		base.Close ();

		// Only unowned previews are reverted; owned picks were already saved in Selected.
		if(!UserData.Current.HaveAccessory[UserInfo.ACCESSORY_SKY][selected[0]]){
			SkyPanel.Instance.Show(UserData.Current.Accessory[UserInfo.ACCESSORY_SKY]);
		}
		if(!UserData.Current.HaveAccessory[UserInfo.ACCESSORY_HILL][selected[1]]){
			HillPanel.Instance.Show(UserData.Current.Accessory[UserInfo.ACCESSORY_HILL]);
		}
	}

	public void Selected(int index){
		int accessory = GetAccessoryIndex ();
		
		// Unowned backgrounds are still previewed below but are not written to the saved
		// accessory.
		if(UserData.Current.HaveAccessory[accessory][index]){
			UserData.Current.Accessory[accessory] = index;
		}
		
		if(current == 0){
			SkyPanel.Instance.Show(index);
		}else{
			HillPanel.Instance.Show(index);
		}
		
		items [selected [current]].Refresh (false);
		selected [current] = index;
		items [selected [current]].Refresh (true);
	}

	public int GetAccessoryIndex(){
		return current == 0 ? UserInfo.ACCESSORY_SKY : UserInfo.ACCESSORY_HILL;
	}
}
