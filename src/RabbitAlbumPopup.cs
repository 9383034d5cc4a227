/*
 * Shows the rabbit album in two panels, with one row per mate entry and one per collection entry,
 * both taken from pools in Start. Show re-runs each row's Check and scrolls both lists to the top.
 * OnBtnTab switches between the panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class RabbitAlbumPopup : BasePopup
{
    public static RabbitAlbumPopup Instance
    {
        get;
        private set;
    }

    public FastPool pool;
    public FastPool poolCollection;
    public Transform tmGrid;
    public Transform tmGridCollection;

    UIRabbitAlbumItem[] items;
    UIRabbitCollectionItem[] collections;

    public GameObject[] panel;
    public ScrollRect list;
    public ScrollRect listCollection;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        // Awake binds each pool to its grid, so Start can instantiate rows from them.
        pool.Init(tmGrid);
        poolCollection.Init(tmGridCollection);
    }

    protected override void Start()
    {
        base.Start();

        items = new UIRabbitAlbumItem[DataManager.Mate.Count];

        for (int i = 0; i < DataManager.Mate.Count; i++)
        {
            items[i] = pool.FastInstantiate<UIRabbitAlbumItem>(tmGrid);
            items[i].Init(DataManager.Mate.GetData(i));
        }

        collections = new UIRabbitCollectionItem[DataManager.Collection.Count];

        for (int i = 0; i < DataManager.Collection.Count; ++i)
        {
            collections[i] = poolCollection.FastInstantiate<UIRabbitCollectionItem>(tmGridCollection);
            collections[i].Init(DataManager.Collection.GetData(i));
        }

        // Only the second panel is hidden here, so the album starts on panel 0.
        panel[1].SetActive(false);
    }

    public override void Show()
    {
        base.Show();

        for (int i = 0; i < DataManager.Mate.Count; i++)
        {
            items[i].Check();
        }

        for (int i = 0; i < DataManager.Collection.Count; i++)
        {
            collections[i].Check();
        }

        // A vertical normalized position of 1 is the top of a ScrollRect, so each opening starts
        // at the first row.
        list.verticalNormalizedPosition = 1f;
        listCollection.verticalNormalizedPosition = 1f;
    }

    public void OnBtnTab(int index)
    {
        SoundManager.Instance.Play("button");

        panel[index].SetActive(true);
        // (index + 1) % 2 picks the other panel: 0 hides 1 and 1 hides 0. This assumes exactly two
        // panels and an index of 0 or 1.
        panel[(index + 1) % 2].SetActive(false);
    }
}
