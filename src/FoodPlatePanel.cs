/*
 * A food plate that slides up, is eaten in three parts, then slides down and turns what was eaten
 * into experience. Show activates the food matching Type and restores its parts. AnimShow slides
 * the plate over 0.2 s, and only at the end sets eating and clears hungry. Each Eat hides one part
 * and adds to hungry, and Hide awards ExpBoost of the truncated total. While eating, Update plays
 * an eat sound every 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class FoodPlatePanel : MonoBehaviour {
	private const int PARTS_COUNT = 3;

	public static FoodPlatePanel Instance { get; private set; }
	public bool IsEmpty { get { return remainParts == 0; } }

	public int Type;
	public GameObject[] foods;
	private GameObject[,] imgParts;
	private int remainParts;


	private Transform tm;
	private RectTransform rtm;

	private const float INTERVAL_EAT_SOUND = 0.5f;
	private float timeEatSound;
	private float hungry;

	private bool eating;

	private void Awake() {
		Instance = this;
		tm = transform;
		rtm = tm as RectTransform;

		Vector2 anchoredPosition = rtm.anchoredPosition;
		anchoredPosition.y = -200.0f;
		rtm.anchoredPosition = anchoredPosition;
	
		imgParts = new GameObject[foods.Length, PARTS_COUNT];

		for(int i=0;i<foods.Length;i++) {
			for(int j=0;j<PARTS_COUNT;j++) {
				// Each food's first three children, in order, are its parts.
				imgParts[i, j] = foods[i].transform.GetChild(j).gameObject;
			}
		}
	}

	private void Update() {
		if(!eating) {
			return;
		}

		timeEatSound -= Time.deltaTime;
		if(timeEatSound <= 0.0f) {
			// Adding the interval instead of assigning keeps the sound rate steady across frames.
			timeEatSound += INTERVAL_EAT_SOUND;
			SoundManager.Instance.Play("eat{0:00}", 0, 3);
		}
	}

	public void Show() {
		int type = Type;
		for(int i=0;i<foods.Length;i++) {
			foods[i].SetActive(i == type);
		}

		remainParts = PARTS_COUNT;
		for(int i=0;i<PARTS_COUNT;i++) {
			imgParts[type, i].SetActive(true);
		}

		StartCoroutine(AnimShow(true));
	}

	public void Hide() {
		eating = false;
		// The cast truncates the fractional part of hungry before the boost is applied.
		int exp = UserData.Current.ExpBoost((int)hungry);
		UserData.Current.Exp += exp;
		UINotice.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("message_eat_success"), exp));

		StartCoroutine(AnimShow(false));
	}

	private IEnumerator AnimShow(bool show) {
		float time = 0.0f;
		float duration = 0.2f;
		Vector2 pos = rtm.anchoredPosition;
		float start = show ? -200.0f : 0.0f; 
		float end = show ? 0.0f : -200.0f;
		while(time < duration) {
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			pos.y = Mathf.Lerp(start, end, time / duration);
			rtm.anchoredPosition = pos;
		}
		// Snaps to the end position, since the last step may not land on it exactly.
		pos.y = end;
		rtm.anchoredPosition = pos;

		eating = show;
		hungry = 0.0f;
	}

	public void Eat() {
		remainParts--;
		// remainParts is decremented first, so the parts hide from index 2 down to 0.
		imgParts[Type, remainParts].SetActive(false);

		GroceryData.Data data = DataManager.Grocery.GetData(GroceryData.eType.Food, Type);
		// The first bite is worth more. Example: a value of 100 adds 40, then 30, then 30, 100 in
		// total.
		float amount = data.value * (remainParts == 2 ? 0.004f : 0.003f);
		hungry += amount * 100.0f;
	}
}
