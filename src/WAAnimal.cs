using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the animals that walk around inside the UI (positions are RectTransform anchored positions). A walk ends in
/// the matching idle state: Walk in Idle, MateWalk in MateIdle.
/// </summary>
public class WAAnimal : MonoBehaviour
{
	public enum eState
	{
		Idle = 0,
		Walk,
		MateIdle,
		MateWalk,
		Mating,
	}

	public Image image;
	public float speed = 100f;

	protected eState state = eState.Idle;
	private Vector2 target;
	private RectTransform rtm;

	protected RectTransform Rtm
	{
		get
		{
			if (rtm == null)
				rtm = transform as RectTransform;
			return rtm;
		}
	}

	public bool Visible { get; private set; }

	public Vector2 AnchoredPosition
	{
		get { return Rtm.anchoredPosition; }
		set { Rtm.anchoredPosition = value; }
	}

	public virtual void Show()
	{
		Visible = true;
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		Visible = false;
		gameObject.SetActive(false);
	}

	protected void WalkTo(Vector2 target, eState walk)
	{
		this.target = target;
		state = walk;

		// The sprites face left; walking right mirrors them.
		Vector3 scale = Rtm.localScale;
		scale.x = Mathf.Abs(scale.x) * (target.x > AnchoredPosition.x ? -1f : 1f);
		Rtm.localScale = scale;
	}

	protected virtual void Update()
	{
		if (state != eState.Walk && state != eState.MateWalk)
			return;

		Vector2 pos = AnchoredPosition;
		Vector2 diff = target - pos;
		float step = speed * Time.deltaTime;

		if (diff.magnitude <= step)
		{
			AnchoredPosition = target;
			state = state == eState.Walk ? eState.Idle : eState.MateIdle;
			OnArrived();
		}
		else
		{
			AnchoredPosition = pos + diff * (step / diff.magnitude);
		}
	}

	protected virtual void OnArrived()
	{
	}
}
