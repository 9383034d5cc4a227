using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 모바일 기기별 이벤트 시스템 드래그 임계 거리 설정
/// </summary>
public class PhysicalDragThreshold : MonoBehaviour
{
	private const float inchToCm = 2.54f;

	[SerializeField] private EventSystem eventSystem = null;
	[SerializeField] private float dragThresholdCM = 0.5f;

	private void Start()
	{
		if (eventSystem == null)
		{
			eventSystem = this.GetComponent<EventSystem>();
		}
		SetDragThreshold();
	}

	/// <summary>
	/// 드래그 임계 거리 설정 (pixelDragThreshold)
	/// 단위 : 픽셀
	/// </summary>
	private void SetDragThreshold()
	{
		if (eventSystem != null)
		{
			/// dpi를 이용하여 pixelDragThreshold 계산
			eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
		}
	}
}
