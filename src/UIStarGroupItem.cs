/*
 * Scroller cell holding a row of six star items. Init numbers them index*6+i, so cell 2 holds
 * stars 12 to 17, and links each star's line to the next star in the row.
 */
using UnityEngine;

using EnhancedUI.EnhancedScroller;

public class UIStarGroupItem : EnhancedScrollerCellView {

	public const int STAR_COUNT = 6;

	public RectTransform rtmLast;
	public Transform tmRockets;

	private UIStarItem[] items;

	public void Init(int index) {
		if (items == null)
			items = GetComponentsInChildren<UIStarItem>();
		for (int i = 0; i < STAR_COUNT - 1; ++i) {
			items[i].Init(index * STAR_COUNT + i, items[i + 1].transform as RectTransform);
		}
		// The last star has no neighbour in this cell, so its line goes to rtmLast; for cell 2
		// that star is (2+1)*6-1 = 17.
		items[STAR_COUNT - 1].Init((index + 1) * STAR_COUNT - 1, rtmLast);
	}

	public void Check(int index) {
		items[index].Check();
	}

	public UIStarItem Star(int index) {
		return items[index];
	}

	public Transform NextStar(int index) {
		return ((items.Length > index + 1) ? items[index + 1].transform : rtmLast);
	}
}
