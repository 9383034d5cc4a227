/*
 * Shows one rabbit's details and keeps its total-count text current. Show(data) subscribes
 * OnCountChanged to that count's key and Close unsubscribes with the same key, so Data must stay
 * unchanged between the two calls.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class MateInfoPopup : BasePopup
{
    public static MateInfoPopup Instance { get; private set; }

    public Image imgRabbit;
    public Text txtName;
    public Text txtDesc;
    public Text txtRabbitDesc;
    public Text txtAd;
    public Button btnAd;

    public RabbitData.Data Data { get; private set; }

    private float saveCooltime;
    private int adBonus;

    private bool waitCooltime = true;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    public void Show( RabbitData.Data data )
    {
        this.Data = data;
        this.txtName.text = this.Data.name;
        this.imgRabbit.sprite = this.Data.image;
        // The count is shortened with Utils.ToMetricPrefixString before it is placed into the
        // localized text.
        this.txtDesc.text = GoogleDocsLocalization.Instance.Format( "total_rabbit_count", Utils.ToMetricPrefixString( UserData.Current.BabyTotal[this.Data.index] ) );
        this.txtRabbitDesc.text = this.Data.desc;
        // The subscription is made before base Show; Close reuses Data to find the same key.
        UserDataManager.AddDoubleValueChangedHandler( UserData.Current.BabyTotal.GetKey(this.Data.index), OnCountChanged );

        this.Show();

        this.waitCooltime = true;
        this.saveCooltime = 0f;
    }

    protected override void Close()
    {
        base.Close();

        UserDataManager.RemoveDoubleValueChangedHandler( UserData.Current.BabyTotal.GetKey(this.Data.index), OnCountChanged );
    }

    private void OnCountChanged( double count )
    {
        // The handler's argument is not used; the text rereads the current value from UserData.
        this.txtDesc.text = GoogleDocsLocalization.Instance.Format( "total_rabbit_count", Utils.ToMetricPrefixString( UserData.Current.BabyTotal[this.Data.index] ) );
    }
}
