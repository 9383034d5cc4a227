/*
 * Shows another player's profile and runs a date between two rabbits whose success is random. Show
 * fills the profile card and parks the mates apart. OnBtnDate stores the success rate and starts
 * AnimDateStart, which flips to the date face, walks the mates together, waits, and chains to
 * AnimDateEnd. AnimDateEnd rolls the outcome, plays hearts or walks the partner away, fades in the
 * result sprite and reveals the second button set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class CouplingPopup : BasePopup
{
	public Sprite[] texResults;
	public RawImage imgProfile;
	public Text txtName;
	public Text txtEmail;
	public Text txtId;
	public RectTransform rtmProfile;
	public RectTransform rtmDate;

	public WARabbitMate[] mates;
	public Image imgResult;
	public ParticleSystem particleHeart;

	public GameObject[] buttons;
	public GameObject btnRoom;

	private float rate;
	private ProfileData profile;

	public static CouplingPopup Instance
	{
		get;
		private set;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// Resets the result, hearts and buttons, so a reopened popup starts on the profile face with
	/// rtmDate edge-on at 90 degrees.
	/// </summary>
	public void Show(ProfileData profile)
	{
		this.profile = profile;
		imgProfile.texture = profile.ImageLarge;
		txtName.text = profile.Name;
		txtEmail.text = profile.Email;
		txtId.text = profile.ID;
		imgResult.gameObject.SetActive(false);
		particleHeart.Stop();

		buttons[0].SetActive(true);
		buttons[1].SetActive(false);

		Show();

		rtmProfile.gameObject.SetActive(true);
		rtmDate.gameObject.SetActive(false);
		rtmProfile.localEulerAngles = new Vector3(0, 0, 0);
		rtmDate.localEulerAngles = new Vector3(0, 90, 0);

		mates[0].Mate(WAAnimal.eState.MateIdle);
		mates[0].AnchoredPosition = new Vector2(-150, -235);
		mates[1].Mate(WAAnimal.eState.MateIdle);
		mates[1].AnchoredPosition = new Vector2(150, -235);
	}

	/// <summary>
	/// Each date raises Dirty by 0.1, and the first button set hides so the date cannot start
	/// twice.
	/// </summary>
	public void OnBtnDate(float rate)
	{
		UserData.Current.Dirty += 0.1f;
		this.rate = rate;
		buttons[0].SetActive(false);
		StartCoroutine(AnimDateStart());
	}

	public void OnBtnTurn()
	{
		// Flips to the hidden face: with the date face showing it returns to the profile,
		// otherwise it goes to the date.
		StartCoroutine(AnimTurn(rtmDate.gameObject.activeInHierarchy));
	}

	private IEnumerator AnimTurn(bool showProfile)
	{
		float time = 0;
		float duration = 0.2f;
		Vector3 angle = Vector3.zero;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;

			angle.y = Mathf.Lerp(0, 90, time / duration);

			if (showProfile)
				rtmDate.localEulerAngles = angle;
			else
				rtmProfile.localEulerAngles = angle;
		}

		// The active states swap at 90 degrees, when the card is edge-on.
		rtmProfile.gameObject.SetActive(showProfile);
		rtmDate.gameObject.SetActive(!showProfile);

		time = 0;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;

			angle.y = Mathf.Lerp(-90, 0, time / duration);

			if (showProfile)
				rtmProfile.localEulerAngles = angle;
			else
				rtmDate.localEulerAngles = angle;
		}
	}

	private IEnumerator AnimDateStart()
	{
		float time = 0;
		float duration = 0.2f;
		Vector3 angle = Vector3.zero;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;

			angle.y = Mathf.Lerp(0, 90, time / duration);
			rtmProfile.localEulerAngles = angle;
		}

		rtmProfile.gameObject.SetActive(false);
		rtmDate.gameObject.SetActive(true);

		time = 0;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;

			angle.y = Mathf.Lerp(-90, 0, time / duration);
			rtmDate.localEulerAngles = angle;
		}

		// The mates walk from 150 units either side of centre to 60, and 2.7 s pass before the
		// result.
		mates[0].MateWalk(new Vector2(-60, -235));
		mates[1].MateWalk(new Vector2(60, -235));

		yield return new WaitForSeconds(2.7f);

		StartCoroutine(AnimDateEnd());
	}

	private IEnumerator AnimDateEnd()
	{
		// rate is the success chance; with rate 0.3, about three dates in ten succeed.
		bool success = rate > Random.value;
		if (success)
		{
			particleHeart.Play();
		}
		else
		{
			// On failure, the partner mate walks off to the right.
			mates[1].MateWalk(new Vector2(300, -250));
		}

		// The room button is offered only after a success.
		btnRoom.SetActive(success);

		imgResult.overrideSprite = texResults[(success ? 0 : 1)];
		imgResult.SetNativeSize();
		imgResult.gameObject.SetActive(true);

		Color color = Color.white;
		// The result starts fully transparent and fades in over 0.2 s.
		color.a = 0;
		imgResult.color = color;

		float time = 0;
		float duration = 0.2f;
		while (time < duration)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;

			color.a = time / duration;
			imgResult.color = color;
		}

		buttons[1].SetActive(true);
	}

	public void OnBtnVisit()
	{
		VisitPanel.Instance.Show(profile.info);
		OnBtnCancel();
	}
}
