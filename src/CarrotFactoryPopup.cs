/*
 * Turns the player's carrots into juice, either all at once through OnBtnMake or one recipe at a
 * time through CheckRecipe and MakeJuice, and then plays the result. Both paths deduct coins and
 * carrots, credit UserData.Current.Juice, fill the shared carrots buffer with how many of each
 * kind were used, and start AnimMake. AnimMake flips the body card, drops one pooled carrot per
 * carrot used, then runs AnimLight and AnimShake side by side. The callback of AnimLight's fade
 * spawns the juice icons, records them in objJuice and clears isMake. Show must run before
 * OnBtnMake, because it computes the result and price that the make-all path spends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class CarrotFactoryPopup : BasePopup
{
	// 화면에 보이는 주스의 제한 개수
	private const int SHOW_RESULT_JUICE_MAX = 10;

	private static CarrotFactoryPopup instance = null;

	/// <summary>
	/// Bounds of carrot kinds per juice grade: juice i uses kinds from CARROT_GRADE[i] up to but
	/// not including CARROT_GRADE[i + 1], so juice 1 takes kinds 1 to 3 and juice 4 takes kinds 10
	/// and 11. Juice 0's range is empty, and it uses only kind 0.
	/// </summary>
	private static int[] CARROT_GRADE = new int[] { 1, 1, 4, 7, 10, 12 };

	public FastPool poolCarrots;
	public Transform tmCarrots;
	public CanvasGroup groupLight;

	public Image[] imgKnife;
	public Text txtKnifePrice;
	public GameObject btnKnife;

	public Sprite[] texJuicer;
	public Image imgJuicer;
	public Transform tmJuicer;
	public RectTransform rtmJuicer;



	public FastPool poolJuice;

	public RectTransform[] rtmBody;

	public GameObject btnMake;
	public Text txtPrice;
	private int price;

	public Sprite[] texJuice;
	public Transform tmRecipe;
	private UIJuicerRecipeItem[] recipes;

	public TweenScale scaleOnePlusOne;
	private RectTransform rtmOnePlusOne;
	private bool isOnePlusOne;

	/// <summary>
	/// Holds the pooled juice objects by slot, SHOW_RESULT_JUICE_MAX slots per juice type, so Close
	/// and MakeJuice can return them to the pool.
	/// </summary>
	private GameObject[] objJuice;
	/// <summary>
	/// Counts per carrot kind used by the current make, which AnimMake reads to spawn falling
	/// carrots. It is sized for twelve kinds, so DataManager.Carrot.Count must not exceed 12.
	/// </summary>
	private int[] carrots = new int[12];
	/// <summary>
	/// Juices produced per type by the current make; it also sets how many juice icons appear.
	/// </summary>
	private int[] result;

	/// <summary>
	/// isTurn holds while AnimTurn runs, and isMake holds from AnimMake's start until the fade
	/// callback; OnBtnTurn refuses to flip while either is set.
	/// </summary>
	private bool isTurn;
	private bool isMake;

	private UpgradeData.Data juicerData;
	private UpgradeData.Data juicerDataNext;

	public static CarrotFactoryPopup Instance
	{
		get
		{
			// Falls back to a scene search when read before Awake has set the field.
			if (instance == null)
				instance = FindObjectOfType<CarrotFactoryPopup>();

			return instance;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		instance = this;
		poolCarrots.Init(tmCarrots);
		poolJuice.Init(tmJuicer);

		result = new int[DataManager.Grocery.Count(GroceryData.eType.Juice)];
		// One result slot per juice type, and SHOW_RESULT_JUICE_MAX icon slots per type, so icon j
		// of juice i lives at i * 10 + j.
		objJuice = new GameObject[SHOW_RESULT_JUICE_MAX * result.Length];
		recipes = tmRecipe.GetComponentsInChildren<UIJuicerRecipeItem>();

		rtmOnePlusOne = scaleOnePlusOne.transform as RectTransform;
	}

	public override void Show()
	{
		base.Show();
		imgJuicer.sprite = texJuicer[0];
		groupLight.alpha = 0.0f;
		// Resets the card so rtmBody[1] faces front and rtmBody[0] waits edge-on at 90 degrees.
		rtmBody[1].gameObject.SetActive(true);
		rtmBody[0].gameObject.SetActive(false);
		rtmBody[1].localEulerAngles = new Vector3(0,0,0);
		rtmBody[0].localEulerAngles = new Vector3(0,90,0);

		// Make-all yield: one basic juice per ten kind-0 carrots, and one higher juice per carrot
		// in its grade range. With 25 kind-0 carrots and 3 of kind 2, result[0] is 2 and result[1]
		// is 3, and the one-coin-per-juice price below is 5.
		result[0] = UserData.Current.Carrots[0] / SHOW_RESULT_JUICE_MAX;
		for (int i = 1; i < DataManager.Grocery.Count(GroceryData.eType.Juice); i++)
		{
			result[i] = 0;
			for (int j = CARROT_GRADE[i]; j < CARROT_GRADE[i + 1]; j++)
				result[i] += UserData.Current.Carrots[j];
		}

		price = 0;
		for (int i = 0; i < result.Length; i++)
			price += result[i];
		txtPrice.text = price.ToString();

		for (int i = 0; i < recipes.Length; i++)
			recipes[i].Init(i);

		var level = UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer];
		
		juicerData = DataManager.Upgrade.GetData(UpgradeData.eType.Juicer, level);
		imgKnife[0].sprite = imgKnife[1].sprite = juicerData.image;
		
		// Only a level below the last has a next entry to price; at the top level the upgrade
		// button is hidden.
		if (level < DataManager.Upgrade.Count(UpgradeData.eType.Juicer) - 1)
		{
			juicerDataNext = DataManager.Upgrade.GetData(UpgradeData.eType.Juicer, level + 1);
			txtKnifePrice.text = juicerDataNext.price.ToString();
		}
		else
		{
			btnKnife.SetActive(false);
		}

		isOnePlusOne = false;
		scaleOnePlusOne.gameObject.SetActive(false);
		btnMake.SetActive(true);
	}

	public void OnBtnMake()
	{
		// price holds whatever Show or the last CheckRecipe call stored, so zero means there is
		// nothing to make.
		if (price == 0)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_carrot"));
			return;
		}

		if (UserData.Current.Coin < price)
		{
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
			return;
		}

		UserData.Current.Coin -= price;

		// Moves every carrot into the buffer for the animation and zeroes the player's stock,
		// including kind-0 carrots beyond a multiple of ten (25 are all cleared for 2 juices).
		for (int i = 0; i < DataManager.Carrot.Count; i++)
		{
			carrots[i] = UserData.Current.Carrots[i];
			UserData.Current.Carrots[i] = 0;
		}

		for (int i = 0; i < DataManager.Grocery.Count(GroceryData.eType.Juice); i++)
		{
			UserData.Current.Juice[i] += result[i];
			// Quest counters take the total juice count and a per-type count at 200 + type.
			UserData.Current.QuestCount[2] += result[i];
			UserData.Current.QuestCount[200 + i] += result[i];
		}

		btnMake.SetActive(false);
		StartCoroutine(AnimMake());
	}

	protected override void Close()
	{
		// Returns every recorded juice icon to the pool and clears its slot, so the next make
		// starts empty.
		for (int i = 0; i < objJuice.Length; i++)
		{
			if (objJuice[i] != null)
			{
				poolJuice.FastDestroy(objJuice[i]);
				objJuice[i] = null;
			}
		}

		base.Close();
	}

	private IEnumerator AnimMake()
	{
		imgJuicer.sprite = texJuicer[0];
		groupLight.alpha = 0.0f;
		isMake = true;

		// Flips the card to whichever face is hidden before the carrots drop.
		yield return StartCoroutine(AnimTurn(rtmBody[0].gameObject.activeInHierarchy));

		SoundManager.Instance.Play("fruits_down");

		// Each carrot kind is spread over its own window: one second for kind 0 and a tenth of a
		// second for the others. Kinds with no carrots add no wait.
		for (int i = 0; i < carrots.Length; i++)
		{
			int remaining = carrots[i];
			float total = remaining;

			float time = 0;
			float duration = (i == 0) ? 1.0f : 0.1f; // 입력한 시간
			while (remaining > 0 && time < duration)
			{
				yield return new WaitForEndOfFrame();
				// Spawns the gap between the rounded running totals before and after this frame's
				// time step. With 30 carrots over 1 s, stepping from 0.5 s to 0.6 s spawns 18 - 15
				// = 3.
				int count = Mathf.RoundToInt(time / duration * total);
				time += Time.deltaTime;
				// Clamping at 1 lets the last frame reach exactly total even when time overshoots
				// duration.
				count = Mathf.RoundToInt(Mathf.Min(time / duration, 1f) * total) - count;
				remaining -= count;
				for (int j = 0; j < count; j++)
				{
					var carrot = poolCarrots.FastInstantiate<UICarrotFactoryItem>(tmCarrots);
					carrot.Show(i);
				}
			}

			// Spawns whatever the timed loop left, so the full count appears.
			if (remaining > 0)
			{
				for (int j = 0; j < remaining; j++)
				{
					var carrot = poolCarrots.FastInstantiate<UICarrotFactoryItem>(tmCarrots);
					carrot.Show(i);
				}
			}
		}

		yield return new WaitForSeconds(0.2f);

		// Both coroutines start without waiting, so the light fade and the shake overlap, and
		// AnimMake ends here.
		StartCoroutine(AnimLight());
		StartCoroutine(AnimShake());
	}

	private IEnumerator AnimShake()
	{
		// Jitters the juicer by up to 10 units each way per frame for 0.8 s, then puts it back at
		// the saved position.
		Vector2 pos = rtmJuicer.anchoredPosition;
		SoundManager.Instance.Play("blender_mix");

		float time = 0;
		float duration = 0.8f;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			rtmJuicer.anchoredPosition = pos + new Vector2(Random.Range(-10.0f, 10.0f), Random.Range(-10.0f, 10.0f));
		}
		
		rtmJuicer.anchoredPosition = pos;
	}

	private IEnumerator AnimLight()
	{
		float time = 0;
		float duration = 0.5f;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			// Alpha follows elapsed seconds, so it sits near 0.5 rather than full when the loop
			// ends.
			groupLight.alpha = time;
		}
		
		// The fade's callback opens the juicer and spawns at most SHOW_RESULT_JUICE_MAX icons per
		// type (25 juices show 10). Only after that does it clear isMake.
		UIFade.Instance.Show(Color.white, 0.3f, delegate
		{
			SoundManager.Instance.Play("juice_open");

			imgJuicer.sprite = texJuicer[1];
			for (int i = 0; i < result.Length; i++)
			{
				int max = Mathf.Min(result[i], SHOW_RESULT_JUICE_MAX);
				for (int j = 0; j < max; j++)
				{
					var juice = poolJuice.FastInstantiate<UIJuice>(tmJuicer);
					juice.Show(i, j);
					objJuice[i * SHOW_RESULT_JUICE_MAX + j] = juice.gameObject;
				}
			}

			if (isOnePlusOne)
				StartCoroutine(AnimOnePlusOne());

			isMake = false;

			TutorialPopup.Instance.WakeUp();
		});
	}

	private IEnumerator AnimOnePlusOne()
	{
		rtmOnePlusOne.gameObject.SetActive(true);
		// Grows the badge from zero to full size over 0.2 s, then hands over to the TweenScale.
		rtmOnePlusOne.localScale = Vector3.zero;
		float time = 0.0f;
		float duration = 0.2f;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			rtmOnePlusOne.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, time / duration);
		}
		scaleOnePlusOne.enabled = true;
	}

	public void OnBtnTurn()
	{
		// Ignores flips during another flip or a make, so the two faces never animate at once.
		if (isMake || isTurn)
			return;
		
		StartCoroutine(AnimTurn(rtmBody[0].gameObject.activeInHierarchy));
	}

	/// <summary>
	/// front is true when rtmBody[0] is showing. The visible face turns from 0 to 90 degrees, the
	/// faces swap active states, and the other face turns from -90 to 0, so each call shows the
	/// face that was hidden.
	/// </summary>
	private IEnumerator AnimTurn(bool front)
	{
		isTurn = true;

		float time = 0;
		float duration = 0.2f;
		Vector3 angle = Vector3.zero;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;

			angle.y = Mathf.Lerp(0, 90, time / duration);

			if(front)
				rtmBody[0].localEulerAngles = angle;
			else
				rtmBody[1].localEulerAngles = angle;
		}

		// The swap happens at 90 degrees, when the card is edge-on and the change cannot be seen.
		rtmBody[1].gameObject.SetActive(front);
		rtmBody[0].gameObject.SetActive(!front);

		time = 0;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;

			angle.y = Mathf.Lerp(-90, 0, time / duration);

			if (front)
				rtmBody[1].localEulerAngles = angle;
			else
				rtmBody[0].localEulerAngles = angle;
		}

		isTurn = false;
	}

	public enum eError
	{
		None,
		NotEnoughCarrot,
		NotEnoughMoney,
	}

	/// <summary>
	/// As a side effect, stores the recipe's price and fills carrots with the amounts to use, which
	/// MakeJuice then spends. Index 2 with count 3 needs 90 kind-0 carrots plus 3 each of kinds 4
	/// to 6. The range is checked first, then kind 0, then coins, and the first failure is
	/// returned.
	/// </summary>
	public eError CheckRecipe(int index, int count)
	{
		price = DataManager.Grocery.GetData(GroceryData.eType.Juice, index).price * count;

		carrots[0] = SHOW_RESULT_JUICE_MAX * count * (index + 1);

		for (int i = 1; i < DataManager.Carrot.Count; i++)
			carrots[i] = 0;

		for (int i = CARROT_GRADE[index]; i < CARROT_GRADE[index + 1]; i++)
		{
			if (UserData.Current.Carrots[i] < count)
				return eError.NotEnoughCarrot;

			carrots[i] = count;
		}

		if (UserData.Current.Carrots[0] < SHOW_RESULT_JUICE_MAX * count * (index + 1))
			return eError.NotEnoughCarrot;

		if (UserData.Current.Coin < price)
			return eError.NotEnoughMoney;
		
		return eError.None;
	}

	public void MakeJuice(int index, int count)
	{
		switch (CheckRecipe(index, count))
		{
			case eError.NotEnoughCarrot:
				MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_carrot"));
				break;
			case eError.NotEnoughMoney:
				MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
				break;
			case eError.None:
				for (int i = 0; i < result.Length; i++)
					result[i] = 0;

				// The juicer upgrade's value is the chance of a doubled batch; a value of 0.2
				// doubles about one make in five.
				isOnePlusOne = Random.value < DataManager.Upgrade.GetData(UpgradeData.eType.Juicer, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer]).value;
				result[index] = isOnePlusOne ? count * 2 : count;
				scaleOnePlusOne.enabled = false;
				rtmOnePlusOne.gameObject.SetActive(false);

				UserData.Current.Coin -= price;
				UserData.Current.Carrots[0] -= carrots[0];
				for (int i = CARROT_GRADE[index]; i < CARROT_GRADE[index + 1]; i++)
					UserData.Current.Carrots[i] -= count;

				for (int i = 0; i < DataManager.Grocery.Count(GroceryData.eType.Juice); i++)
					UserData.Current.Juice[i] += result[i];

				btnMake.SetActive(false);

				// Old icons go back to the pool here, because AnimLight writes new ones into the
				// same slots.
				for (int i = 0; i < objJuice.Length; i++)
				{
					if (objJuice[i] != null)
					{
						poolJuice.FastDestroy(objJuice[i]);
						objJuice[i] = null;
					}
				}

				StartCoroutine(AnimMake());
				break;
		}
	}

	public void OnBtnUpgradeKnife()
	{
		// Uses the same top-level test as Show.
		if (UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer] < DataManager.Upgrade.Count(UpgradeData.eType.Juicer) - 1)
			ProfileUpgradePopup.Instance.Show(UpgradeData.eType.Juicer);
		else
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_reach_knife_max_level"));
	}

	public void OnBtnDrinkJuice()
	{
		// Switches the menu to the Mate screen and opens grocery tab 2, then closes this popup.
		MenuPanel.Instance.OnBtnMenu((int)MenuPanel.eButton.Mate);
		GroceryPanel.Instance.Show(2);
		OnBtnCancel();
	}
}
