/*
 * Shows the name, sprite and remaining growth time of one carrot item, refreshes the time every
 * frame while it grows, and lets the player spend one gem to finish it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class CarrotInfoPopup : BasePopup
{
	public Text txtName;
	public Image imgCarrot;

	public Text txtDuration;
	public Text txtCost;

	private UICarrotItem item;

	public static CarrotInfoPopup Instance
	{
		get;
		private set;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public void Show(UICarrotItem item)
	{
		this.item = item;
		txtName.text = this.item.Current.name;
		imgCarrot.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasMain", this.item.Current.image);
		imgCarrot.SetNativeSize();
		imgCarrot.rectTransform.anchoredPosition = new Vector2(0, this.item.Current.y);
		txtDuration.text = AppData.ToRemainTime(this.item.Duration);
		Show();
	}

	protected override void Update()
	{
		base.Update();
		
		// Once the item stops growing or its time runs out, the open popup closes itself.
		if(item.Duration > 0 && item.State == UICarrotItem.eState.Grow)
			txtDuration.text = AppData.ToRemainTime(item.Duration);
		else if(show)
			OnBtnCancel();
	}

	public void OnBtnComplete()
	{
		// Needs at least one gem; with none, nothing happens.
		if (UserData.Current.Gem < 1)
			return;

		UserData.Current.Gem--;
		item.Complete();
	}
}
