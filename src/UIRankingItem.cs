using UnityEngine;
using UnityEngine.UI;

using EnhancedUI.EnhancedScroller;

using SoldeFen;

/// <summary>
/// 랭킹 한 줄 (RankingPopup 의 스크롤 셀): 순위, 이름, 지금 탭 (UserController.CurrentType) 의 점수. 내 줄은 표시한다.
/// </summary>
public class UIRankingItem : EnhancedScrollerCellView {
	public Text txtRanking;
	public Text txtName;
	public Text txtScore;
	public GameObject imgMe;

	public override void Init(int dataIndex) {
		pRanking rank = UserController.Ranking[dataIndex];

		txtRanking.text = (dataIndex + 1).ToString();
		txtName.text = rank.Name;
		txtScore.text = Score(rank).ToMetricPrefixString();
		imgMe.SetActive(UserData.Current.ID.Length > 0 && UserData.Current.ID == rank.UserID);
	}

	private static double Score(pRanking rank) {
		switch (UserController.CurrentType) {
			case (int)RankingPopup.eType.Daily: return rank.DailyScore;
			case (int)RankingPopup.eType.Weekly: return rank.WeeklyScore;
			case (int)RankingPopup.eType.Monthly: return rank.MonthlyScore;
		}
		return rank.Score;
	}
}
