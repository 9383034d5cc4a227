/*
 * Store popup that lists the selected tab's items through EnhancedScroller. Type holds the tab's
 * store category; changing it reloads the scroller, whose delegate methods read the count and
 * cells for that Type from DataManager.Store. Gem purchases reported by BillingManager are
 * credited by parsing the amount from the product id.
 */
using UnityEngine;

using UnityEngine.UI;

using EnhancedUI.EnhancedScroller;

public class StorePopup : BasePopup,IEnhancedScrollerDelegate {
	public const string KEY_GEM = "rabbit_planet_gem_";

	public Sprite[] texCoins;
	public Sprite[] texGems;
	public Sprite[] texItems;
	public Sprite[] texSpecial;
	public Sprite[] texCurrency;

	public Toggle[] tabs;

	public UIStoreItem cell;
	public EnhancedScroller scroller;

	public GameObject btnRestore;

	public static StorePopup Instance{get;private set;}

	public StoreData.eType Type{get;private set;}

	protected override void Awake(){
		base.Awake ();
		Instance = this;
		animate = false;
		scroller.Delegate = this;

		btnRestore.SetActive (false);
	}

	public override void Show(){
		base.Show ();
		// Show selects tab 1 and ShowGem selects tab 0; both close QuestPopup if shown, but only
		// Show closes RankingPopup.
		tabs [1].isOn = true;

		if (QuestPopup.Instance.Visible) {
			QuestPopup.Instance.OnBtnCancel();
		}

		if (RankingPopup.Instance.Visible) {
			RankingPopup.Instance.OnBtnCancel();
		}
	}

	public void ShowGem(){
		base.Show ();
		tabs [0].isOn = true;

		if (QuestPopup.Instance.Visible) {
			QuestPopup.Instance.OnBtnCancel();
		}
	}

	protected override void Start(){
		// The list starts on the Item category.
		RefreshItems (StoreData.eType.Item);
		base.Start ();

		BillingManager.Instance.onPurchased += (string item) => {
			// Product ids with the gem prefix carry the amount as a suffix, so
			// "rabbit_planet_gem_500" credits 500; a non-numeric suffix makes int.Parse throw.
			if(item.Contains(KEY_GEM)){
				int amount = int.Parse(item.Replace(KEY_GEM,string.Empty));
				
				UserData.Current.Gem += amount;
				RewardPopup.Instance.Show(texGems[(int)DataManager.EInAppID.GEM_5000],GoogleDocsLocalization.Instance.Format("bought_gem",amount),false);
			}

		};
	}

	private void RefreshItems(StoreData.eType type){
		Type = type;

		scroller.ReloadData (0);
	}

	#region ScrollerDelegate implementation
	public int GetNumberOfCells (EnhancedUI.EnhancedScroller.EnhancedScroller scroller)
	{
		return DataManager.Store.GetCount (Type);
	}
	
	public float GetCellViewSize (EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex)
	{
		// Every store row has a fixed height of 100.
		return 100;
	}
	
	public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView GetCellView (EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		UIStoreItem item = scroller.GetCellView(cell) as UIStoreItem;
		item.Init (dataIndex);
		
		return item;
	}
	#endregion

	public void OnBtnTab(int type){
		// Acts only when the tab turns on, so a tab turning off does not reload; the tab index is
		// cast straight to StoreData.eType, so tab order must match the enum.
		if (tabs[type].isOn) {
			SoundManager.Instance.Play("button");
			RefreshItems ((StoreData.eType)type);
		}
	}
}
