/*
 * Finds every UIExploreItem under the grid at Awake, inactive ones included, and initializes each
 * with its index in child order.
 */
using UnityEngine;

public class ExploreItemPopup : BasePopup
{
	public Sprite[] texItems;
	public Transform tmGrid;

	private UIExploreItem[] items;

	public static ExploreItemPopup Instance
	{
		get;
		private set;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		items = tmGrid.GetComponentsInChildren<UIExploreItem>(true);
		for (int i = 0; i < items.Length; i++)
			items[i].Init(i);
	}
}
