using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A newborn rabbit popping up where two rabbits mated: it rises and fades over TIME seconds, then goes back to its pool.
/// </summary>
public class WARabbitBirth : MonoBehaviour
{
	private const float TIME = 1f;
	private const float RISE = 60f;

	public Image image;

	private FastPool pool;
	private RectTransform rtm;
	private Vector2 start;
	private float time;

	public void Init(FastPool pool, Vector2 pos, int index)
	{
		this.pool = pool;
		start = pos;
		time = 0f;

		rtm = transform as RectTransform;
		rtm.anchoredPosition = pos;
		image.sprite = SpriteManager.Instance[string.Format("rabbit_{0:00}_00", index)];
		image.color = Color.white;
	}

	private void Update()
	{
		time += Time.deltaTime;
		float t = Mathf.Clamp01(time / TIME);

		rtm.anchoredPosition = start + new Vector2(0f, RISE * t);
		image.color = new Color(1f, 1f, 1f, 1f - t);

		if (t >= 1f)
			pool.FastDestroy(gameObject);
	}
}
