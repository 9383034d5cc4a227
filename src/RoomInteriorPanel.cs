/*
 * Panel listing interior items and rabbit items, built once from pooled instances under tmGrid.
 * Show activates the panel and reveals only the chosen category, calling Check on each visible
 * item. Closing goes through UIRoomItem.Current. Moving the menu scroller to any screen other than
 * 2 also closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomInteriorPanel : MonoBehaviour {
    public static RoomInteriorPanel Instance { get; private set; }
    public Transform tmGrid;
    public Text txtBooster;

    public FastPool[] pool;

    private UIRabbitItem[] itemRabbits;
    private UIInteriorItem[] itemInteriors;

    void Awake() {
        Instance = this;
    }

    void Start() {
        // Pools are indexed by eInteriorPopup and must be initialised with tmGrid before items are
        // drawn from them.
        for (int i = 0; i < (int)eInteriorPopup.Max; i++) {
            pool[i].Init(tmGrid);
        }

        int length = DataManager.Interior.Count;
        itemInteriors = new UIInteriorItem[length];
        for (int i = 0; i < length; i++) {
            // There is one interior item per interior entry, kept in data order, so
            // itemInteriors[i] matches DataManager.Interior.GetData(i).
            GameObject go = pool[(int)eInteriorPopup.Interior].FastInstantiate(tmGrid);
            var item = go.GetComponent<UIInteriorItem>();
            item.Init(DataManager.Interior.GetData(i));
            itemInteriors[i] = item;
        }
        itemRabbits = new UIRabbitItem[DataManager.Mate.Count];
        for (int i = 0; i < DataManager.Mate.Count; i++) {
            itemRabbits[i] = pool[(int)eInteriorPopup.Rabbit].FastInstantiate<UIRabbitItem>(tmGrid);
            itemRabbits[i].Init(DataManager.Mate.GetData(i));
        }

        // The panel starts hidden once its items exist; the screen handler added here is removed
        // in OnDestroy.
        Hide();
        MenuPanel.Instance.screenScroll.onScreenChanged += OnScreenChanged;
    }

    void OnDestroy()
    {
        MenuPanel.Instance.screenScroll.onScreenChanged -= OnScreenChanged;
    }

    void OnScreenChanged(int screen)
    {
        if (screen != 2 && gameObject.activeInHierarchy)
        {
            OnBtnClose();
        }
    }

    public void Show(int index) {
        gameObject.SetActive(true);
        RefreshItems(index);
    }
    public void OnBtnClose() {
        UIRoomItem.Current.CloseInterior();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void Deselect(int index) {
        itemRabbits[index].Deselect();
    }

    private void RefreshItems(int index) {
        for (int i = 0, length = DataManager.Interior.Count; i < length; i++) {
            // index picks the category: items of the other category are deactivated, and only
            // visible items are checked.
            itemInteriors[i].gameObject.SetActive(index == (int)eInteriorPopup.Interior);
            if (index == (int)eInteriorPopup.Interior) {
                itemInteriors[i].Check();
            }
        }
        for (int i = 0; i < DataManager.Mate.Count; i++) {
            itemRabbits[i].gameObject.SetActive(index == (int)eInteriorPopup.Rabbit);
            if (index == (int)eInteriorPopup.Rabbit) {
                itemRabbits[i].Check();
            }
        }
    }

    public void TutorialSecondRabbit() {
        // Triggers a click on the second rabbit item, index 1, for the tutorial.
        itemRabbits[1].OnBtnClicked();
    }
}
