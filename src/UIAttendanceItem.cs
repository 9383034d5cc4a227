using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 출석 보상 하루 칸: 몇 번째 날, 보석 (AttendancePopup.REWARD), 받았으면 도장.
/// </summary>
public class UIAttendanceItem : MonoBehaviour {
	public Text txtDay;
	public Text txtReward;
	public GameObject imgCheck;

	public void Init(int day, bool claimed) {
		txtDay.text = (day + 1).ToString();
		txtReward.text = AttendancePopup.REWARD[day].ToString("N0");
		imgCheck.SetActive(claimed);
	}
}
