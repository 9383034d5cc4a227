/*
 * Drives one rocket slot: it shows the rocket's level, capacity and travel time, upgrades it with
 * coins, and spends stars either to develop the slot's rocket on its turn or to evolve it at
 * maximum level. Init loads the planet assigned in RocketSlot, CheckOpened draws the slot as
 * locked or active, and Update calls RefreshCellView every frame so the flight bar keeps moving. A
 * negative RocketRabbitCount marks a rocket in flight, and zero or more is its current load.
 * Holding the upgrade button reveals the bulk upgrades, as in the rabbit rows.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class RocketCellView : MonoBehaviour
{
	public Image imgRabbit;
	public Text txtName, txtDesc;
	public Slider barTimer;
	public Text txtTimer;
	public Text txtPlanet;
	public Text txtIncome;
	public GameObject objLock;
	public Text txtCapacity;
	public Text txtTime;
	public Text[] txtPrice;
	public Button[] btnUpgrade;
	public Text txtStar;
	public Button btnStart;
	/// <summary>
	/// Shared by all slots: it is set when the rocket at planet index 3 is developed for the first
	/// time, and the next upgrade bought in the first slot clears it.
	/// </summary>
	static bool TutorialEvolve = false;

	public int Index
	{ get; private set; }
	bool isDown;
	float downTime, closeTime;
	PlanetData.Data planet;

	public void Init(int index)
	{
		Index = index;

		planet = DataManager.Planet.GetData(UserData.Current.RocketSlot[index]);
		imgRabbit.sprite = planet.rocket;
		gameObject.SetActive(true);

		CheckOpened();

		RefreshCellView();

		txtStar.text = planet.Star.ToString();
	}

	void CheckOpened()
	{
		// The lock shows unless this planet's rocket is in state 1; any other state locks it.
		objLock.SetActive(UserData.Current.RocketEvolve[planet.index] != 1);

		// Start appears on the next slot to develop, and on any slot whose rocket has reached
		// maximum level, where it evolves the rocket.
		btnStart.gameObject.SetActive(Index == UserData.Current.RocketOpened || planet.Level >= UserData.MAX_LEVEL);

		if (Index >= UserData.Current.RocketOpened)
		{
			imgRabbit.color = Color.black;

			txtName.text = "-";
			txtPlanet.text = "-";
			txtIncome.text = "-";
			txtPrice[0].text = "-";
			txtCapacity.text = "-";
			txtTime.text = "-";
			barTimer.value = 0;
			txtTimer.text = "-";
		}
		else
		{
			imgRabbit.color = Color.white;
			txtName.text = string.Format("{0} <color=#ff0000>Lv.{1}</color>", planet.name, planet.Level);
			txtPlanet.text = planet.name;
			txtIncome.text = planet.reward.ToString();
			txtPrice[0].text = planet.UpgradePrice.ToMetricPrefixString();
			// At maximum level only the current capacity and time are shown; below it, the current
			// and next level are shown side by side.
			if (planet.Level >= UserData.MAX_LEVEL)
			{
				txtCapacity.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_capacity_max",
				                                            planet.Capacity.ToMetricPrefixString());
				txtTime.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_time_max",
				                                        planet.Time(planet.Level));
			}
			else
			{
				txtCapacity.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_capacity",
				                                            planet.Capacity.ToMetricPrefixString(),
				                                            planet.NextCapacity.ToMetricPrefixString());
				txtTime.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_time",
				                                        planet.Time(planet.Level),
				                                        planet.Time(planet.Level + 1));
			}
			txtPrice[0].text = planet.UpgradePrice.ToMetricPrefixString();
			txtPrice[1].text = planet.UpgradePrice10.ToMetricPrefixString();
			txtPrice[2].text = planet.UpgradePriceMax.ToMetricPrefixString();
		}
	}

	protected void Update()
	{
		if (isDown)
		{
			downTime += Time.deltaTime;

			if (downTime > .5f)
			{
				btnUpgrade[1].gameObject.SetActive(!double.IsPositiveInfinity(planet.UpgradePrice10)
					&& planet.Level + 10 < UserData.MAX_LEVEL);
				btnUpgrade[2].gameObject.SetActive(!double.IsPositiveInfinity(planet.UpgradePriceMax)
					&& planet.Level < UserData.MAX_LEVEL);
			}
		}
		else if (closeTime > 0f)
		{
			closeTime -= Time.deltaTime;

			if (closeTime <= 0f)
			{
				btnUpgrade[1].gameObject.SetActive(false);
				btnUpgrade[2].gameObject.SetActive(false);
			}
		}

		// Runs every frame so the flight progress and countdown stay current.
		RefreshCellView();
	}

	public void RefreshCellView()
	{
		if (TutorialEvolve && Index == 0)
		{
			RocketListPanel.Instance.imgHandUpgrade.SetActive(true);
		}

		// Unopened slots keep the dashes set by CheckOpened.
		if (Index >= UserData.Current.RocketOpened) return;

		double count = UserData.Current.RocketRabbitCount[Index];
		// A negative count means the rocket is flying, and the bar is elapsed time over trip time
		// plus UnderSecond. For example, a rocket launched at 100 and arriving at 160, checked at
		// 130, gives 0.5 with 30 seconds left.
		if (count < 0)
		{
			float curTime = TimeManager.CurrentTime - UserData.Current.RocketLaunchedTime[Index];
			float arriveTime = UserData.Current.RocketArriveTime[Index] - UserData.Current.RocketLaunchedTime[Index];
			barTimer.value = (curTime + SSingleton<TimeManager>.Instance.UnderSecond) / arriveTime;
			txtTimer.text = TimeManager.ToString(arriveTime - curTime, TimeManager.TimeFormat.MS);
		}
		else
		{
			txtTimer.text = string.Format("{0}/{1}",
			                              count.ToMetricPrefixString(),
			                              planet.Capacity.ToMetricPrefixString());
			// Otherwise the bar is load against capacity, so 250 of 1000 gives 0.25.
			barTimer.value = (float)(count / planet.Capacity);
		}
	}

	public void OnBtnUpgrade(int type)
	{
		SoundManager.Instance.Play("button");
		double needCoin = 0;
		int count = 0;
		switch (type)
		{
		case 0: needCoin = planet.UpgradePrice; count = 1; break;
		case 1: needCoin = planet.UpgradePrice10; count = 10; break;
		// Type 2 buys every remaining level up to MAX_LEVEL.
		case 2: needCoin = planet.UpgradePriceMax; count = UserData.MAX_LEVEL - planet.Level; break;
		}

		// With too few coins, a message shows and nothing changes.
		if (needCoin > UserData.Current.Coin)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
		}
		else
		{
			if (TutorialEvolve && Index == 0)
			{
				TutorialEvolve = false;
				RocketListPanel.Instance.imgHandUpgrade.SetActive(false);
			}

			UserData.Current.Coin -= needCoin;
			// The level is written to UserData and then copied into planet, so the texts below use
			// the new level.
			UserData.Current.RocketLevel[planet.index] += count;
			planet.Level = UserData.Current.RocketLevel[planet.index];
			txtName.text = string.Format("{0} <color=#ff0000>Lv.{1}</color>",
			                             planet.name,
			                             UserData.Current.RocketLevel[planet.index]);
			txtPlanet.text = planet.name;
			if (planet.Level >= UserData.MAX_LEVEL)
			{
				txtCapacity.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_capacity_max",
				                                            planet.Capacity.ToMetricPrefixString());
				txtTime.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_time_max",
				                                        planet.Time(planet.Level));
			}
			else
			{
				txtCapacity.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_capacity",
				                                            planet.Capacity.ToMetricPrefixString(),
				                                            planet.NextCapacity.ToMetricPrefixString());
				txtTime.text = GoogleDocsLocalization.Instance.Format("rocket_upgrade_time",
				                                        planet.Time(planet.Level),
				                                        planet.Time(planet.Level + 1));
			}
			txtPrice[0].text = planet.UpgradePrice.ToMetricPrefixString();
			txtPrice[1].text = planet.UpgradePrice10.ToMetricPrefixString();
			txtPrice[2].text = planet.UpgradePriceMax.ToMetricPrefixString();

			// The bulk buttons stay enabled only while coins still cover them after this purchase.
			btnUpgrade[1].interactable = !double.IsPositiveInfinity(planet.UpgradePrice10)
				&& planet.UpgradePrice10 <= UserData.Current.Coin;
			btnUpgrade[2].interactable = !double.IsPositiveInfinity(planet.UpgradePriceMax)
				&& planet.UpgradePriceMax <= UserData.Current.Coin;
			btnUpgrade[1].gameObject.SetActive(!double.IsPositiveInfinity(planet.UpgradePrice10)
				&& planet.Level + 10 < UserData.MAX_LEVEL);
			btnUpgrade[2].gameObject.SetActive(!double.IsPositiveInfinity(planet.UpgradePriceMax)
				&& planet.Level < UserData.MAX_LEVEL);

			// Reaching maximum level offers evolution through the start button.
			if (planet.Level >= UserData.MAX_LEVEL)
			{
				btnStart.gameObject.SetActive(true);
				txtStar.text = planet.Star.ToString();
			}

			// The RocketLevelUp quest counts rocket levels bought, so bulk purchases add more than one.
			UserData.Current.QuestCount[(int)Quest.eQuest.RocketLevelUp] += count;

			// Reaching three rocket upgrades during the quest tutorial moves the hint from the
			// rocket list to the rabbit list and the mission button.
			if (TutorialPopup.Instance.QuestTutorial
				&& UserData.Current.Quest[1] == 0
				&& UserData.Current.QuestCount[(int)Quest.eQuest.RocketLevelUp] >= 3)
			{
				RabbitListPanel.Instance.tmHand.gameObject.SetActive(true);
				RocketListPanel.Instance.imgHandUpgrade.gameObject.SetActive(false);
				MenuPanel.Instance.imgHandMission.SetActive(true);
			}
		}
	}

	public void OnBtnDevelopStart()
	{
		SoundManager.Instance.Play("button");
		if (planet.Star > UserData.Current.Star)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_star"));
			return;
		}

		// An evolving rocket must have landed first, because its load is handed over.
		if (UserData.Current.RocketLevel[planet.index] >= UserData.MAX_LEVEL && UserData.Current.RocketRabbitCount[Index] < 0)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("rocket_upgrade_not_arrived"));
			return;
		}

		UserData.Current.Star -= planet.Star;

		// Evolving moves the load into UserData.Rabbit and marks the old rocket 2. The rocket at
		// planet index plus 7 becomes active and takes this slot, and both lists are refreshed.
		if (UserData.Current.RocketLevel[planet.index] >= UserData.MAX_LEVEL)
		{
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
			// Developing opens the next slot and marks this rocket active.
			UserData.Current.RocketOpened++;
			UserData.Current.RocketEvolve[planet.index] = 1;
		}

		// PlanetCount only grows, to cover the planet now in this slot; planet index 4 makes it at
		// least 5.
		if (UserData.Current.PlanetCount < planet.index + 1)
		{
			UserData.Current.PlanetCount = planet.index + 1;
		}

		btnStart.gameObject.SetActive(false);

		// Planet index 2 ends the new-rocket hint and shows the wolf, and index 3 starts the
		// evolve tutorial once.
		if (planet.index == 2)
		{
			RocketListPanel.Instance.imgHandNewRocket.SetActive(false);
			UIWolf.Instance.Show();
		}
		if (planet.index == 3 && !UserData.Current.Tutorials[UserData.TUTORIAL_ROCKET_EVOLVE])
		{
			UserData.Current.Tutorials[UserData.TUTORIAL_ROCKET_EVOLVE] = true;
			TutorialEvolve = true;
			UIMessage.Instance.ShowLocalized("tutorial_rocket_evolve");
		}
		else
			UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("message_rocket_new"));

		CheckOpened();

		RocketListPanel.Instance.RocketListReload();
	}

	public void OnBtnUp()
	{
		// Reordering is left to the panel, which receives this slot's planet.
		RocketListPanel.Instance.RocketUp(planet);
	}

	public void OnBtnDown()
	{
		RocketListPanel.Instance.RocketDown(planet);
	}

	public void OnPointDown()
	{
		// Unopened slots ignore presses, so no bulk buttons appear there.
		if (Index >= UserData.Current.RocketOpened) return;

		isDown = true;
		downTime = 0f;

		btnUpgrade[1].interactable = !double.IsPositiveInfinity(planet.UpgradePrice10)
			&& planet.UpgradePrice10 <= UserData.Current.Coin;
		btnUpgrade[2].interactable = !double.IsPositiveInfinity(planet.UpgradePriceMax)
			&& planet.UpgradePriceMax <= UserData.Current.Coin;
	}

	public void OnPointUp()
	{
		isDown = false;
		closeTime = 2f;
	}
}
