// Small working replacement of EnhancedScroller (EnhancedUI), written from its callers: base of the recycled cell views.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        /// <summary>The prefab this cell was cloned from (recycling key); null for cells not made by GetCellView.</summary>
        internal EnhancedScrollerCellView sourcePrefab;

        /// <summary>Fills the cell for a data index (the game's cells override it).</summary>
        public virtual void Init(int index) { }

        /// <summary>Called on every active cell by EnhancedScroller.RefreshActiveCellViews.</summary>
        public virtual void RefreshCellView() { }
    }
}
