/*
 * Shows one planet in a scrolling list: the creatures sent there against the count needed to
 * conquer it, the conquest reward, and a lock until any have arrived. Init binds the cell through
 * the Index setter, and RefreshCellView then reads the per-planet counts from UserData. Tapping
 * opens the info popup only for a planet that holds creatures.
 */
using System;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using SoldeFen;

public class PlanetCellView : EnhancedScrollerCellView
{
	public Image imgRabbit;
	public Text txtName, txtDesc;
	public Slider barTimer;
	public Text txtTimer;
	public Button btnReward;
	public Text txtConquerReward;
	public Image imgBuy;
	public Text txtPrice;
	public GameObject objLock;
	
	PlanetData.Data planet;

	int _index = -1;
	public int Index
	{
		get { return _index; }
		private set
		{
			_index = value;
			planet = DataManager.Planet.GetData(_index);
			imgRabbit.sprite = planet.image;
			txtName.text = planet.name;
			txtConquerReward.text = planet.conquerReward.ToMetricPrefixString();
		}
	}

	public void Init(int index)
	{
		// Scroller positions start at 0, but planet data is read at position plus one, so position
		// 0 shows planet 1.
		Index = index + 1;
		RefreshCellView();

		gameObject.SetActive(true);
	}

	public override void RefreshCellView ()
	{
		if (MenuPanel.Instance.screenScroll.CurrentScreen() == (int)MenuPanel.eButton.Space)
		{
			// Conquest ratio: 500 creatures on a planet needing 1000 gives 0.5; it only updates
			// while the Space screen is showing.
			barTimer.value = (float)(UserData.Current.PlanetRabbit[planet.index] / planet.conquer);
			txtTimer.text = string.Format("{0}/{1}",
			                              UserData.Current.PlanetRabbit[planet.index].ToMetricPrefixString(),
			                              planet.conquer.ToMetricPrefixString());
			txtDesc.text = GoogleDocsLocalization.Instance.Format("planet_cell_conquer", barTimer.value);
		}

		double rabbitCount = UserData.Current.PlanetRabbit[planet.index];
		// A planet holding zero or fewer creatures stays locked and its picture is drawn black.
		objLock.SetActive(rabbitCount <= 0);
		imgRabbit.color = rabbitCount <= 0 ? Color.black : Color.white;
	}

	public void OnBtnInfo()
	{
		SoundManager.Instance.Play("button");
		if (UserData.Current.PlanetRabbit[planet.index] > 0)
			PlanetInfoPopup.Instance.Show(planet);
	}
}
