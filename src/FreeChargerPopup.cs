/*
 * Shows two free-gem offerwall slots: slot 0 is backed by TapjoyHandler and slot 1 by
 * IgaworksManager, and each slot has a pending coin count that can be claimed as gems. The coin
 * setters keep the count, the claim button's interactable state and the localized label in step,
 * so every change should go through them. Show reads the TapjoyHandler balance, zeroes slot 1 and
 * asks IgaworksManager to update rewards. The buttons then either open an offerwall or spend the
 * pending coins. A loading spinner is shown while the slot 0 offerwall is open, and Update turns
 * it in steps.
 */
using UnityEngine;
using UnityEngine.UI;
using SoldeFen;

public class FreeChargerPopup : BasePopup
{
    private const float INTERVAL = 0.1f;

    public RectTransform tmBox;
    public Button[] btnCharger;
    public Button[] btnCoin;
    public Text[] txtCoin;
    public RectTransform rtmLoading;

    /// <summary>
    /// Slot 0 holds the TapjoyCoin value and slot 1 the AdPopcornCoin value; btnCoin and txtCoin
    /// are indexed the same way.
    /// </summary>
    private int[] coin = new int[2];
    private float timeLoading;

    public static FreeChargerPopup Instance { get; private set; }

    public int TapjoyCoin
    {
        get
        {
            return this.coin[0];
        }
        set
        {
            this.coin[0] = value;
            this.btnCoin[0].interactable = this.coin[0] > 0;
            // The format string receives the same count for both of its arguments.
            this.txtCoin[0].text = string.Format(GoogleDocsLocalization.Instance.Get("free_gem_charger_change"), this.coin[0], this.coin[0]);
        }
    }

    public int AdPopcornCoinTotal { get; set; }

    public int AdPopcornCoin
    {
        get
        {
            return this.coin[1];
        }
        set
        {
            this.coin[1] = value;
            this.btnCoin[1].interactable = this.coin[1] > 0;
            // Unlike slot 0, this label pairs the running total with the pending count, so
            // AdPopcornCoinTotal should be set before this setter runs.
            this.txtCoin[1].text = string.Format(GoogleDocsLocalization.Instance.Get("free_gem_charger_change"), this.AdPopcornCoinTotal, this.coin[1]);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        // The box height is fixed at 440 and slot 1's buttons are hidden.
        var sizeDelta = this.tmBox.sizeDelta;
        sizeDelta.y = 440f;
        this.tmBox.sizeDelta = sizeDelta;

        this.btnCharger[1].gameObject.SetActive( false );
        this.btnCoin[1].gameObject.SetActive( false );
    }

    protected override void Start()
    {
        base.Start();

        // Each balance that Init reports goes through the setter, so the label and button follow
        // it.
        TapjoyHandler.Instance.Init( (int balance) => {this.TapjoyCoin = balance;} );
    }

    protected override void Update()
    {
        base.Update();

        //UI Rotate
        timeLoading += Time.deltaTime;
        // The spinner moves at most one 30-degree step per frame, and any excess time carries
        // over; a 0.25 s frame steps once and keeps 0.15 s for the next frame.
        if( timeLoading > INTERVAL ) {
            timeLoading -= INTERVAL;
            this.rtmLoading.localEulerAngles = new Vector3( 0f, 0f, this.rtmLoading.localEulerAngles.z + 30f );
        }
    }

    public override void Show()
    {
        base.Show();

        this.TapjoyCoin = TapjoyHandler.Instance.Balance;

        // Slot 1 is zeroed first, which keeps its claim button disabled until a new value is set.
        this.AdPopcornCoin = 0;
        IgaworksManager.Instance.UpdateReward();

        this.rtmLoading.gameObject.SetActive( false );
    }

    public void OnBtnFreeCoin( int index )
    {
        switch( index ) {
        case 0:
            TapjoyHandler.Instance.ShowOfferwall();
            this.rtmLoading.gameObject.SetActive( true );
            break;
        case 1:
            IgaworksManager.Offerwall();
            break;
        }
    }

    public void OnBtnGetCoin( int index )
    {
        switch( index ) {
        case 0:
            if( this.TapjoyCoin > 0 ) {
                // This spends the whole current balance. The callback adds the granted amount to
                // gems and rereads the balance, which runs the setter again.
                TapjoyHandler.Instance.Spend( this.TapjoyCoin, ( int amount ) => {
                    UserData.Current.Gem += amount;
                    this.TapjoyCoin = TapjoyHandler.Instance.Balance;
                    MessagePopup.Show( GoogleDocsLocalization.Instance.Format( "noti_gem_reward", amount ) );
                } );
            } else {
                TapjoyHandler.Instance.ShowOfferwall();
                this.rtmLoading.gameObject.SetActive( true );
            }
            break;
        case 1:
            if( this.AdPopcornCoin > 0 ) {
                IgaworksManager.Instance.GetReward();
            } else {
                IgaworksManager.Offerwall();
            }
            break;
        }

        // Both branches disable the claim button at once, which blocks a second press until a
        // setter enables it again.
        this.btnCoin[index].interactable = false;
    }
}
