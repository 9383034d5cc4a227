using System.Collections.Generic;

/// <summary>
/// 기획 테이블의 공통 부분: Data/{Table}.json 의 {"rows":[...]} 를 순서대로 들고 있다.
/// 행은 참조로 비교될 수 있어 테이블은 같은 객체를 계속 돌려준다.
/// </summary>
[System.Serializable]
public class DataTable<TData> {

	public List<TData> rows;

	public int Count { get { return rows.Count; } }

	public TData GetData(int index) {
		return rows[index];
	}

	public List<TData> GetList() {
		return rows;
	}
}

/// <summary>
/// 종류(eType)로 나뉘는 기획 테이블. 종류별 목록은 처음 쓰일 때 rows 순서대로 모아 둔다.
/// </summary>
[System.Serializable]
public abstract class DataTable<TType, TData> {

	public List<TData> rows;
	Dictionary<TType, List<TData>> lists;

	/// <summary> 행의 종류 </summary>
	protected abstract TType TypeOf(TData row);

	public List<TData> GetList(TType type) {
		if (lists == null) lists = new Dictionary<TType, List<TData>>();
		List<TData> list;
		if (!lists.TryGetValue(type, out list)) lists[type] = list = rows.FindAll(d => EqualityComparer<TType>.Default.Equals(TypeOf(d), type));
		return list;
	}

	public int Count(TType type) {
		return GetList(type).Count;
	}

	public virtual TData GetData(TType type, int index) {
		return GetList(type)[index];
	}
}
