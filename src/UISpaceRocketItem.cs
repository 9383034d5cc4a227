using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rocket of slot Init(index) on the star map: while it flies it moves along the route from the home star to its
/// planet; otherwise it is parked off screen.
/// </summary>
public class UISpaceRocketItem : MonoBehaviour
{
	public Image imgRocket;

	private int index;

	public void Init(int index)
	{
		this.index = index;
	}

	private void Update()
	{
		UserData user = UserData.Current;
		if (index >= user.RocketOpened || user.RocketRabbitCount[index] >= 0)
		{
			transform.position = SpacePopup.POS_INVISIBLE;
			return;
		}

		PlanetData.Data planet = DataManager.Planet.GetData(user.RocketSlot[index]);
		long launched = user.RocketLaunchedTime[index];
		long arrive = user.RocketArriveTime[index];
		float t = arrive > launched
			? Mathf.Clamp01((TimeManager.CurrentTime - launched + SSingleton<TimeManager>.Instance.UnderSecond) / (arrive - launched))
			: 1f;

		imgRocket.sprite = planet.rocket;
		SpacePopup.Instance.GetRocketPosition(t, planet.index, transform);
	}
}
