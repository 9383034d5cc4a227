using System;
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

/// <summary>
/// One rocket on the launcher, for rocket slot Init(index). OnBtnLaunch loads the player's rabbits up to the rocket's
/// capacity, and launches it once it is full; in flight, RocketRabbitCount is -1 until RocketListPanel pays the arrival
/// and calls Build.
/// </summary>
public class UIRocketItem : MonoBehaviour
{
	public Image imgRocket;
	public Slider barRabbit;
	public Text txtCount;
	public GameObject objLock;

	private int index;

	public void Init(int index)
	{
		this.index = index;

		Refresh();
	}

	private void Update()
	{
		// The flight timer moves every frame.
		Refresh();
	}

	/// <summary>
	/// Rocket back on the pad after its arrival was paid.
	/// </summary>
	public void Build()
	{
		Refresh();
	}

	public void OnBtnLaunch()
	{
		UserData user = UserData.Current;
		double count = user.RocketRabbitCount[index];
		if (index >= user.RocketOpened || count < 0)
			return;

		PlanetData.Data planet = Planet;
		if (user.RocketEvolve[planet.index] < (int)eState.amplification)
			return;

		if (count < planet.Capacity)
		{
			double load = Math.Min(user.Rabbit, planet.Capacity - count);
			if (load > 0)
			{
				user.Rabbit -= load;
				user.RocketRabbitCount[index] = count + load;
			}
			return;
		}

		long now = TimeManager.CurrentTime;
		user.RocketLaunchedRabbits[index] = count;
		user.RocketLaunchedReward[index] = planet.reward;
		user.RocketLaunchedTime[index] = now;
		user.RocketArriveTime[index] = now + planet.Time(planet.Level);
		user.RocketRabbitCount[index] = -1;
		user.RocketLaunched++;

		Refresh();
	}

	private PlanetData.Data Planet
	{
		get { return DataManager.Planet.GetData(UserData.Current.RocketSlot[index]); }
	}

	private void Refresh()
	{
		UserData user = UserData.Current;
		bool opened = index < user.RocketOpened;

		objLock.SetActive(!opened);
		imgRocket.gameObject.SetActive(opened);
		if (!opened)
		{
			barRabbit.value = 0f;
			txtCount.text = "-";
			return;
		}

		PlanetData.Data planet = Planet;
		double count = user.RocketRabbitCount[index];

		imgRocket.sprite = planet.rocket;
		if (count < 0)
		{
			// Away: the pad is empty and the bar shows the flight.
			long now = TimeManager.CurrentTime;
			long launched = user.RocketLaunchedTime[index];
			long arrive = user.RocketArriveTime[index];

			imgRocket.gameObject.SetActive(false);
			barRabbit.value = arrive > launched ? Mathf.Clamp01((float)(now - launched) / (arrive - launched)) : 1f;
			txtCount.text = TimeManager.ToString(Math.Max(0L, arrive - now), TimeManager.TimeFormat.MS);
		}
		else
		{
			barRabbit.value = (float)(count / planet.Capacity);
			txtCount.text = string.Format("{0}/{1}", count.ToMetricPrefixString(), planet.Capacity.ToMetricPrefixString());
		}
	}
}
