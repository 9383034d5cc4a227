/*
 * Shows a ranking list whose rows come from UserController.Ranking. Opening the popup or switching
 * to a tab asks UserController for a ranking type, and the callback reloads the scroller, which
 * then pulls the row count and each row through the delegate methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EnhancedUI.EnhancedScroller;

public class RankingPopup : BasePopup
    , IEnhancedScrollerDelegate
{
    public static RankingPopup Instance { get; private set; }

    public Toggle[] tabs;
    public UIRankingItem   cell;
    public EnhancedScroller 	scroller;
    public eType Type { get; private set; }

    public enum eType
    {
        All,
        Daily,
        Weekly,
        Monthly,
    }

    protected override void Awake()
    {
		base.Awake();
        Instance = this;
        animate = false;
		// Awake runs before Start's reload, so the scroller already has this popup as its data
		// source.
		scroller.Delegate = this;
    }

    public void Show()
    {
        base.Show();
        tabs[0].isOn = true;
        if (QuestPopup.Instance.Visible)
            QuestPopup.Instance.OnBtnCancel();
        if (StorePopup.Instance.Visible)
            StorePopup.Instance.OnBtnCancel();

        UserController.GetRanking(new pBase() { RankingType = (int)eType.Daily }, (pBase res) => {
            RefreshItems((eType)res.RankingType);
        });
    }

    protected override void Start()
    {
        RefreshItems(eType.Daily);
    }

    void RefreshItems(eType type)
    {
        scroller.ReloadData();
    }

    public void OnBtnTab(int type)
    {
        // Only the tab that is now on sends a request; a tab being switched off does nothing.
        if (tabs[type].isOn)
        {
            SoundManager.Instance.Play("button");
            // Tab indices sit one below eType values, skipping All: tab 0 sends 1 (Daily), tab 2
            // sends 3 (Monthly).
            UserController.GetRanking(new pBase() { RankingType = type + 1 }, (pBase res) => {
                RefreshItems((eType)res.RankingType);
            });
        }
    }

    #region EnhancedScroller Handlers
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return UserController.Ranking.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 45f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Recycles a view built from the cell prefab, then binds it by data index.
        var cellView = scroller.GetCellView(cell) as UIRankingItem;
        cellView.Init(dataIndex);
        return cellView;
    }
    #endregion
}
