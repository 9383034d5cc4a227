/*
 * Feeds an EnhancedScroller with planet rows and pays out conquest rewards. Start loads the planet
 * table, hides the template cell and reloads the scroller whenever the planet count changes; the
 * scroller asks for PlanetCount - 1 cells, each 100 units tall. RefreshCellViews grants each
 * planet's star reward once its rabbit count reaches the conquer value, and Update refreshes the
 * visible cells every frame.
 */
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

        // RefreshCellViews starts at entry 1, and the scroller lists one row fewer than
        // PlanetCount.
        data = DataManager.Planet.GetList().ToArray();

        cell.gameObject.SetActive(false);

        UserDataManager.AddIntValueChangedHandler(UserData.KEY_PLANET_COUNT, OnPlanetCountChanged);

        RefreshCellViews();
    }

    void OnDestroy()
    {
        UserDataManager.RemoveIntValueChangedHandler(UserData.KEY_PLANET_COUNT, OnPlanetCountChanged);
    }

    void OnPlanetCountChanged(int value)
    {
        scroller.ReloadData(0.0f);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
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
            var planet = data[i];

            double rabbitCount = UserData.Current.PlanetRabbit[planet.index];
            // The PlanetReward flag makes each payout one-time: a planet with a conquer value of
            // 1000 pays when its count reaches 1000 and never again.
            if (!UserData.Current.PlanetReward[planet.index] && rabbitCount >= planet.conquer)
            {
                UserData.Current.PlanetReward[planet.index] = true;
                UserData.Current.Star += planet.conquerReward;
                UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Format("message_planet_conquered", planet.name, planet.conquerReward));

                // Conquering planet index 1 also shows the new-rocket hand and points at the
                // Rocket menu button.
                if (planet.index == 1)
                {
                    RocketListPanel.Instance.imgHandNewRocket.SetActive(true);
                    MenuPanel.Instance.ShowHand((int)MenuPanel.eButton.Rocket);
                }
            }
        }

        scroller.RefreshActiveCellViews();
    }

    void Update()
    {
        scroller.RefreshActiveCellViews();
    }

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// The scroller recycles views made from the inactive template cell, and Init rebinds the
		// view to dataIndex.
		PlanetCellView cellView = scroller.GetCellView (cell) as PlanetCellView;

		cellView.Init (dataIndex);
		return cellView;
	}
}
