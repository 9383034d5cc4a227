using System;

using EnhancedUI.EnhancedScroller;
using SoldeFen;

using UnityEngine;

public class PlanetListPanel : MonoBehaviour, EnhancedUI.EnhancedScroller.IEnhancedScrollerDelegate
{
    public static PlanetListPanel Instance { get; private set; }

    public EnhancedScroller scroller;
    public PlanetCellView cell;

    PlanetData.Data[] data;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        scroller.Delegate = this;

        data = DataManager.Planet.GetList().ToArray();

        cell.gameObject.SetActive(false);

        UserDataManager.AddIntValueChangedHandler("key_user_planet_count", OnPlanetCountChanged);

        RefreshCellViews();
    }

    void OnDestroy()
    {
        UserDataManager.RemoveIntValueChangedHandler("key_user_planet_count", OnPlanetCountChanged);
    }

    void OnPlanetCountChanged(int value)
    {
        scroller.ReloadData(0.0f);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // Planet 0 is skipped, so one cell fewer than the planet count is listed; RefreshCellViews
        // also starts at index 1.
        return UserData.Current.PlanetCount - 1;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 100;
    }

    public void RefreshCellViews()
    {
        for (int i = 1, max = data.Length; i < max; i++)
        {
            var _data = data[i];

            double rabbitCount = UserData.Current.PlanetRabbit[_data.index];
            // PlanetReward makes the star payout happen once per planet, however many times this
            // is checked.
            if (!UserData.Current.PlanetReward[_data.index] && rabbitCount >= _data.conquer)
            {
                UserData.Current.PlanetReward[_data.index] = true;
                UserData.Current.Star += _data.conquerReward;
                UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Format("message_planet_conquered", _data.name, _data.conquerReward));

                // Conquering planet 1 points the player at the rocket tab with a hand hint.
                if (_data.index == 1)
                {
                    RocketListPanel.Instance.imgHandNewRocket.SetActive(true);
                    MenuPanel.Instance.ShowHand(2);
                }
            }
        }

        scroller.RefreshActiveCellViews();
    }

    void Update()
    {
        // Active cells refresh every frame so counts stay live.
        scroller.RefreshActiveCellViews();
    }

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		PlanetCellView cellView = scroller.GetCellView (cell) as PlanetCellView;

		cellView.Init (dataIndex);
		return cellView;
	}
}
