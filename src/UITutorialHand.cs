/*
 * A tutorial pointer that bobs along its own up axis, DISTANCE units either side of a set anchored
 * position. Set computes the two ends, and Update eases between them with |sin(2t)|, giving one
 * full swing every π/2 ≈ 1.57 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialHand : MonoBehaviour
{
	private const float DISTANCE = 10.0f;
	
	private Vector2 posTo;
	private Vector2 posFrom;
	
	private RectTransform rtm = null;

	private float time;
	private void Awake()
	{
		this.rtm		= this.transform as RectTransform;
		
		// Awake uses the position and rotation set in the editor as the starting pose.
		this.Set(this.rtm.anchoredPosition, this.rtm.eulerAngles);
	}
	
	private void Update()
	{
		// The factor is 0 when sin is 0, which puts the pointer at posTo, and 1 at posFrom.
		this.rtm.anchoredPosition	= Vector2.Lerp(posTo, posFrom, Mathf.Abs (Mathf.Sin (Time.time * 2.0f)));
	}
	
	public void Set(Vector2 anchoredPosition)
	{
		this.rtm.anchoredPosition = anchoredPosition;
		
		// Up is the world-space up direction, scaled in anchored units, and z is dropped on
		// assignment. With up=(0,1,0) at (100,50), the ends are (100,40) and (100,60).
		this.posFrom = this.rtm.anchoredPosition3D - this.rtm.up * DISTANCE;
		this.posTo = this.rtm.anchoredPosition3D + this.rtm.up * DISTANCE;
	}

	public void Set(Vector2 anchoredPosition, Vector3 angle)
	{
		// The rotation is set before the ends are computed, so up already reflects the new angle.
		this.rtm.eulerAngles = angle;
		this.rtm.anchoredPosition = anchoredPosition;
		
		this.posFrom = this.rtm.anchoredPosition3D - this.rtm.up * DISTANCE;
		this.posTo = this.rtm.anchoredPosition3D + this.rtm.up * DISTANCE;
	}
}
