using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One notice line; a new notice replaces the one showing and restarts the SHOW_TIME countdown.
/// </summary>
public class UINotice : MonoBehaviour
{
	private const float SHOW_TIME = 2.0f;

	public static UINotice Instance
	{
		get;
		private set;
	}

	public Text txtNotice = null;

	private float time = 0.0f;

	private void Awake()
	{
		Instance = this;

		this.gameObject.SetActive(false);
	}

	private void Update()
	{
		this.time -= Time.deltaTime;

		if(this.time <= 0.0f)
			this.gameObject.SetActive(false);
	}

	public void Show(string text)
	{
		this.txtNotice.text = text;
		this.time = SHOW_TIME;
		this.gameObject.SetActive(true);
	}
}
