using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 레벨 테이블 (Data/Level.json). 행 i 가 레벨 i+1.
/// totalExp 는 그 레벨이 시작되는 누적 경험치 (행 0 은 0), 그래서 GetLevelData(Level).totalExp 를 넣으면 한 레벨 오른다.
/// </summary>
[System.Serializable]
public class LevelData {

	[System.Serializable]
	public class Data {
		public int totalExp;	// 이 레벨이 되는 누적 경험치
		public int energyMax;	// 에너지 최대치
		public float stamina;	// 피버 게이지 최대치 (UserData.MaxFever)
	}

	public List<Data> rows;

	/// <summary> 0부터 (레벨 - 1). 범위를 넘으면 양 끝 행 </summary>
	public Data GetLevelData(int index) {
		return rows[Mathf.Clamp(index, 0, rows.Count - 1)];
	}

	/// <summary> 누적 경험치의 레벨 (1부터, 최대 행 수) </summary>
	public int GetLevel(int totalExp) {
		int level = 1;
		while (level < rows.Count && rows[level].totalExp <= totalExp) level++;
		return level;
	}

	/// <summary> 현재 레벨 안에서 진행률 0..1 (마지막 레벨은 1) </summary>
	public float GetExpRate(int totalExp) {
		int level = GetLevel(totalExp);
		if (level >= rows.Count) return 1f;
		int start = rows[level - 1].totalExp;
		return Mathf.Clamp01((float)(totalExp - start) / (rows[level].totalExp - start));
	}
}
