using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// A rabbit of the mate field (one per rabbit kind, shown while that kind is active). It wanders; when its cooltime is
/// over it pairs with a waiting rabbit from MatePanel's queue (or waits in it), both walk to meet, and they mate:
/// MatePanel shows the pair, then a baby pops up. The date popups use scene-placed ones (no Init) only for
/// Mate / MateWalk.
/// </summary>
public class WARabbitMate : WAAnimal
{
	private const float COOLTIME = 20f;
	private const float RETRY_TIME = 1f;
	private const float MATE_TIME = 2f;
	private const float MEET_GAP = 20f;
	private static Vector2 AREA = new Vector2(250f, 150f);

	// Rabbit kind, -1 for the scene-placed rabbits of the date popups.
	private int index = -1;
	private float cooltime;
	private float idleTime;
	private WARabbitMate partner;
	private bool leader;

	public void Init(int index)
	{
		this.index = index;
		image.sprite = SpriteManager.Instance[string.Format("rabbit_{0:00}_00", index)];
		AnchoredPosition = new Vector2(Random.Range(-AREA.x, AREA.x), Random.Range(-AREA.y, AREA.y));
		SetCooltime(true);

		if (UserData.Current.RabbitEvolve[index] == 1)
			Show();
		else
			Hide();
	}

	/// <summary>
	/// true starts a new cooltime; false ends it, so the rabbit looks for a partner now.
	/// </summary>
	public void SetCooltime(bool on)
	{
		cooltime = on ? Random.Range(COOLTIME * 0.5f, COOLTIME) : 0f;
	}

	public void Mate(eState state)
	{
		this.state = state;
	}

	public void MateWalk(Vector2 target)
	{
		WalkTo(target, eState.MateWalk);
	}

	public override void Hide()
	{
		base.Hide();

		// Taken off the field while on the way to a partner: the partner goes back to wandering.
		if (partner != null && state != eState.Mating)
		{
			partner.Release();
			Release();
		}
	}

	protected override void Update()
	{
		base.Update();

		if (index < 0)
			return;

		if (partner != null)
		{
			if (leader && state == eState.MateIdle && partner.state == eState.MateIdle)
			{
				state = partner.state = eState.Mating;
				Timing.RunCoroutine(AnimMate());
			}
			return;
		}

		float delta = Time.deltaTime;
		cooltime -= MatePanel.Instance.IsFever ? delta * 10f : delta;
		if (cooltime <= 0f)
		{
			FindPartner();
			if (partner != null)
				return;
		}

		if (state == eState.Idle)
		{
			idleTime -= delta;
			if (idleTime <= 0f)
				WalkTo(new Vector2(Random.Range(-AREA.x, AREA.x), Random.Range(-AREA.y, AREA.y)), eState.Walk);
		}
	}

	protected override void OnArrived()
	{
		if (state == eState.Idle)
			idleTime = Random.Range(1f, 3f);
	}

	private void FindPartner()
	{
		WARabbitMate other = MatePanel.Instance.FindMate();

		if (other == null || other == this || other.partner != null || other.index < 0)
		{
			MatePanel.Instance.AddQueue(this);
			cooltime = RETRY_TIME;
			return;
		}

		partner = other;
		leader = true;
		other.partner = this;
		other.leader = false;

		Vector2 meet = (AnchoredPosition + other.AnchoredPosition) * 0.5f;
		MateWalk(meet - new Vector2(MEET_GAP, 0f));
		other.MateWalk(meet + new Vector2(MEET_GAP, 0f));
	}

	private void Release()
	{
		partner = null;
		leader = false;
		state = eState.Idle;
		idleTime = 1f;
		SetCooltime(true);
	}

	private IEnumerator<float> AnimMate()
	{
		WARabbitMate other = partner;
		Vector2 pos = (AnchoredPosition + other.AnchoredPosition) * 0.5f;

		Hide();
		other.Hide();
		MatePanel.Instance.Mate(pos, true, index, index);

		yield return Timing.WaitForSeconds(MATE_TIME);

		MatePanel.Instance.Mate(pos, false, index, index);
		MatePanel.Instance.FeverUp();

		other.Release();
		Release();
		// A rabbit evolved meanwhile stays off the field.
		if (UserData.Current.RabbitEvolve[index] == 1)
			Show();
		if (UserData.Current.RabbitEvolve[other.index] == 1)
			other.Show();
	}
}
