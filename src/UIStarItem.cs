/*
 * One star on the planet map. Init loads its planet data and sprite, draws a connecting line to
 * the target star, then Check sets colour, highlight and label from the player's rabbit counts.
 * Clicks open the planet popup only for planets that have rabbits.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarItem : MonoBehaviour {

	public Image imgStar;
	public RectTransform rtmLine;
	public GameObject imgLight;
	public Text txtDesc;

	private RectTransform rtm;
	private RectTransform rtmTarget;
	private Vector2 posFrom;
	private Vector2 posTo;

	private PlanetData.Data data;
	public Vector3 Position {
		get {
			return rtm.position;
		}
	}

	public void Init(int index, RectTransform target) {
		data = DataManager.Planet.GetData(index);
		imgStar.sprite = data.image;
		rtm = transform as RectTransform;

		rtmTarget = target;

		if (rtmTarget != null) {
			// Turns the line's x axis toward the target and stretches its width to the distance;
			// from (0,0) to (30,40) the line is 50 long.
			rtmLine.right = rtmTarget.anchoredPosition - rtm.anchoredPosition;
			rtmLine.sizeDelta = new Vector2((rtmTarget.anchoredPosition - rtm.anchoredPosition).magnitude, rtmLine.sizeDelta.y);
			posFrom = rtm.anchoredPosition;
			posTo = rtmTarget.anchoredPosition;
		} else {
			rtmLine.gameObject.SetActive(false);
		}

		Check();
	}

	public void Check() {
		// Planet index 0 is always shown white and named, whatever its rabbit count.
		if (data.index != 0) {
			imgStar.color = UserData.Current.PlanetRabbit[data.index] > 0 ? Color.white : Color.black;
			// The light marks planets that have rabbits but have not been visited yet.
			imgLight.SetActive(UserData.Current.PlanetRabbit[data.index] > 0 && UserData.Current.PlanetVisit[data.index] == false);
			if (UserData.Current.PlanetRabbit[data.index] == 0) {
				txtDesc.text = string.Empty;
			} else {
				txtDesc.text = data.name;
			}
		} else {
			imgLight.SetActive(false);
			imgStar.color = Color.white;
			txtDesc.text = data.name;
		}
	}

	public void OnBtnClicked() {
		if (UserData.Current.PlanetRabbit[data.index] > 0) {
			PlanetInfoPopup.Instance.Show(data);
			SoundManager.Instance.Play("button");
			// Opening the popup clears the light on this item.
			imgLight.SetActive(false);
		}
	}
}
