/*
 * Plays the level-up celebration. Show draws the new level as up to three digit sprites, fills a
 * horizontal list with the items registered for that level, refills energy and starts AnimLevel.
 * The items come from a static table that AddLevelUpData fills per level while skipping duplicate
 * names. Awake hooks Show to UserData's level-change event and OnDestroy unhooks it. AnimLevel
 * grows the digits in and moves the banner down, then turns the TweenScale back on and wakes the
 * tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using MovementEffects;

public class LevelUpPopup : BasePopup
{
    public Sprite[] texLevel;
    public Image imgLevelup;
    private RectTransform rtmLevelUp;
    public RectTransform rtmLevel;
    private TweenScale tweenLevel;
    public Image[] imgLevel;

    public ScrollRect listUnlock;
    public Transform tmGrid;
    public FastPool pool;

    private int currentLevelup;
    private float timeLevelup;
    private const float TIME_LEVEL_UP_INTERVAL = 0.3f;

    public static LevelUpPopup Instance { get; private set; }

    /// <summary>
    /// The table is static, so entries added before any popup exists are kept and used when the
    /// popup is shown.
    /// </summary>
    private static Dictionary<int, List<UILevelUpItem.Data>> dataLevelUp = new Dictionary<int, List<UILevelUpItem.Data>>();
    private List<UILevelUpItem> items = new List<UILevelUpItem>();

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        this.animate = false;
        // rtmLevel must carry a TweenScale; AnimLevel turns it off while it runs and back on at
        // the end.
        this.tweenLevel = this.rtmLevel.GetComponent<TweenScale>();
        this.rtmLevelUp = this.imgLevelup.rectTransform;
        this.pool.Init( this.tmGrid );

        // Shown whenever the level changes (UserData.Level fires onLevelChanged).
        UserData.Current.onLevelChanged += OnLevelChanged;
    }

    void OnLevelChanged(int level)
    {
        Show();
    }

    void OnDestroy()
    {
        UserData.Current.onLevelChanged -= OnLevelChanged;
    }

    protected override void Update()
    {
        base.Update();

        this.timeLevelup += Time.deltaTime;
        if( this.timeLevelup >= TIME_LEVEL_UP_INTERVAL ) {
            this.timeLevelup -= TIME_LEVEL_UP_INTERVAL;
        }
    }

    public override void Show()
    {
        //현재 레벨
        int iLevel = UserData.Current.Level;

        // Digits are taken from the level; 123 gives ones 3, tens 2 and hundreds 1, each used as
        // an index into texLevel.
        this.imgLevel[0].sprite = this.texLevel[iLevel%10];
        int second = (iLevel/10)%10;
        // The tens digit shows when it is nonzero or when the level is above 10, so 105 shows all
        // three digits while 5 shows only one.
        this.imgLevel[1].gameObject.SetActive( second != 0 || iLevel > 10 );
        this.imgLevel[1].sprite = this.texLevel[second];
        int third = (iLevel/100);
        this.imgLevel[2].gameObject.SetActive( third != 0 );
        this.imgLevel[2].sprite = this.texLevel[third];

        int count = this.items.Count;
        for( int f=0; f<count; ++f ) {
            this.pool.FastDestroy( this.items[f] );
        }
        this.items.Clear();
        List<UILevelUpItem.Data> datas;
        // A level with no registered items leaves the list empty.
        if( LevelUpPopup.dataLevelUp.TryGetValue( UserData.Current.Level, out datas ) ) {
            count = datas.Count;
            for( int f=0; f<count; ++f ) {
                UILevelUpItem item = this.pool.FastInstantiate<UILevelUpItem>(this.tmGrid);
                item.Init( datas[f] );
                this.items.Add( item );
            }
        }

        this.listUnlock.horizontalNormalizedPosition = 0f;

        // base.Show runs only after the digits and list are filled.
        base.Show();

        //에너지 회복
        UserData.Current.Energy = UserData.Current.EnergyMax;
        UserData.Current.Dirty = 1f;

        SoundManager.Instance.Play("levelup");

        //효과
        Timing.RunCoroutine( AnimLevel() );
    }

    private IEnumerator<float> AnimLevel()
    {
        this.tweenLevel.enabled = false;

        float time = 0f;
        float duration = 1f;
        var orig = Vector3.zero;
        var dest = Vector3.one * 1.5f;
        var pos = this.rtmLevelUp.anchoredPosition;
        while( time < duration ) {
            yield return 0f;
            time += Time.deltaTime;
            // Sine easing over a quarter period makes t rise fast and then slow down; at half the
            // duration t is about 0.71.
            float t = Mathf.Sin(time/duration*Mathf.PI*0.5f);
            this.rtmLevel.localScale = Vector3.Lerp( orig, dest, t );
            // In the first phase the banner drops from y 700 to 450 while the digits grow from 0
            // to 1.5 times their size.
            pos.y = Mathf.Lerp( 700f, 450f, t );
            this.rtmLevelUp.anchoredPosition = pos;
        }
        // The second phase takes 0.5 s: the digits shrink from 1.5 back to 1 and the banner moves
        // from 450 to 150.
        time = 0f;
        duration = 0.5f;
        orig = dest;
        dest = Vector3.one;
        while( time < duration ) {
            yield return 0f;
            time += Time.deltaTime;
            float t = Mathf.Sin(time/duration*Mathf.PI*0.5f);
            this.rtmLevel.localScale = Vector3.Lerp( orig, dest, t );
            pos.y = Mathf.Lerp( 450f, 150f, t );
            this.rtmLevelUp.anchoredPosition = pos;
        }

        this.tweenLevel.enabled = true;

        //튜토
        TutorialPopup.Instance.WakeUp();
    }

    public static void AddLevelUpData( int level, UILevelUpItem.Data data )
    {
        // The level's list is created on first use.
        if( !LevelUpPopup.dataLevelUp.ContainsKey( level ) ) {
            LevelUpPopup.dataLevelUp.Add( level, new List<UILevelUpItem.Data>() );
        }

        var list = LevelUpPopup.dataLevelUp[level];
        int count = list.Count;
        bool bFound = false;
        for( int f=0; f<count; ++f ) {
            // Duplicates are checked by name within one level only, so an entry whose name is
            // already listed there is dropped, but the same name may appear under other levels.
            if( list[f].name == data.name ) {
                bFound = true;
                break;
            }
        }
        if( !bFound ) {
            list.Add( data );
        }
    }

    public override void OnBtnOK()
    {
        base.OnBtnOK();
    }
}
