/*
 * A scroller-row form of a rocket slot, with single-level coin upgrades and a start button that
 * either develops the slot's rocket or evolves it at maximum level. Init loads the planet named by
 * RocketSlot for the row and fills its texts. CheckOpened sets the lock, the tint and the price
 * from RocketOpened, and both handlers write UserData and then redraw the row.
 */
using System;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using SoldeFen;

public class RocketUpgradeCellView : EnhancedScrollerCellView
{
	public Image imgRabbit;
	public Text txtName;
	public Text txtPlanet;
	public Text txtCapacity;
	public Text txtTime;
	public Text txtUpgradePrice;
	public Text txtStar;
	public GameObject objLock;
	public Button btnStart;

	public int Index
	{ get; private set; }
	PlanetData.Data planet;

	public override void Init(int index)
	{
		Index = index;
		planet = DataManager.Planet.GetData(UserData.Current.RocketSlot[index]);
		imgRabbit.sprite = planet.rocket;
		gameObject.SetActive(true);

		txtName.text = string.Format("{0} <color=#ff0000>Lv.{1}</color>", planet.name, UserData.Current.RocketLevel[planet.index]);
		txtPlanet.text = planet.name;

		txtCapacity.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_capacity", 
		                                            planet.Capacity.ToMetricPrefixString(),
		                                            planet.NextCapacity.ToMetricPrefixString());
		txtTime.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_time",
		                                        planet.Time(planet.Level),
		                                        planet.Time(planet.Level + 1));
		txtStar.text = planet.Star.ToString();

		CheckOpened();
	}

	void CheckOpened()
	{
		// The lock covers rows past RocketOpened; the row at RocketOpened stays dark but offers
		// start.
		objLock.SetActive(Index > UserData.Current.RocketOpened);
		btnStart.gameObject.SetActive(Index == UserData.Current.RocketOpened || planet.Level >= UserData.MAX_LEVEL);

		if (Index >= UserData.Current.RocketOpened)
		{
			imgRabbit.color = Color.black;
		}
		else
		{
			imgRabbit.color = Color.white;
			// The upgrade price is only written for opened rows.
			txtUpgradePrice.text = planet.UpgradePrice.ToMetricPrefixString();
		}
	}

	public void OnBtnUpgrade()
	{
		// Each upgrade buys exactly one level and adds one to the RocketLevelUp quest count.
		if (planet.UpgradePrice > UserData.Current.Coin)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
		}
		else
		{
			UserData.Current.Coin -= planet.UpgradePrice;
			UserData.Current.RocketLevel[planet.index]++;
			// planet.Level is copied from UserData so the capacity and time below describe the new
			// level and the one after it.
			planet.Level = UserData.Current.RocketLevel[planet.index];
			txtName.text = string.Format("{0} <color=#ff0000>Lv.{1}</color>",
			                             planet.name,
			                             UserData.Current.RocketLevel[planet.index]);
			txtPlanet.text = planet.name;
			txtCapacity.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_capacity",
			                                            planet.Capacity.ToMetricPrefixString(),
			                                            planet.NextCapacity.ToMetricPrefixString());
			txtTime.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_time",
			                                        planet.Time(planet.Level),
			                                        planet.Time(planet.Level + 1));
			txtUpgradePrice.text = planet.UpgradePrice.ToMetricPrefixString();

			// Reaching maximum level shows start, which then evolves the rocket.
			if (planet.Level >= UserData.MAX_LEVEL)
			{
				btnStart.gameObject.SetActive(true);
			}

			UserData.Current.QuestCount[(int)Quest.eQuest.RocketLevelUp]++;
		}
	}

	public void OnBtnDevelopStart()
	{
		if (planet.Star > UserData.Current.Star)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_star"));
			return;
		}
		int star = planet.Star;

		// At maximum level, start evolves the rocket. A rocket still flying (negative count) is
		// refused; otherwise its load goes to UserData.Rabbit, the old rocket is marked 2, and the
		// rocket at planet index plus 7 becomes active and takes this row's slot.
		if (UserData.Current.RocketLevel[planet.index] >= UserData.MAX_LEVEL)
		{
			if (UserData.Current.RocketRabbitCount[Index] < 0)
			{
				MessagePopup.Show(GoogleDocsLocalization.Instance.Get("rocket_upgrade_not_arrived"));
				return;
			}

			UserData.Current.Rabbit += UserData.Current.RocketRabbitCount[Index];
			UserData.Current.RocketRabbitCount[Index] = 0;
			UserData.Current.RocketEvolve[planet.index] = 2;
			UserData.Current.RocketEvolve[planet.index + 7] = 1;
			UserData.Current.RocketSlot[Index] = planet.index + 7;
			planet = DataManager.Planet.GetData(planet.index + 7);
			RocketListPanel.Instance.RefreshRocketList();
			PlanetListPanel.Instance.RefreshCellViews();
		}
		else
		{
			// Below maximum level, start develops this rocket and opens the next slot.
			UserData.Current.RocketOpened++;
			UserData.Current.RocketEvolve[planet.index] = 1;
		}
		btnStart.gameObject.SetActive(false);

		// The Star value checked above is charged, also when planet now holds the evolved form.
		UserData.Current.Star -= star;

		CheckOpened();

		RocketListPanel.Instance.RocketListReload();
	}
}
