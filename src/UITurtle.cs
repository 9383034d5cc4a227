/*
 * A singleton turtle that walks from START to END over 10 s when shown, then switches images. Hide
 * walks it back to START over 5 s and deactivates it. A click stops the walk-in, switches images,
 * marks the turtle tutorial done and opens the info popup. Until hiding begins, Update counts time
 * and hides the turtle after 60 s. The hide coroutine sets isClicked, which stops that count and
 * makes clicks do nothing until the next Show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UITurtle : MonoBehaviour
{
	/// <summary>
	/// The walk-in goes 300 left and 30 up in anchored space.
	/// </summary>
	private static Vector2	START	= new Vector2(450.0f, 250.0f);
	private static Vector2	END		= new Vector2(150.0f, 280.0f);
	private static Vector3	SCALE_SHOW	= new Vector3(0.5f, 0.5f, 1.0f);
	/// <summary>
	/// The negative x scale mirrors the sprite so it faces back toward START while leaving.
	/// </summary>
	private static Vector3	SCALE_HIDE	= new Vector3(-0.5f, 0.5f, 1.0f);
	
	public static UITurtle Instance
	{
		get;
		private set;
	}
	
	public bool Visible
	{
		get;
		private set;
	}
	
	public Transform	tmImage = null;
	
	public GameObject[] imgTurtle = null;
	
	public GameObject imgHand = null;
	
	private RectTransform rtm = null;
	
	private Animator	animator	= null;
	
	private int			currentPosition;
	
	private Vector2	pos;
	
	private CanvasGroup group = null;
	
	private float		speed		= 10000.0f;
	
	/// <summary>
	/// AnimHide sets this and Show clears it. While it is true, Update stops counting and OnClicked
	/// returns early.
	/// </summary>
	private bool		isClicked	= false;
	
	/// <summary>
	/// The handle is kept so a click can stop the walk-in where the turtle stands.
	/// </summary>
	private MovementEffects.CoroutineHandle animShow;
	
	/// <summary>
	/// These are seconds since Show, compared with the 60 s limit.
	/// </summary>
	private float		showTime		= 0.0f;
	
	private float		DISAPPEAR_TIME	= 60.0f;

	
	private void Awake()
	{
		Instance	= this;
		
		this.rtm	= this.transform as RectTransform;
		this.animator = GetComponent<Animator>();
		this.group = GetComponent<CanvasGroup>();
		
		this.gameObject.SetActive(false);
		Visible	= false;
	}
	
	public void OnClicked()
	{
		// The hand hint hides even when the click is ignored.
		this.imgHand.SetActive(false);
		
		if(this.isClicked)
			return;
		
		if(this.animShow.IsValid)
			MovementEffects.Timing.KillCoroutines(this.animShow);
		
		this.imgTurtle[0].SetActive(false);
		this.imgTurtle[1].SetActive(true);
		UserData.Current.Tutorials[(int)UserData.eTutorial.Turtle]	= true;
		
		TurtleInfoPopup.Instance.Show();
	}
	
	private void Update()
	{
		if(!this.isClicked)
		{
			// Once past 60 s, Hide starts AnimHide, and its first step sets isClicked, which stops
			// this branch.
			showTime += Time.deltaTime;
			
			if(showTime > DISAPPEAR_TIME)
			{
				Hide();	
			}
		}
	}
	
	public void Show()
	{
		// Visible stays true until AnimHide finishes, so Show is ignored during the walk-out.
		if(Visible)
			return;
		
		isClicked = false;
		
		Visible	= true;
		// Alpha is reset to 1 each time the turtle is shown.
		this.group.alpha	= 1.0f;
		this.gameObject.SetActive(true);
		
		this.currentPosition	= 0;
		
		this.imgTurtle[0].SetActive(true);
		this.imgTurtle[1].SetActive(false);
		
		this.animShow	= MovementEffects.Timing.RunCoroutine(this.AnimShow());
		
		showTime = 0.0f;
	}
	
	public void Hide()
	{
		MovementEffects.Timing.RunCoroutine(this.AnimHide());
	}
	
	private IEnumerator<float> AnimShow()
	{
		this.rtm.anchoredPosition		= START;
		this.rtm.localScale				= SCALE_SHOW;
		
		float time		= 0.0f;
		// At 5 s the turtle is halfway, at (300, 265).
		float duration	= 10.0f;
		
		while(time < duration)
		{
			yield return 0.0f;
			time	+= Time.deltaTime;
			
			// Lerp clamps the fraction, so an overshooting last frame lands exactly on END.
			this.rtm.anchoredPosition	= Vector2.Lerp(START, END, time / duration);
		}
		
		this.imgTurtle[0].SetActive(false);
		this.imgTurtle[1].SetActive(true);
	}
	
	private IEnumerator<float> AnimHide()
	{
		isClicked = true;
		
		// The walk-out starts wherever the walk-in or a click left the turtle.
		Vector2 pos			= this.rtm.anchoredPosition;
		
		this.rtm.localScale	= SCALE_HIDE;
		
		this.imgTurtle[0].SetActive(true);
		this.imgTurtle[1].SetActive(false);
		
		float time		= 0.0f;
		float duration	= 5.0f;
		
		while(time < duration)
		{
			yield return 0.0f;
			time	+= Time.deltaTime;
			
			this.rtm.anchoredPosition	= Vector2.Lerp(pos, START, time / duration);
		}
		
		// The position snaps to START in case the last frame fell short.
		this.rtm.anchoredPosition	= START;
		
		this.gameObject.SetActive(false);
		// Visible is cleared only after deactivation, so the next Show is accepted.
		Visible	= false;
	}
}
