/*
 * Runs a two-tab shop for obtaining mates. The gacha tab spends a ticket or gems, rolls a star
 * tier, records the mate and plays a chained fishing animation: AnimLine, then AnimShakeRod, then
 * AnimGet, then AnimResult. The mix tab fills three slots with same-star mates through MixSelect.
 * Mix charges a price by star, grants a random mate one tier higher, removes the three inputs and
 * plays AnimMixStart, then AnimRabbitMixShow, then AnimResult. Gacha and Mix set tab.interactable
 * to false, and AnimResult turns it back on. Close depends on that flag, so the popup cannot close
 * mid-animation. Both flows share the result panel and the mate field.
 */
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;

public class RabbitShopPopup : BasePopup
{
    /// <summary>
    /// Line length animated between LINE_START and LINE_END as the line drops and is reeled in.
    /// </summary>
    private const float LINE_START = 150f;

    private const float LINE_END = 400f;

    // Private Static Fields
    private static Vector2[] RABBITS_START =
    {
        new Vector2(-180f, -100f),
        new Vector2(15f, -140f),
        new Vector2(190f, -90f)
    };

    private static Vector2 RABBIT_END = new Vector2(0f, 50f);
    private static Vector2 RABBIT_HIDE = new Vector2(0f, -150f);

    private static int[] PRICE_MIX_COIN = { 88, 198, 348 };
    private static int[] PRICE_MIX_GEM = { 11, 15, 19 };

    /// <summary>
    /// Cumulative thresholds checked in order by Gacha. A coin roll below 0.8 gives tier 0, below
    /// 0.99 gives tier 1, and the rest gives tier 2.
    /// </summary>
    private static float[] GACHA_COIN = { 0.8f, 0.99f, 1f };
    /// <summary>
    /// The first threshold is 0, so gem rolls never land on tier 0; below 0.81 gives tier 1,
    /// otherwise tier 2.
    /// </summary>
    private static float[] GACHA_GEM = { 0f, 0.81f, 1f };

    public const int PRICE_GACHA_COIN = 396;
    private const int PRICE_GACHA_GEM = 22;
    public FastPool pool;
    public Transform tmGrid;

    // Private Fields
    private UIRabbitMixItem[] items;
    private bool idle = true;

    // Fishing Animation Settings
    public CanvasGroup tab;

    public GameObject[] panel;

    public RectTransform rtmRod;
    public RectTransform rtmLine;

    private float timeRod;
    private Vector3 angleRod;
    /// <summary>
    /// Frequency of the rod's idle sine sway; AnimShakeRod raises it to 30 for a while.
    /// </summary>
    private float rodSpeed = 1f;

    // Gacha
    public Text[] txtGachaPrice;

    public GameObject buttons, imgCarrot, rabbit;
    public Image[] imgRabbit;

    // Mix Animation Settings
    public Transform tmBack;

    public Transform tmFore;
    public WARabbitMix[] mixRabbits;
    public RectTransform rtmGround;
    public Image imgLight;

    // Mix
    public Text[] txtMixPrice;
    /// <summary>
    /// Three mix slots holding data references; a slot is null when empty.
    /// </summary>
    private MateData.Data[] mixSlots = new MateData.Data[3];

    // Result
    public CanvasGroup result;
    public Transform tmRabbit;

    public Text txtName;
    public Transform tmStars;
    public Text txtCount;
    public GameObject btnGacha, btnMix;
    public Text txtDesc;
    public GameObject newRabbit;
    private Image[] stars;

    // Gacha/Mix
    private bool isGacha;
    private MateData.Data mate;

    // Gacha GEM
    private int gachaGemCount,
        gachaGemPrice;

    public Text txtTicket;
    public GameObject[] imgSale;

    // Properties
    public static RabbitShopPopup Instance { get; private set; }

    // Unity Methods
    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        pool.Init(tmGrid);

        angleRod = rtmRod.localEulerAngles;

        stars = tmStars.GetComponentsInChildren<Image>();
    }

    protected override void Start()
    {
        base.Start();

        // Items are stored by mate data index. Mix and Deselect look items up by mate.index, so
        // they rely on that index matching the position here.
        items = new UIRabbitMixItem[DataManager.Mate.Count];

        for (var i = 0; i < DataManager.Mate.Count; i++)
        {
            items[i] = pool.FastInstantiate<UIRabbitMixItem>(tmGrid);
            items[i].Init(DataManager.Mate.GetData(i));
        }

        panel[1].SetActive(false);
        txtGachaPrice[1].text = txtGachaPrice[3].text = PRICE_GACHA_GEM.ToString();

        // OnDestroy removes this handler.
        UserDataManager.AddIntValueChangedHandler(UserData.KEY_GACHA_TICKET, OnTicketChanged);
    }

    private void OnDestroy()
    {
        UserDataManager.RemoveIntValueChangedHandler(UserData.KEY_GACHA_TICKET, OnTicketChanged);
    }

    private void OnTicketChanged(int ticket)
    {
        txtTicket.text = ticket.ToString("N0");
    }

    // Public Methods
    public override void Show()
    {
        base.Show();

        for (var i = 0; i < DataManager.Mate.Count; i++) items[i].Check();

        result.alpha = 0;
        result.interactable = false;
        result.blocksRaycasts = false;
        imgCarrot.SetActive(true);
        rabbit.SetActive(false);
        buttons.SetActive(true);

        // Empties the mix slots on every opening; gacha gem discounts also restart here.
        for (var i = 0; i < 3; i++)
        {
            mixSlots[i] = null;
            mixRabbits[i].Hide();
        }

        SetMixPrice(0);

        gachaGemCount = 0;
        UpdateGachaGemPrice();

        txtTicket.text = UserData.Current.GachaTicket.ToString("N0");
    }

    private void UpdateGachaGemPrice()
    {
        // Sale badges show once at least one discounted pull has happened.
        imgSale[0].SetActive(gachaGemCount > 0);
        imgSale[1].SetActive(gachaGemCount > 0);

        // The price drops by 2 per pull: 22, 20, 18, 16, 14, then 12 from the fifth pull on,
        // because the count stops at 5.
        gachaGemPrice = PRICE_GACHA_GEM - gachaGemCount * 2;
        txtGachaPrice[1].text = gachaGemPrice.ToString();
        txtGachaPrice[3].text = gachaGemPrice.ToString();
    }

    protected override void Update()
    {
        base.Update();

        // The rod swings between 13 and 17 degrees, faster as rodSpeed grows.
        angleRod.z = 15f + Mathf.Sin(Time.time * rodSpeed) * 2f;
        rtmRod.localEulerAngles = angleRod;
        // Reset every frame so the line keeps its world rotation whatever the rod's tilt.
        rtmLine.rotation = Quaternion.identity;
    }

    // Event Handlers
    public void OnBtnToggle(int index)
    {
        SoundManager.Instance.Play("button");

        panel[index].SetActive(true);
        // Index 0 shows panel 0 and hides panel 1; index 1 does the reverse.
        panel[(index + 1) % 2].SetActive(false);
        result.alpha = 0;
        result.interactable = false;
        result.blocksRaycasts = false;

        if (index == 1)
        {
            for (var i = 0; i < 3; i++)
            {
                mixSlots[i] = null;
                mixRabbits[i].AnchoredPosition = RABBITS_START[i];
                mixRabbits[i].Hide();
            }

            for (var i = 0; i < DataManager.Mate.Count; i++) items[i].Check();

            imgLight.color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            imgCarrot.SetActive(true);
            rabbit.SetActive(false);
        }
    }

    private void SetMixPrice(int star)
    {
        // Star 0 means no slot is filled, shown as a dash; star 2 shows 198 coins and 15 gems.
        if (star > 0)
        {
            txtMixPrice[0].text = PRICE_MIX_COIN[star - 1].ToString();
            txtMixPrice[1].text = PRICE_MIX_GEM[star - 1].ToString();
        }
        else
        {
            txtMixPrice[0].text = txtMixPrice[1].text = "-";
        }
    }

    public void OnBtnGachaCoin()
    {
        if (UserData.Current.GachaTicket < 1)
        {
            MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_ticket"));
            return;
        }

        // The ticket is spent before the roll, and the roll itself cannot fail.
        UserData.Current.GachaTicket--;

        Gacha(false);

        if (UITalk.Instance.Visible) UITalk.Instance.Hide();

        if (UIRabbitTalk.Instance.Visible) UIRabbitTalk.Instance.Hide();
    }

    public void OnBtnGachaGem()
    {
        if (UserData.Current.Gem < gachaGemPrice)
        {
            MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_gem"));
            return;
        }

        UserData.Current.Gem -= gachaGemPrice;

        // The count is raised before the price refresh, so this pull pays the old price and the
        // next pull sees the discount.
        if (gachaGemCount < 5) gachaGemCount++;

        UpdateGachaGemPrice();

        Gacha(true);
    }

    private void Gacha(bool gem)
    {
        isGacha = true;

        // Blocks tab switching and Close until AnimResult re-enables it.
        tab.interactable = false;

        result.alpha = 0;
        result.interactable = false;
        result.blocksRaycasts = false;

        buttons.SetActive(false);

        imgCarrot.SetActive(true);
        rabbit.SetActive(false);

        int star = 0;
        float percentage = Random.value;

        // Picks the first threshold above the roll. A coin roll of 0.95 fails 0.8, passes 0.99 and
        // gives star 1, which is passed on as tier 2.
        for (; star < 3; star++)
        {
            if (!gem && percentage < GACHA_COIN[star])
                break;
            else if (gem && percentage < GACHA_GEM[star]) break;
        }

        // During the tutorial the result is always mate data 1, whatever the roll.
        if (TutorialPopup.Instance.IsTutorial)
            mate = DataManager.Mate.GetData(1);
        else
            mate = DataManager.Mate.GetData(MateData.GetRandom(star + 1));

        imgRabbit[2].sprite = imgRabbit[0].sprite = mate.body;
        imgRabbit[0].SetNativeSize();
        imgRabbit[2].SetNativeSize();
        // Images 0 and 2 share the body sprite and position, and images 1 and 3 share the portrait
        // sprite.
        imgRabbit[0].rectTransform.anchoredPosition = imgRabbit[2].rectTransform.anchoredPosition = mate.gachaPos;

        imgRabbit[3].sprite = imgRabbit[1].sprite = mate.image;
        imgRabbit[1].SetNativeSize();
        imgRabbit[3].SetNativeSize();

        UserData.Current.Mate[mate.index]++;
        txtCount.text = UserData.Current.Mate[mate.index].ToString();
        // A count of exactly 1 means this mate was just obtained for the first time, so it shows
        // the new badge and rolls its price once.
        newRabbit.SetActive(UserData.Current.Mate[mate.index] == 1);
        if (UserData.Current.Mate[mate.index] == 1)
            UserData.Current.MatePrice[mate.index] = Random.Range(mate.min, mate.max);
        txtName.text = mate.name;
        txtDesc.text = GoogleDocsLocalization.Instance.Format("popup_rabbit_desc", mate.income, mate.cooltime);

        // Lights the first mate.star star images and hides the rest up to five.
        for (var i = 0; i < mate.star; i++) stars[i].gameObject.SetActive(true);

        for (var i = mate.star; i < 5; i++) stars[i].gameObject.SetActive(false);

        Timing.RunCoroutine(AnimLine());

        UserData.Current.QuestCount[(int)Quest.eQuest.Gacha]++;
    }

    // Animations
    private IEnumerator<float> AnimLine()
    {
        float time = 0f;
        float duration = 1f;

        var size = rtmLine.sizeDelta;

        while (time < duration)
        {
            yield return 0f;
            time += Time.deltaTime;

            // Grows the line from 150 to 400 over one second; a frame overshooting the time is
            // clamped by Lerp.
            size.y = Mathf.Lerp(LINE_START, LINE_END, time / duration);
            rtmLine.sizeDelta = size;
        }

        Timing.RunCoroutine(AnimShakeRod());
    }

    private IEnumerator<float> AnimShakeRod()
    {
        yield return Timing.WaitForSeconds(0.5f);

        float time = 0f;
        float duration = 0.5f;

        while (time < duration)
        {
            yield return 0f;
            time += Time.deltaTime;

            // Spins the rod's sway up from 1 to 30 over half a second.
            rodSpeed = Mathf.Lerp(1f, 30f, time / duration);
        }

        yield return Timing.WaitForSeconds(1f);

        // time starts at about 0.5 and counts back down, so the same Lerp eases the speed from 30
        // back to 1.
        while (time > 0f)
        {
            yield return 0f;
            time -= Time.deltaTime;

            rodSpeed = Mathf.Lerp(1f, 30f, time / duration);
        }

        rodSpeed = 1f;

        Timing.RunCoroutine(AnimGet());
    }

    private IEnumerator<float> AnimGet()
    {
        SoundManager.Instance.Play("fishing");

        // The carrot bait is swapped for the caught rabbit before the line is reeled in.
        imgCarrot.SetActive(false);
        rabbit.SetActive(true);

        float time = 0f;
        float duration = 0.2f;

        var size = rtmLine.sizeDelta;

        while (time < duration)
        {
            yield return 0f;
            time += Time.deltaTime;

            size.y = Mathf.Lerp(LINE_END, LINE_START, time / duration);
            rtmLine.sizeDelta = size;
        }

        Timing.RunCoroutine(AnimResult());
    }

    private IEnumerator<float> AnimResult()
    {
        SoundManager.Instance.Play("rabbit_result");

        btnGacha.SetActive(false);
        btnMix.SetActive(false);

        float time = 0f;
        float duration = 0.5f;

        tmRabbit.localScale = Vector3.one * 0.5f;

        while (time < duration)
        {
            yield return 0f;
            time += Time.deltaTime;

            // Ease-out curve: t rises quickly at first and reaches 1 at the end of the half
            // second.
            float t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);

            result.alpha = t;
            tmRabbit.localScale = Vector3.one * Mathf.Lerp(0.5f, 1f, t);
        }

        result.interactable = true;
        result.blocksRaycasts = true;

        // Only the button matching the flow that produced this result is shown.
        if (isGacha)
            btnGacha.SetActive(true);
        else
            btnMix.SetActive(true);

        buttons.SetActive(true);
        tab.interactable = true;

        // Mix Graphic Clean
        for (var i = 0; i < 3; i++)
        {
            mixRabbits[i].transform.SetParent(tmFore);
            mixRabbits[i].AnchoredPosition = RABBITS_START[i];
            mixRabbits[i].Hide();

            imgLight.color = new Color(1f, 1f, 1f, 0f);
        }

        // Runs after both gacha and mix results.
        TutorialPopup.Instance.WakeUp();
    }

    public bool MixSelect(MateData.Data mix)
    {
        var empty = -1;
        var star = 0;

        // Scans every slot. Re-selecting a mate already in a slot removes it, occupied slots
        // record their star, and the first empty slot is remembered.
        for (var i = 0; i < 3; i++)
            if (mixSlots[i] == mix)
            {
                mixRabbits[i].Hide();
                mixSlots[i] = null;

                // True only when all three slots are null, which resets the price display.
                if (mixSlots[0] == mixSlots[1] && mixSlots[1] == mixSlots[2] && mixSlots[2] == null) SetMixPrice(0);

                return false;
            }
            else if (mixSlots[i] != null)
            {
                star = mixSlots[i].star;
            }
            else if (mixSlots[i] == null && empty == -1)
            {
                empty = i;
            }

        if (empty != -1)
        {
            // Blocks mixing different stars. For example, with a 2-star mate in slot 0, picking a
            // 3-star mate shows the message and returns false.
            if (star != 0 && star != mix.star)
            {
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("popup_rabbit_mix_same_star"));
                return false;
            }

            mixSlots[empty] = mix;
            mixRabbits[empty].Init(mix.index);
            mixRabbits[empty].Show();

            SetMixPrice(mix.star);

            return true;
        }

        // Returns false when all three slots are full.
        return false;
    }

    public void OnBtnMixCoin()
    {
        Mix(false);
    }

    public void OnBtnMixGem()
    {
        Mix(true);
    }

    private void Mix(bool gem)
    {
        // Check
        if (mixSlots[0] == null || mixSlots[1] == null || mixSlots[2] == null)
            return;

        if (gem)
        {
            // All slots share one star through MixSelect, so slot 0's star prices the mix; 3 stars
            // cost 19 gems or 348 coins.
            if (UserData.Current.Gem < PRICE_MIX_GEM[mixSlots[0].star - 1])
            {
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_gem"));
                return;
            }

            UserData.Current.Gem -= PRICE_MIX_GEM[mixSlots[0].star - 1];
        }
        else
        {
            if (UserData.Current.Coin < PRICE_MIX_COIN[mixSlots[0].star - 1])
            {
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
                return;
            }

            UserData.Current.Coin -= PRICE_MIX_COIN[mixSlots[0].star - 1];
        }

        isGacha = false;

        result.alpha = 0;
        result.interactable = false;
        result.blocksRaycasts = false;

        tab.interactable = false;

        // The result comes from the tier one above the inputs' star.
        mate = DataManager.Mate.GetData(MateData.GetRandom(mixSlots[0].star + 1));

        imgRabbit[2].sprite = imgRabbit[0].sprite = mate.body;
        imgRabbit[0].SetNativeSize();
        imgRabbit[2].SetNativeSize();
        imgRabbit[0].rectTransform.anchoredPosition = imgRabbit[2].rectTransform.anchoredPosition = mate.gachaPos;

        imgRabbit[3].sprite = imgRabbit[1].sprite = mate.image;
        imgRabbit[1].SetNativeSize();
        imgRabbit[3].SetNativeSize();

        UserData.Current.Mate[mate.index]++;
        txtCount.text = UserData.Current.Mate[mate.index].ToString();
        // The new badge and first-time price are decided before the inputs are removed.
        newRabbit.SetActive(UserData.Current.Mate[mate.index] == 1);
        if (UserData.Current.Mate[mate.index] == 1)
            UserData.Current.MatePrice[mate.index] = Random.Range(mate.min, mate.max);
        txtName.text = mate.name;
        txtDesc.text = GoogleDocsLocalization.Instance.Format("popup_rabbit_desc", mate.income, mate.cooltime);

        for (var i = 0; i < mate.star; i++) stars[i].gameObject.SetActive(true);

        for (var i = mate.star; i < 5; i++) stars[i].gameObject.SetActive(false);

        // Each input mate's owned count drops by one.
        UserData.Current.Mate[mixSlots[0].index]--;
        UserData.Current.Mate[mixSlots[1].index]--;
        UserData.Current.Mate[mixSlots[2].index]--;

        // Refreshes each input's list item before clearing its slot, then refreshes the result's
        // item.
        for (var i = 0; i < 3; i++)
        {
            items[mixSlots[i].index].Check();
            mixSlots[i] = null;
        }

        items[mate.index].Check();

        Timing.RunCoroutine(AnimMixStart());

        UserData.Current.QuestCount[5]++;
    }

    private IEnumerator<float> AnimMixStart()
    {
        SoundManager.Instance.Play("rabbit_mix");

        // The first two figures run unawaited; only the third is awaited, and all three use the
        // same 0.5 second timing.
        for (var i = 0; i < 2; i++) Timing.RunCoroutine(AnimRabbitMix(mixRabbits[i], RABBITS_START[i]));

        yield return Timing.WaitUntilDone(Timing.RunCoroutine(AnimRabbitMix(mixRabbits[2], RABBITS_START[2])));

        var color = imgLight.color;
        color.a = 0f;

        // Twenty steps of 0.05 seconds shake the ground by up to 5 units and raise the light's
        // alpha by 0.05 each, reaching 1 after about a second.
        for (var i = 0; i < 20; i++)
        {
            yield return Timing.WaitForSeconds(0.05f);

            rtmGround.anchoredPosition = new Vector2(Random.Range(-5f, 5f), Random.Range(-5f, 5f));

            color.a += 0.05f;
            imgLight.color = color;
        }

        rtmGround.anchoredPosition = Vector2.zero;

        yield return Timing.WaitForSeconds(0.2f);

        // The first mix figure is reused to present the result.
        Timing.RunCoroutine(AnimRabbitMixShow(mixRabbits[0]));
    }

    private IEnumerator<float> AnimRabbitMix(WARabbitMix rabbit, Vector2 start)
    {
        float time = 0f;
        float duration = 0.5f;

        while (time < duration)
        {
            yield return 0f;
            time += Time.deltaTime;

            rabbit.AnchoredPosition = Vector2.Lerp(start, RABBIT_END, Mathf.Sin(time / duration * 0.5f * Mathf.PI));
        }

        // Reparenting under tmBack between the two moves places the figure in the back layer
        // before it drops to RABBIT_HIDE.
        rabbit.transform.SetParent(tmBack);

        time = 0f;

        while (time < duration)
        {
            yield return 0f;
            time += Time.deltaTime;

            rabbit.AnchoredPosition =
                Vector2.Lerp(RABBIT_END, RABBIT_HIDE, Mathf.Sin(time / duration * 0.5f * Mathf.PI));
        }
    }

    private IEnumerator<float> AnimRabbitMixShow(WARabbitMix rabbit)
    {
        // Repoints the figure at the mate just produced by Mix.
        rabbit.Init(mate.index);

        float time = 0f;
        float duration = 0.5f;

        while (time < duration)
        {
            yield return 0f;
            time += Time.deltaTime;

            rabbit.AnchoredPosition =
                Vector2.Lerp(RABBIT_HIDE, RABBIT_END, Mathf.Sin(time / duration * 0.5f * Mathf.PI));
        }

        // Moves the figure to the front layer before its second move.
        rabbit.transform.SetParent(tmFore);

        time = 0f;

        while (time < duration)
        {
            yield return 0f;
            time += Time.deltaTime;

            rabbit.AnchoredPosition =
                Vector2.Lerp(RABBIT_END, RABBIT_HIDE, Mathf.Sin(time / duration * 0.5f * Mathf.PI));
        }

        rabbit.AnchoredPosition = RABBIT_HIDE;

        Timing.RunCoroutine(AnimResult());
    }

    public void Deselect(int index)
    {
        // Routes through the item's own click handler, with index as the mate data index.
        items[index].OnBtnClick();
    }

    protected override void Close()
    {
        // tab.interactable is false while a gacha or mix animation runs, so closing is ignored
        // until AnimResult finishes.
        if (tab.interactable)
        {
            base.Close();
        }
    }
}
