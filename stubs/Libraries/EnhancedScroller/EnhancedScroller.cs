// Small working replacement of EnhancedScroller (EnhancedUI), written from its callers: a vertical list that builds only the visible cells and recycles them.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// ReloadData asks the delegate for the count and sizes and builds the cells that fit the visible
    /// height (the RectTransform height; the screen height when that is not above the untouched 100), starting at the scroll position
    /// given as a factor (0 = top, 1 = bottom). Cells live under a "Container" child.
    /// Setting Delegate loads the list in the next Update unless ReloadData is called first.
    /// </summary>
    public class EnhancedScroller : MonoBehaviour
    {
        const float UntouchedSize = 100f;

        IEnhancedScrollerDelegate _delegate;
        bool reloadPending;
        RectTransform container;
        readonly List<EnhancedScrollerCellView> activeCells = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> recycledCells = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate
        {
            get { return _delegate; }
            set { _delegate = value; reloadPending = true; }
        }

        /// <summary>First visible data index.</summary>
        public int StartDataIndex { get; private set; }

        /// <summary>Last visible data index (inclusive); -1 when the list is empty.</summary>
        public int EndDataIndex { get; private set; } = -1;

        void Update()
        {
            if (reloadPending && _delegate != null) ReloadData();
        }

        /// <summary>The scroll position (0 top, 1 bottom) of the last ReloadData.</summary>
        public float NormalizedScrollPosition { get; private set; }

        public void ReloadData(float scrollPositionFactor = 0)
        {
            reloadPending = false;
            NormalizedScrollPosition = scrollPositionFactor;
            foreach (var cell in activeCells)
            {
                if (cell == null) continue;
                cell.gameObject.SetActive(false);
                if (cell.sourcePrefab != null) recycledCells.Add(cell);
            }
            activeCells.Clear();
            StartDataIndex = 0;
            EndDataIndex = -1;
            if (_delegate == null) return;

            int count = _delegate.GetNumberOfCells(this);
            var sizes = new float[count];
            float total = 0f;
            for (int i = 0; i < count; i++) total += sizes[i] = _delegate.GetCellViewSize(this, i);

            float view = ((RectTransform)transform).rect.height;
            if (view <= UntouchedSize) view = Screen.height;
            float top = Mathf.Clamp01(scrollPositionFactor) * Mathf.Max(0f, total - view);

            float offset = 0f;
            for (int i = 0; i < count; i++)
            {
                float end = offset + sizes[i];
                if (end > top && offset < top + view)
                {
                    if (EndDataIndex < 0) StartDataIndex = i;
                    EndDataIndex = i;
                    var cell = _delegate.GetCellView(this, i, activeCells.Count);
                    if (cell != null)
                    {
                        var rt = (RectTransform)cell.transform;
                        rt.SetParent(Container, false);
                        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, top - offset);
                        cell.gameObject.SetActive(true);
                        activeCells.Add(cell);
                    }
                }
                offset = end;
            }
        }

        public void RefreshActiveCellViews()
        {
            foreach (var cell in activeCells.ToArray())
                if (cell != null) cell.RefreshCellView();
        }

        /// <summary>A recycled cell of this prefab, or a new clone under the container; returned active.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cell = null;
            for (int i = 0; i < recycledCells.Count; i++)
            {
                if (recycledCells[i] == null) { recycledCells.RemoveAt(i--); continue; }
                if (recycledCells[i].sourcePrefab != cellPrefab) continue;
                cell = recycledCells[i];
                recycledCells.RemoveAt(i);
                break;
            }
            if (cell == null)
            {
                cell = Instantiate(cellPrefab, Container);
                cell.sourcePrefab = cellPrefab;
            }
            cell.gameObject.SetActive(true);
            return cell;
        }

        RectTransform Container
        {
            get
            {
                if (container == null)
                {
                    container = transform.Find("Container") as RectTransform;
                    if (container == null)
                    {
                        container = (RectTransform)new GameObject("Container").transform;
                        container.SetParent(transform, false);
                    }
                }
                return container;
            }
        }
    }
}
