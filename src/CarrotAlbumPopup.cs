/*
 * Album popup that gathers its child album items once in Awake and initialises each with its
 * position in Start. Each time the popup is shown, it calls every item's Show with that same
 * position.
 */
using UnityEngine;

public class CarrotAlbumPopup : BasePopup {
    public static CarrotAlbumPopup Instance { get; private set; }

    public Transform tmGrid;

    private UICarrotAlbumItem[] items;

    protected override void Awake() {
        base.Awake();

        Instance = this;

        items = tmGrid.GetComponentsInChildren<UICarrotAlbumItem>();
    }

    protected override void Start() {
        base.Start();

        for (int i = 0; i < items.Length; i++) {
            items[i].Init(i);
        }
    }

    public override void Show() {
        base.Show();

        for (int i = 0; i < items.Length; i++) {
            items[i].Show(i);
        }
    }
}
