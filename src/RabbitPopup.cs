/*
 * Lists one pooled row per mate entry, built once in Start, and re-runs each row's Check on every
 * Show. Closing clears the selection highlight of UIRoomItem.Current, so that room item must exist
 * whenever this popup closes. Deselect passes the call to the row at the given index.
 */
using UnityEngine;

public class RabbitPopup : BasePopup
{
    public static RabbitPopup Instance
    {
        get;
        private set;
    }

    public FastPool pool;
    public Transform tmGrid;

    UIRabbitItem[] items;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        // Awake binds the pool to the grid, so Start can instantiate rows into it.
        pool.Init(tmGrid);
    }

    protected override void Start()
    {
        base.Start();

        items = new UIRabbitItem[DataManager.Mate.Count];

        for (int i = 0; i < DataManager.Mate.Count; i++)
        {
            items[i] = pool.FastInstantiate<UIRabbitItem>(tmGrid);
            items[i].Init(DataManager.Mate.GetData(i));
        }
    }

    public override void Show()
    {
        base.Show();

        for (int i = 0; i < DataManager.Mate.Count; i++)
        {
            items[i].Check();
        }
    }

    protected override void Close()
    {
        base.Close();

        UIRoomItem.Current.imgSelected.SetActive(false);
    }

    public void Deselect(int index)
    {
        items[index].Deselect();
    }
}
