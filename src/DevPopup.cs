/*
 * Debug menu that lists the ITEMS labels as pooled buttons and runs the matching cheat when one is
 * pressed. RefreshItems gives each button its array index, and OnBtnItem switches on that index,
 * so the order of ITEMS must match the case numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class DevPopup : BasePopup
{
	public GameObject prefab;
	public Transform tmGrid;
	private FastPool pool;

	private static string[] ITEMS = new string[] { "Level Up", "Gem +1000", "Coin +100000", 
		"Dirty +10%", "Dirty -10%", "Level Down", "Clear data", "Load Master Data", 
		"Reload Data & Main Scene", "Loading Scene", "Coin x2", "Coin 0", "Stamina Empty", "Stamina Full",
		"Juice C +1", "Juice B +1", "Juice A +1", "Juice S +1", "Juice SS +1",
		"Knife Lv -1", "Knife Lv +1", "IAP TEST", "Attendance", "Init AdMob Banner", "Show AdMob Banner", 
		"Hide AdMob Banner", "Star +100", "Show Video Ads", "Find New Rabbit", "Level Up 10", 
		"Level Up 50"};

	public static DevPopup Instance
	{
		get;
		private set;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		pool = FastPoolManager.GetPool(prefab, true);
		RefreshItems();
	}

	private void RefreshItems()
	{
		// Returns existing grid children to the pool before rebuilding, so a second call does not
		// duplicate the buttons.
		int count = tmGrid.childCount;
		for (int i = 0; i < count; i++)
			pool.FastDestroy(tmGrid.GetChild(i));

		count = ITEMS.Length;
		for (int i = 0; i < count; i++)
		{
			GameObject obj = pool.FastInstantiate(tmGrid);
			UIDevItem item = obj.GetComponent<UIDevItem>();
			item.Init(ITEMS[i], i, UIDevItem.eType.Dev);
		}
	}

	public void OnBtnItem(int index)
	{
		switch (index)
		{
			case 0:
				// Exp is set to a level entry's cumulative total. Entries are index Level here,
				// Level + 9 and Level + 49 for the larger jumps, and Level - 2 for going down, so
				// at level 5 they read entries 5, 14, 54 and 3.
				UserData.Current.Exp = DataManager.Level.GetLevelData(UserData.Current.Level).totalExp;
				OnBtnCancel();
				break;
			case 1:
				UserData.Current.Gem += 1000;
				break;
			case 2:
				UserData.Current.Coin += 100000;
				break;
			case 3:
				UserData.Current.Dirty += 0.1f;
				break;
			case 4:
				UserData.Current.Dirty -= 0.1f;
				break;
			case 5:
				// Requiring a level above 1 keeps the Level - 2 index from going negative.
				if (UserData.Current.Level > 1)
					UserData.Current.Exp = DataManager.Level.GetLevelData(UserData.Current.Level - 2).totalExp;
				break;
			case 6:
				// Wipes saved progress and clears the in-memory data, then reloads Main.
				UserDataManager.Reset();

				SecurityPlayerPrefs.Save();
				UserData.Clear();
				SceneManager.LoadScene("Main");
				break;
			case 7:
				LoadDocsPopup.Instance.Show();
				OnBtnClose();
				break;
			case 8:
				// Keeps saved data but drops caches and callbacks, reloads master data and the
				// time state, then reloads Main.
				UserData.Clear();
				UserDataManager.ClearCache();
				UserDataManager.ClearCallback();

				DataManager.Instance.Reload();
				TimeManager.Clear();
				SceneManager.LoadScene("Main");
				break;
			case 9:
				SceneManager.LoadScene("Loading");
				break;
			case 10:
				UserData.Current.Coin *= 2;
				break;
			case 11:
				UserData.Current.Coin = 0;
				break;
			case 12:
				UserData.Current.Energy = 0;
				break;
			case 13:
				UserData.Current.Energy = UserData.Current.EnergyMax;
				break;
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
				// Cases 14 to 18 add one juice of types 0 to 4.
				UserData.Current.Juice[index - 14]++;
				break;
			case 19:
				UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer]--;
				break;
			case 20:
				UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer]++;
				break;
			case 21:
				BillingManager.Instance.Purchase("rabbit_planet_test_00");
				break;
			case 22:
				AttendancePopup.Instance.Show(false);
				break;
			case 23:
				SSingleton<SoldeFen.AdMob>.Instance.InitBanner();
				break;
			case 24:
				SSingleton<SoldeFen.AdMob>.Instance.ShowBanner();
				break;
			case 25:
				SSingleton<SoldeFen.AdMob>.Instance.HideBanner();
				break;
			case 26:
				UserData.Current.Star += 100;
				break;
			case 27:
				AdsManager.Instance.Show(delegate
				{
				});
				break;
			case 28:
				// Opens the next rabbit: its cooldown and evolve entries reset at index
				// RabbitOpened, which is then passed to OpenMate and incremented.
				UserData.Current.RabbitCooltime[UserData.Current.RabbitOpened] = 0.0f;
				UserData.Current.RabbitEvolve[UserData.Current.RabbitOpened] = 1;
				MatePanel.Instance.OpenMate(UserData.Current.RabbitOpened++);
				RabbitListPanel.Instance.CheckOpened();
				UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("message_rabbit_new"));
				break;
			case 29:
				UserData.Current.Exp = DataManager.Level.GetLevelData(UserData.Current.Level + 9).totalExp;
				OnBtnCancel();
				break;
			case 30:
				UserData.Current.Exp = DataManager.Level.GetLevelData(UserData.Current.Level + 49).totalExp;
				OnBtnCancel();
				break;
		}
	}
}
