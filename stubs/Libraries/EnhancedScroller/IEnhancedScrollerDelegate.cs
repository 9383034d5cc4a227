// Small working replacement of EnhancedScroller (EnhancedUI), written from its callers: the data source a scroller asks for cells.
namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }
}
