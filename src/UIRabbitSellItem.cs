using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// One of the sell cards. Init shows its multiplier face up; CloseCard turns it face down and shuffles it. A tap then
/// draws the card RabbitSellPopup dealt to this place and reveals its multiplier.
/// </summary>
public class UIRabbitSellItem : MonoBehaviour
{
	private const float TURN_TIME = 0.2f;
	private const float SHUFFLE_TIME = 0.3f;

	public static UIRabbitSellItem Selected { get; private set; }

	public Text txtValue;
	public GameObject imgBack;
	public GameObject imgLight;

	private int index;
	private RectTransform rtm;

	public void Init(int index)
	{
		this.index = index;
		rtm = transform as RectTransform;

		SetValue(index);
		imgBack.SetActive(false);
		imgLight.SetActive(false);
		rtm.localScale = Vector3.one;
	}

	private void SetValue(int card)
	{
		txtValue.text = string.Format("x{0}", RabbitSellPopup.SELL_PERCENTAGE[card]);
	}

	public IEnumerator<float> CloseCard()
	{
		yield return Timing.WaitUntilDone(Timing.RunCoroutine(Turn(true)));

		// Every card gathers at the centre and goes back, which hides where each one went.
		Vector2 pos = rtm.anchoredPosition;
		float time = 0f;
		while (time < SHUFFLE_TIME)
		{
			yield return 0f;
			time += Time.deltaTime;
			rtm.anchoredPosition = Vector2.Lerp(pos, Vector2.zero, Mathf.Sin(Mathf.Clamp01(time / SHUFFLE_TIME) * Mathf.PI));
		}
		rtm.anchoredPosition = pos;

		// All cards run the same frames, so one of them reports the end.
		if (index == 0)
			RabbitSellPopup.Instance.ShuffleFinished();
	}

	private IEnumerator<float> Turn(bool back)
	{
		float time = 0f;
		Vector3 scale = Vector3.one;
		while (time < TURN_TIME)
		{
			yield return 0f;
			time += Time.deltaTime;
			scale.x = Mathf.Abs(Mathf.Cos(Mathf.Clamp01(time / TURN_TIME) * Mathf.PI));
			// Side swaps when the card is edge-on.
			if (time >= TURN_TIME * 0.5f)
				imgBack.SetActive(back);
			rtm.localScale = scale;
		}
		imgBack.SetActive(back);
		rtm.localScale = Vector3.one;
	}

	public void OnBtnClicked()
	{
		int card = RabbitSellPopup.Instance.SelectCard(index);
		if (card < 0)
			return;

		SoundManager.Instance.Play("button");

		if (Selected != null)
			Selected.imgLight.SetActive(false);
		Selected = this;
		imgLight.SetActive(true);

		SetValue(card);
		Timing.RunCoroutine(Turn(false));

		RabbitSellPopup.Instance.CardSelected(RabbitSellPopup.SELL_PERCENTAGE[card]);
	}
}
