/*
 * Shows one mate's details and keeps its total-baby label updated while the popup is open.
 * Show(mate) fills the texts and stars and opens the popup. It then subscribes OnBabyCountChanged
 * to that mate's BabyTotal key and calls it once with the current value. Close unsubscribes by
 * rebuilding the key from the stored mate.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class RabbitInfoPopup : BasePopup
{
    public static RabbitInfoPopup Instance
    {
        get;
        private set;
    }

    public Image imgRabbit;
    public Text txtName;
    public Text txtDesc;
    public Text txtTotal;
    public GameObject imgRoom;
    public Text txtRoom;
    public Transform tmStars;

    Image[] stars;

    public Text txtCooltime;
    public Text txtIncome;

    MateData.Data mate;
    
    float saveCooltime;

    int adBonus;

    bool waitCooltime = true;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        // The stars are collected from tmStars in hierarchy order, and Show expects at least five
        // of them.
        stars = tmStars.GetComponentsInChildren<Image>();
    }

    public void Show(MateData.Data mate)
    {
        this.mate = mate;

        txtName.text = this.mate.name;
        imgRabbit.sprite = this.mate.image;
        txtDesc.text = this.mate.desc;
        txtCooltime.text = GoogleDocsLocalization.Instance.Format("format_second", this.mate.cooltime);
        txtIncome.text = this.mate.income.ToString("N0");

        // Stars below mate.star are shown and the rest up to five are hidden: a star value of 3
        // shows stars 0-2 and hides 3-4.
        int i = 0;
        for (; i < this.mate.star; i++)
        {
            stars[i].gameObject.SetActive(true);
        }
        for (; i < 5; i++)
        {
            stars[i].gameObject.SetActive(false);
        }

        Show();

        waitCooltime = true;
        saveCooltime = 0f;

        // Owned mates (a count above 0) appear normally, and unowned ones show as a black
        // silhouette.
        imgRabbit.color = (UserData.Current.Mate[this.mate.index] > 0) ? Color.white : Color.black;
        // A MateSlot of -1 means the mate has no room. Otherwise the room label is one-based, so
        // slot 0 reads as room 1.
        imgRoom.SetActive(UserData.Current.MateSlot[this.mate.index] != -1);

        txtRoom.text = GoogleDocsLocalization.Instance.Format("room_number", UserData.Current.MateSlot[this.mate.index] + 1);

        UserDataManager.AddDoubleValueChangedHandler(UserData.Current.BabyTotal.GetKey(this.mate.index), OnBabyCountChanged);
        OnBabyCountChanged(UserData.Current.BabyTotal[this.mate.index]);
    }

    protected override void Close()
    {
        // The key is rebuilt from the mate stored by Show, so it matches the registration only
        // while that field still holds the subscribed mate.
        UserDataManager.RemoveDoubleValueChangedHandler(UserData.Current.BabyTotal.GetKey(mate.index), OnBabyCountChanged);

        base.Close();
    }

    void OnBabyCountChanged(double count)
    {
        // The count is shortened with a metric-prefix string before it is placed in the localized
        // text.
        txtTotal.text = GoogleDocsLocalization.Instance.Format("total_rabbit_count", count.ToMetricPrefixString());
    }
}
