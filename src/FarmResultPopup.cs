/*
 * Shows a farm round's harvest per carrot kind and its combo, and updates the best combo. Start
 * builds one pooled item per carrot kind, so Show must come after Start. Show does nothing when
 * every count is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmResultPopup : BasePopup
{
	public FastPool pool;
	public Transform tmGrid;
	public Text txtCombo;
	public Text txtHighCombo;

	private UIFarmResultItem[] items;

	public static FarmResultPopup Instance
	{
		get;
		private set;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		pool.Init(tmGrid);
	}

	protected override void Start()
	{
		base.Start();
		items = new UIFarmResultItem[DataManager.Carrot.Count];

		for (int i = 0; i < DataManager.Carrot.Count; i++)
		{
			var item = pool.FastInstantiate<UIFarmResultItem>(tmGrid);
			item.Init(i);
			items[i] = item;
		}
	}

	public void Show(int combo, int[] carrots)
	{
		bool allZero = true;
		for (int i = 0; i < carrots.Length; i++)
		{
			if(carrots[i] > 0)
			{
				allZero = false;
				break;
			}
		}

		// With no carrots harvested, the popup is not opened.
		if(allZero)
		{
			return;
		}

		base.Show();

		for (int i = 0; i < items.Length; i++)
			items[i].gameObject.SetActive(false);
		
		for (int i = 0; i < DataManager.Carrot.Count; i++)
		{
			if(carrots[i] > 0)
				items[i].Show(carrots[i]);
		}

		// "N0" adds the current culture's group separators, e.g. 12,345.
		txtCombo.text = combo.ToString("N0");

		if(combo > UserData.Current.HighCombo)
			UserData.Current.HighCombo = combo;

		txtHighCombo.text = UserData.Current.HighCombo.ToString("N0");
	}

	public void OnBtnAgain()
	{
		// Moves to the Status screen and restarts the farm before closing.
		MenuPanel.Instance.screenScroll.SetScreen((int)MenuPanel.eButton.Status, false);
		FarmPanel.Instance.FarmStart();
		OnBtnOK();
	}

	public void OnBtnJuice()
	{
		CarrotFactoryPopup.Instance.Show();
		OnBtnOK();
	}
}
