using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 기본 리스트 형제 패널 -> 그 밑으로 리스트 셀 TCell이 존재
/// </summary>
public abstract class ListPanel<TCell> : BasePanel where TCell : UIListItem
{
	/// <summary> 그리드 </summary>
    public GridLayoutGroup grid;

	/// <summary> 셀 프리팹 </summary>
    [SerializeField] private TCell cellPrefab;

    /// <summary> List에 몇 개의 셀을 만들지 정해주는 추상 메소드 </summary>
    public abstract int NumberOfCells();

    /// <summary> 일단 생성하고 활성화되어 있음 </summary>
    protected List<TCell> cells = new List<TCell>(10);

    /// <summary> 풀링 해 주기 위한 리스트 </summary>
    private List<TCell> pooledCells = new List<TCell>(10);

	/// <summary>
	/// Grows or shrinks the active list to NumberOfCells(), reusing pooled cells before
	/// instantiating, then refreshes every active cell.
	/// </summary>
	public virtual void Create()
	{
        int activeCount = cells.Count; // 현재 활성화되어 있는 셀 갯수
        int count = NumberOfCells(); // 설정한 셀 갯수

		if (activeCount < count)
		{ // 만들어야 하는 셀이 더 많다면 Add한다. 차이만큼
            int addCount = count - activeCount;

            for (int i = 0; i < addCount; i++)
				AddCell();
		}
		else if (count < activeCount)
		{ // 만들어져 있는 셀이 더 많으면 Remove한다. 차이만큼
            int removeCount = activeCount - count;

            for (int i = 0; i < removeCount; i++)
                PushPooledCell(0); // 계속해서 맨 앞 녀석하고 다시 수치가 맞아야 함 중간에 꼬이지 않는다.
		}

        ReloadCells();
	}

    /// <summary>
    /// The count argument is not used; the size still comes from NumberOfCells(), after every
    /// existing child is destroyed.
    /// </summary>
    public void Create(int count)
    {
        ClearAllCells();
        Create();
    }

    /// <summary> 셀 갱신 ( 오버라이딩 시에 셀프리팹을 직접 형변환 해 주는 것을 잊지 말자 ) </summary>
	public virtual void UpdateCell(int index)
    {
		if (index >= 0 && index < cells.Count)
		{
			cells[index].UpdateData(index);
		}
    }

    /// <summary> 활성화된 셀 리스트에 AddChild한다. </summary>
    private void AddCell()
	{
		TCell cell = null;

		// A pooled cell is inactive and still parented under the grid, so it only needs
		// reactivating, not re-parenting.
		if (pooledCells.Count > 0)
		{ /// List의 갯수가 셋팅한 것보다 많을 때
          /// pooledCells 에는 active false인 cell들이 저장되어진다.
          /// 걔들을 굳이 다시 생성하는 것보다 재사용을 위해 리스트를 만들어두자.
            cell = PopPooledCell();
        }
		else
		{
            cell = Instantiate(cellPrefab);
			cell.name = cell.name.Replace("(Clone)", string.Empty);
			cell.transform.SetParent(grid.transform);
		}

        // Cell names follow the position in the active list at the moment of adding, e.g. the
        // fourth added cell becomes "Cell3".
        cell.name = string.Format("Cell{0}", cells.Count);

        cell.transform.localScale = Vector3.one;
        cells.Add(cell);
    }

    public void RemoveAllCells()
	{
		while (cells.Count > 0)
            PushPooledCell(0);
	}

    /// <summary> 활성화된 셀과 풀링된 셀 목록을 비우고 그리드의 자식들을 모두 제거한다. </summary>
    public void ClearAllCells()
    {
        // Both lists are emptied before destruction, so no list keeps a reference to a destroyed
        // object.
        cells.Clear();
        pooledCells.Clear();

        if (grid != null)
        {
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				Destroy(grid.transform.GetChild(i).gameObject);
			}
        }
    }

	/// <summary>
	/// 안에 있는 셀들을 모두 로드해준다.
	/// </summary>
	private void ReloadCells()
	{
		for (int i = 0; i < cells.Count; i++)
			UpdateCell(i);
    }

    /// <summary> 풀드셀에 저장하며 리스트에서 제거한다. </summary>
    /// <param name="cellIndex"></param>
    private void PushPooledCell(int cellIndex)
    {
        // Deactivate before pooling so PopPooledCell can rely on SetActive(true) alone to bring it
        // back.
        cells[cellIndex].gameObject.SetActive(false);
        pooledCells.Add(cells[cellIndex]);
        cells.RemoveAt(cellIndex);
    }

    /// <summary> 풀드셀에서 가져오며 리스트에 저장한다. </summary>
    private TCell PopPooledCell()
    {
        pooledCells[0].gameObject.SetActive(true);
        cells.Add(pooledCells[0]);
        pooledCells.RemoveAt(0);

        return cells[cells.Count - 1];
    }
}
