/*
 * Drives one row of the rabbit list. A rabbit not yet found is bought through repeated search
 * purchases; a found one is levelled up with coins and, at maximum level, evolved with gems. Init
 * picks the newest form of the row's rabbit, and CheckOpened then chooses between the search
 * display and the level-up display and sets the main button's price. OnBtnBuy and OnBtnEvolve
 * change UserData, update quest counters and tutorial hints, and redraw the row. Holding the main
 * button for half a second reveals the x10 and max buttons, which hide again two seconds after
 * release.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using SoldeFen;

public class RabbitCellView : EnhancedScrollerCellView
{
	public Image imgRabbit;
	public Text txtName, txtDesc;
	public Slider barTimer;
	public Text txtTimer;
	public Text txtBuy;
	public GameObject btnEvolve;
	public Text txtEvolvePrice;
	public GameObject btnMaxLevel;
	public Text[] txtPrice;
	public Button[] btnUpgrade;
	public GameObject objLock;
	/// <summary>
	/// Shared by all rows: it is set when the third rabbit is found and the first rabbit is still
	/// below maximum level, and a purchase in the first row clears it.
	/// </summary>
	static bool TutorialEvolve = false;

	public int Index
	{ get; private set; }
	RabbitData.Data data;
	double price;
	bool isDown;
	float downTime, closeTime;

	public void Init(int index)
	{
		if (TutorialPopup.Instance.QuestTutorial)
		{
			// The hint hand goes on the first row during the level-up step of the quest tutorial
			// (Quest[2] still 0, fewer than three level-ups), or on the second row while the quest
			// text is showing.
			if (index == 0
				&& UserData.Current.Quest[2] == 0
				&& UserData.Current.QuestCount[(int)Quest.eQuest.RabbitLevelUp] < 3
				|| (index == 1 && MatePanel.Instance.txtQuest.gameObject.activeInHierarchy))
			{
				RabbitListPanel.Instance.tmHand.gameObject.SetActive(true);
			}
		}

		// Index still holds the row this recycled view showed before; if that row owned the hand,
		// the hand is hidden before the view takes its new row.
		if (Index != index
			&& ((Index == 0 && !MatePanel.Instance.txtQuest.gameObject.activeInHierarchy)
			|| (Index == 1 && MatePanel.Instance.txtQuest.gameObject.activeInHierarchy)))
		{
			RabbitListPanel.Instance.tmHand.gameObject.SetActive(false);
		}

		Index = index;

		data = DataManager.Rabbit.GetData(Index);
		// Follows the evolve chain while a form's state is 2 or more, so the row shows its latest
		// form; an evolveTo of -1 ends the chain.
		while (data.evolveTo != -1
			&& UserData.Current.RabbitEvolve[data.index] >= 2)
		{
			data = DataManager.Rabbit.GetData(data.evolveTo);
		}

		imgRabbit.sprite = data.image;
		gameObject.SetActive(true);
		data.Level = UserData.Current.RabbitLevel[data.index];

		txtEvolvePrice.text = data.evolvePrice.ToMetricPrefixString();

		CheckOpened();
		btnUpgrade[1].gameObject.SetActive(false);
		btnUpgrade[2].gameObject.SetActive(false);
	}

	void CheckOpened()
	{
		// Rows past RabbitOpened are locked, while the row exactly at RabbitOpened is the next one
		// to search, so it is dark but not locked.
		objLock.SetActive(Index > UserData.Current.RabbitOpened);

		if (Index >= UserData.Current.RabbitOpened)
		{
			imgRabbit.color = Color.black;
			txtBuy.text = GoogleDocsLocalization.Instance.Get("search");
			txtName.text = GoogleDocsLocalization.Instance.Get("search_progress");
			txtDesc.text = string.Empty;

			barTimer.maxValue = 1;
			// Search progress runs from 0 to 1 and is shown as a percentage, so 0.3 shows as 30%.
			barTimer.value = UserData.Current.RabbitSearch[Index];
			txtTimer.text = UserData.Current.RabbitSearch[Index].ToString("P0");

			price = data.searchPrice;
		}
		else
		{
			imgRabbit.color = Color.white;
			txtBuy.text = GoogleDocsLocalization.Instance.Get("levelup");
			txtName.text = string.Format("{0} <color=#ff0000>Lv.{1}</color>", data.name, data.Level);
			txtDesc.text = GoogleDocsLocalization.Instance.Format("rabbit_production", data.Productivity.ToMetricPrefixString());

			barTimer.maxValue = data.cooltime;

			price = data.Price;
		}

		btnEvolve.SetActive(data.evolveTo != -1 && data.Level >= UserData.MAX_LEVEL);
		btnMaxLevel.SetActive(data.Level >= UserData.MAX_LEVEL);

		txtPrice[0].text = price.ToMetricPrefixString();
		txtPrice[1].text = data.Price10.ToMetricPrefixString();
		txtPrice[2].text = data.PriceMax.ToMetricPrefixString();
	}

	protected void Update()
	{
		if (isDown)
		{
			downTime += Time.deltaTime;

			if (downTime > .5f)
			{
				// After half a second of holding, x10 shows when its price is finite and ten more
				// levels stay below MAX_LEVEL. For example, if MAX_LEVEL were 100, level 89 shows
				// it (99 < 100) and level 90 does not.
				btnUpgrade[1].gameObject.SetActive(!double.IsPositiveInfinity(data.Price10)
					&& data.Level + 10 < UserData.MAX_LEVEL);
				btnUpgrade[2].gameObject.SetActive(!double.IsPositiveInfinity(data.PriceMax)
					&& data.Level < UserData.MAX_LEVEL);
			}
		}
		else if (closeTime > 0f)
		{
			// After release, the extra buttons stay for closeTime (two seconds) so they can still
			// be tapped.
			closeTime -= Time.deltaTime;

			if (closeTime <= 0f)
			{
				btnUpgrade[1].gameObject.SetActive(false);
				btnUpgrade[2].gameObject.SetActive(false);
			}
		}
	}

	public override void RefreshCellView ()
	{
		base.RefreshCellView ();

		if (TutorialEvolve && Index == 0)
		{
			RabbitListPanel.Instance.tmHand.SetParent(transform);
			RabbitListPanel.Instance.tmHand.gameObject.SetActive(true);
		}

		// The cooldown bar only moves for a rabbit in state 1. Found rows set maxValue to
		// cooltime, so the text shows the time left.
		if (UserData.Current.RabbitEvolve[data.index] == 1)
		{
			barTimer.value = UserData.Current.RabbitCooltime[data.index];
			txtTimer.text = TimeManager.ToString(data.cooltime - UserData.Current.RabbitCooltime[data.index], TimeManager.TimeFormat.MS);
		}
		if (RabbitListPanel.IsCheckOpened)
			CheckOpened();
	}

	public void OnBtnBuy(int type)
	{
		SoundManager.Instance.Play("button");
		double needCoin = 0;
		int count = 0;
		// Type 0 is the main button (a search step or one level), 1 buys ten levels, and 2 buys
		// every level up to MAX_LEVEL.
		switch (type)
		{
		case 0: needCoin = price; count = 1; break;
		case 1: needCoin = data.Price10; count = 10; break;
		case 2: needCoin = data.PriceMax; count = UserData.MAX_LEVEL - data.Level; break;
		}

		if (UserData.Current.Coin < needCoin)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
			return;
		}

		if (TutorialEvolve && Index == 0)
		{
			RabbitListPanel.Instance.tmHand.gameObject.SetActive(false);
			TutorialEvolve = false;
		}

		UserData.Current.Coin -= needCoin;

		// For a row not yet found, each purchase is one search step of 0.1.
		if (Index >= UserData.Current.RabbitOpened)
		{
			float search = UserData.Current.RabbitSearch[Index];
			search += .1f;
			barTimer.value = search;
			txtTimer.text = search.ToString("P0");
			UserData.Current.RabbitSearch[Index] = search;

			if (TutorialPopup.Instance.QuestTutorial)
			{
				MatePanel.Instance.txtQuest.text
					= GoogleDocsLocalization.Instance.Format("rabbit_search_quest", search * 100f);
			}

			// Only a value above 1 opens the rabbit: 0.95 plus 0.1 gives 1.05. The rabbit then
			// becomes state 1 with a zero cooldown, and OpenMate receives RabbitOpened before it
			// rises by one.
			if (search > 1)
			{
				UserData.Current.RabbitCooltime[Index] = 0;
				UserData.Current.RabbitEvolve[Index] = 1;
				MatePanel.Instance.OpenMate(UserData.Current.RabbitOpened++);
				UserData.Current.QuestCount[(int)Quest.eQuest.RabbitOpened] = UserData.Current.RabbitOpened;
				RabbitListPanel.Instance.CheckOpened();
				CheckOpened();

				// Finding a rabbit ends the quest tutorial: the quest text hides, 5000 coins are
				// granted with a reward popup, and the attendance popup follows.
				if (TutorialPopup.Instance.QuestTutorial)
				{
					MatePanel.Instance.txtQuest.gameObject.SetActive(false);
					TutorialPopup.Instance.QuestTutorial = false;
					RewardPopup.Instance.Show(StorePopup.Instance.texCoins[5],
					                          GoogleDocsLocalization.Instance.Format("tutorial_reward", 5000), true);
					UserData.Current.Coin += 5000;

					AttendancePopup.Instance.Show(true);

					RabbitListPanel.Instance.tmHand.gameObject.SetActive(false);
				}

				// Finding the third rabbit starts the evolve tutorial once, and only if rabbit 0
				// can still level up; otherwise the plain new-rabbit message shows.
				if (Index == 2 && !UserData.Current.Tutorials[UserData.TUTORIAL_RABBIT_EVOLVE])
				{
					UserData.Current.Tutorials[UserData.TUTORIAL_RABBIT_EVOLVE] = true;
					if (UserData.Current.RabbitLevel[0] < UserData.MAX_LEVEL)
					{
						TutorialEvolve = true;
						UIMessage.Instance.ShowLocalized("tutorial_rabbit_evolve");
						// Refreshing the visible rows lets the first row pick up the hint hand in
						// RefreshCellView.
						RabbitListPanel.Instance.scroller.RefreshActiveCellViews();
					}
					else
						UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("message_rabbit_new"));
				}
				else
					UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("message_rabbit_new"));
			}
			else
			{
				price = data.searchPrice;
				txtPrice[0].text = price.ToMetricPrefixString();
			}
		}
		else
		{
			// The level is written to UserData and then copied into data, so the text below uses
			// the new level.
			UserData.Current.RabbitLevel[data.index] += count;
			data.Level = UserData.Current.RabbitLevel[data.index];

			txtName.text = string.Format("{0} <color=#ff0000>Lv.{1}</color>", data.name, data.Level);
			txtDesc.text = GoogleDocsLocalization.Instance.Format("rabbit_production", data.Productivity.ToMetricPrefixString());

			price = data.Price;
			txtPrice[0].text = price.ToMetricPrefixString();
			txtPrice[1].text = data.Price10.ToMetricPrefixString();
			txtPrice[2].text = data.PriceMax.ToMetricPrefixString();

			// The bulk buttons stay enabled only while coins still cover them after this purchase.
			btnUpgrade[1].interactable = !double.IsPositiveInfinity(data.Price10)
				&& data.Price10 <= UserData.Current.Coin;
			btnUpgrade[2].interactable = !double.IsPositiveInfinity(data.PriceMax)
				&& data.PriceMax <= UserData.Current.Coin;
			btnUpgrade[1].gameObject.SetActive(!double.IsPositiveInfinity(data.Price10)
				&& data.Level + 10 < UserData.MAX_LEVEL);
			btnUpgrade[2].gameObject.SetActive(!double.IsPositiveInfinity(data.PriceMax)
				&& data.Level < UserData.MAX_LEVEL);

			btnEvolve.SetActive(data.evolveTo != -1 && data.Level >= UserData.MAX_LEVEL);
			btnMaxLevel.SetActive(data.Level >= UserData.MAX_LEVEL);

			// The RabbitLevelUp quest counts levels bought, so an x10 purchase counts as 10.
			UserData.Current.QuestCount[(int)Quest.eQuest.RabbitLevelUp] += count;

			// Reaching three level-ups during the quest tutorial moves the hint from the rabbit
			// list to the mission button.
			if (TutorialPopup.Instance.QuestTutorial
				&& UserData.Current.Quest[2] == 0
				&& UserData.Current.QuestCount[(int)Quest.eQuest.RabbitLevelUp] >= 3)
			{
				RabbitListPanel.Instance.tmHand.gameObject.SetActive(false);
				MenuPanel.Instance.imgHandMission.SetActive(true);
			}
			CheckOpened();
		}
	}

	public void OnBtnProfile()
	{
		SoundManager.Instance.Play("button");
		MateInfoPopup.Instance.Show(data);
	}

	public void OnBtnEvolve()
	{
		SoundManager.Instance.Play("button");

		if (UserData.Current.Gem < data.evolvePrice)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_gem"));
			return;
		}

		UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("message_rabbit_evolved"));

		UserData.Current.Gem -= data.evolvePrice;
		// The current form's state and the next form's state each rise by one; once the current
		// form is at 2, Init skips past it to the next form.
		UserData.Current.RabbitEvolve[data.index]++;
		UserData.Current.RabbitEvolve[data.evolveTo]++;

		MatePanel.Instance.CloseMate(data.index);
		MatePanel.Instance.OpenMate(data.evolveTo);

		data = DataManager.Rabbit.GetData(data.evolveTo);
		data.Level = UserData.Current.RabbitLevel[data.index];
		imgRabbit.sprite = data.image;
		CheckOpened();
		btnEvolve.SetActive(false);

		var evolveCount = 0;
		var seriesCount = 0;
		// Both quest counters are recounted from scratch. evolveCount counts each rabbit above
		// state 1, and seriesCount counts those at exactly 2 whose next form is also at 2, so a
		// chain evolved twice counts its first form.
		for (int i = 0; i < UserData.RABBIT_COUNT; i++)
		{
			if (UserData.Current.RabbitEvolve[i] > 1)
			{
				++evolveCount;
				if (UserData.Current.RabbitEvolve[i] == 2
					&& UserData.Current.RabbitEvolve[DataManager.Rabbit.GetData(i).evolveTo] == 2)
				{
					++seriesCount;
				}
			}
		}

		UserData.Current.QuestCount[(int)Quest.eQuest.RabbitEvolve] = evolveCount;
		UserData.Current.QuestCount[(int)Quest.eQuest.RabbitSeries] = seriesCount;
	}

	public void OnPointDown()
	{
		// Rows still being searched have no bulk purchases, so a press there starts no hold.
		if (Index >= UserData.Current.RabbitOpened) return;

		isDown = true;
		downTime = 0f;

		btnUpgrade[1].interactable = !double.IsPositiveInfinity(data.Price10)
			&& data.Price10 <= UserData.Current.Coin;
		btnUpgrade[2].interactable = !double.IsPositiveInfinity(data.PriceMax)
			&& data.PriceMax <= UserData.Current.Coin;
	}

	public void OnPointUp()
	{
		isDown = false;
		closeTime = 2f;
	}
}
