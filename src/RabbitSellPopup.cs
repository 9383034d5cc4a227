/*
 * Runs a sell-for-coins card game. Show builds three offers from the player's current rabbit count
 * and shuffles a private card order. OnBtnSell takes the rabbits and starts the card shuffle.
 * ShuffleFinished opens selection, SelectCard hands out one card value, and CardSelected turns the
 * card's percentage into coins. A paid or ad-backed retry allows one more pick with the same card
 * order. OnBtnOK pays the coins and returns State to Idle, which is the only state in which Close
 * works.
 */
using SoldeFen;
using UnityEngine;
using UnityEngine.UI;

public class RabbitSellPopup : BasePopup
{
    /// <summary>
    /// Gem cost of one paid retry, checked and deducted in OnBtnRetry.
    /// </summary>
    private const int PRICE_GEM = 5;

    // Public Fields
    public GameObject[] buttons;
    public Text[] txtRabbits;
    public Text txtRabbitCount;
    public Transform tmGrid;

    // Private Fields
    private UIRabbitSellItem[] items;

    public Text txtCoins;
    private double coins;
    private float percentage;
    private int tryCount;

    public Button[] btnRetry;
    /// <summary>
    /// Upgrade overwrites entries of this static array in place, so once a flag is set the new
    /// value stays for every instance for the rest of the run.
    /// </summary>
    public static float[] SELL_PERCENTAGE = { 0.1f, 0.5f, 1f, 2f, 3f, 5f };

    public static float[] SELL_PERCENTAGE_UPGRADE = { 10f, 20f, 30f, 40f, 50f, 100f };
    /// <summary>
    /// Fractions behind the three offers; 1000 rabbits gives offers of 200, 500 and 1000.
    /// </summary>
    private static float[] RABBIT_PERCENTAGE = { 0.2f, 0.5f, 1f };
    private readonly double[] offers = new double[3];
    private UserDataManager.OnDoubleValueChanged onRabbitChanged;

    // Private Fields
    private readonly int[] cards = { 0, 1, 2, 3, 4, 5 };

    // Properties
    public static RabbitSellPopup Instance { get; private set; }

    public eState State { get; private set; }

    public double Rabbits { get; private set; }

    // Unity Methods
    protected override void Awake()
    {
        base.Awake();

        Instance = this;
        items = tmGrid.GetComponentsInChildren<UIRabbitSellItem>();
    }

    void OnDestroy()
    {
        UserDataManager.RemoveDoubleValueChangedHandler(UserData.KEY_RABBIT, onRabbitChanged);
    }

    protected override void Start()
    {
        base.Start();

        // Keeps the offer texts in step with rabbit changes, but only while idle. The lambda is
        // kept in a field so OnDestroy can remove the same delegate.
        UserDataManager.AddDoubleValueChangedHandler(UserData.KEY_RABBIT, onRabbitChanged = value =>
        {
            if (State == eState.Idle)
            {
                for (var i = 0; i < txtRabbits.Length; i++)
                {
                    offers[i] = value * RABBIT_PERCENTAGE[i];
                    txtRabbits[i].text = GoogleDocsLocalization.Instance.Format(
                        "rabbit_count",
                        SoldeFen.Utils.ToMetricPrefixString(offers[i])
                    );
                }
            }
        });

        // A 1080x1920 screen gives 0.5625 / 0.5625 = 1; a 1536x2048 screen gives 0.5625 / 0.75 =
        // 0.75.
        scale = 0.5625f / ((float) Screen.width / Screen.height);
    }

    public override void Show()
    {
        // Offers are recomputed only if the popup was already idle; State is then forced to Idle
        // in every case.
        if (State == eState.Idle)
        {
            for (var i = 0; i < txtRabbits.Length; i++)
            {
                offers[i] = UserData.Current.Rabbit * RABBIT_PERCENTAGE[i];
                txtRabbits[i].text = GoogleDocsLocalization.Instance.Format(
                    "rabbit_count",
                    SoldeFen.Utils.ToMetricPrefixString(offers[i])
                );
            }
        }
        State = eState.Idle;

        Upgrade();

        for (var i = 0; i < items.Length; i++) items[i].Init(i);

        txtRabbitCount.text = string.Empty;
        txtCoins.text = GoogleDocsLocalization.Instance.Get("rabbit_sell_popup_rabbit_count");
        buttons[0].SetActive(true);
        buttons[1].SetActive(false);

        // Reordered once per Show; Retry reuses this order.
        SoldeFen.Utils.RandomizeBuiltinArray(cards);

        tryCount = 0;
        btnRetry[0].interactable = true;
        btnRetry[1].interactable = true;

        SSingleton<AdMob>.Instance.LoadInterstitial(0);

        base.Show();
        HUDPanel.Instance.handRabbit.SetActive(false);
    }

    protected override void Close()
    {
        // Closing is ignored while a round is in progress.
        if (State != eState.Idle) return;
        base.Close();
    }

    public void OnBtnSell(int index)
    {
        // Offers under 10 are refused before anything is deducted; with 40 rabbits the 20% offer
        // of 8 is rejected.
        if (offers[index] < 10)
        {
            MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_not_enough_rabbit_to_launch"));
            return;
        }

        Shuffle();

        Rabbits = offers[index];
        buttons[0].SetActive(false);
        txtRabbitCount.text = GoogleDocsLocalization.Instance.Format(
            "rabbit_count",
            SoldeFen.Utils.ToMetricPrefixString(Rabbits)
        );
        // Rabbits leave the balance here, while coins are paid only in OnBtnOK.
        UserData.Current.Rabbit -= Rabbits;
    }

    private void Shuffle()
    {
        if (UIRabbitSellItem.Selected != null) UIRabbitSellItem.Selected.imgLight.SetActive(false);

        txtCoins.text = string.Empty;
        // The first sell makes this 1, and a retry makes it 2.
        tryCount++;
        txtRabbitCount.gameObject.SetActive(true);
        buttons[1].SetActive(false);
        State = eState.Shuffle;
        for (var i = 0; i < items.Length; i++) MovementEffects.Timing.RunCoroutine(items[i].CloseCard());
    }

    private void Retry()
    {
        if (UIRabbitSellItem.Selected != null) UIRabbitSellItem.Selected.imgLight.SetActive(false);

        txtCoins.text = string.Empty;
        tryCount++;
        txtRabbitCount.gameObject.SetActive(true);
        buttons[1].SetActive(false);
        // Unlike Shuffle, this skips the card-closing coroutines and goes straight to Select.
        State = eState.Select;
        txtCoins.text = GoogleDocsLocalization.Instance.Get("rabbit_sell_popup_select");
    }

    public void ShuffleFinished()
    {
        State = eState.Select;
        txtCoins.text = GoogleDocsLocalization.Instance.Get("rabbit_sell_popup_select");
    }

    public int SelectCard(int index)
    {
        // Only one pick is accepted per Select phase; other states get -1.
        if (State == eState.Select)
        {
            State = eState.Result;
            return cards[index];
        }

        return -1;
    }

    public void CardSelected(float percentage)
    {
        txtRabbitCount.gameObject.SetActive(false);
        buttons[1].SetActive(true);
        this.percentage = percentage;
        // 500 rabbits on a card of 2 gives 1000 coins.
        coins = Rabbits * this.percentage;

        // Only the first pick offers a retry; after a retry both retry buttons are disabled, so a
        // round has at most one retry.
        if (tryCount == 1)
            txtCoins.text = GoogleDocsLocalization.Instance.Format(
                "rabbit_sell_popup_coin_retry",
                SoldeFen.Utils.ToMetricPrefixString(coins)
            );
        else
        {
            txtCoins.text = GoogleDocsLocalization.Instance.Format(
                "rabbit_sell_popup_coin",
                SoldeFen.Utils.ToMetricPrefixString(coins)
            );
            btnRetry[0].interactable = false;
            btnRetry[1].interactable = false;
        }
    }

    public void OnBtnRetry(int index)
    {
        if (index == 0)
        {
            if (UserData.Current.Gem < PRICE_GEM)
            {
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_gem"));
                return;
            }

            UserData.Current.Gem -= PRICE_GEM;
            buttons[1].SetActive(false);

            Retry();
        }
        else if (index == 1)
            AdsManager.Instance.Show(() =>
            {
                buttons[1].SetActive(false);
                Retry();
            });
    }

    public override void OnBtnOK()
    {
        UserData.Current.Coin += coins;
        RewardPopup.Instance.Show(StorePopup.Instance.texCoins[5],
            GoogleDocsLocalization.Instance.Format(
                "message_reward_coin",
                SoldeFen.Utils.ToMetricPrefixString(coins)
            ), true);
        coins = 0;

        State = eState.Idle;
        base.OnBtnOK();

        // An interstitial is shown only after a first-try result whose percentage lies strictly
        // between 1 and 10.
        if (tryCount == 1 && percentage > 1f && percentage < 10f)
            SSingleton<AdMob>.Instance.ShowInterstitial(0, null);
    }

    public void Upgrade()
    {
        // Show calls this on every opening, so newly bought upgrades apply from the next round.
        for (var i = 0; i < SELL_PERCENTAGE.Length; i++)
            if (UserData.Current.RabbitSellUpgrade[i])
                SELL_PERCENTAGE[i] = SELL_PERCENTAGE_UPGRADE[i];
    }

    // Nested Types
    public enum eState
    {
        Idle,
        Shuffle,
        Select,
        Result
    }
}
