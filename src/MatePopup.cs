/*
 * Runs a dating minigame between two rabbits for a room. Show(room) fills the profile card, resets
 * both mates and the buttons, and shows the front face. OnBtnDate stores the success rate and
 * starts a chain of coroutines: the card flips to the date face, the mates walk toward each other,
 * and after 2.7 s AnimDateEnd rolls against the rate. On success a baby is added to the room; on
 * failure one mate walks off. The result image then fades in. OnChat adds a bubble from each of
 * two pools and scrolls the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using SoldeFen;

public class MatePopup : BasePopup
{
    /// <summary>
    /// Chance of success, compared against Random.value in AnimDateEnd.
    /// </summary>
    float rate;

    UIRoomItem room;

    public GameObject[] prefabs;

    public Sprite[] texResults;
    public RawImage imgProfile;
    public Text txtName;
    public Text txtEmail;
    public Text txtId;
    public RectTransform rtmProfile;
    public RectTransform rtmDate;
    public RectTransform tmChat;
    public Scrollbar scrollBar;
    public WARabbitMate[] mates;
    public Image imgResult;
    public ParticleSystem particleHeart;
    public GameObject[] buttons;

    /// <summary>
    /// Indexes 0 and 1 pair with prefabs and listChats; each pool provides one bubble style.
    /// </summary>
    private FastPool[] pools = new FastPool[2];
    private List<Transform>[] listChats = new List<Transform>[2];

    public static MatePopup Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        for( int f=0; f<2; ++f ) {
            this.pools[f] = FastPoolManager.GetPool( this.prefabs[f], true );
            this.listChats[f] = new List<Transform>();
            this.prefabs[f].SetActive( false );
        }
    }

    public void Show( UIRoomItem room )
    {
        this.room = room;
        this.imgProfile.texture = this.room.Profile.ImageLarge;
        this.txtName.text = this.room.Profile.Name;
        this.txtEmail.text = this.room.Profile.Email;
        this.txtId.text = this.room.Profile.ID;

        this.imgResult.gameObject.SetActive( false );
        this.particleHeart.Stop();
        this.buttons[0].SetActive( true );
        this.buttons[1].SetActive( false );

        // The card reset runs after base Show, so the card starts on the profile face with no
        // rotation.
        this.Show();

        {
            this.rtmProfile.gameObject.SetActive( true );
            this.rtmDate.gameObject.SetActive( false );
            this.rtmProfile.localEulerAngles = new Vector3( 0f, 0f, 0f );
            // The date face starts turned 90 degrees on Y, edge-on, ready for the second half of a
            // flip.
            this.rtmDate.localEulerAngles = new Vector3( 0f, 90f, 0f );
            this.mates[0].Mate( WAAnimal.eState.MateIdle );
            this.mates[0].AnchoredPosition = new Vector2( -150f, -235f );
            this.mates[1].Mate( WAAnimal.eState.MateIdle );
            this.mates[1].AnchoredPosition = new Vector2( 150f, -235f );
        }
    }

    private void RefreshItems()
    {
        for( int f=0; f<2; ++f ) {
            int count = this.listChats[0].Count;
            for( int c=0; c<count; ++c ) {
                this.pools[f].FastDestroy( this.listChats[f][c] );
            }
        }
    }

    public void OnBtnDate( float rate )
    {
        UserData.Current.Dirty += 0.1f;
        this.rate = rate;
        this.buttons[0].SetActive( false );
        // buttons[0] is hidden so a date cannot be started again during the animation.
        this.StartCoroutine( AnimDateStart() );
    }

    public void OnBtnTurn()
    {
        // The face now showing decides the direction: if the date face is active, the flip goes
        // back to the profile.
        this.StartCoroutine( AnimTurn( this.rtmDate.gameObject.activeInHierarchy ) );
    }

    private IEnumerator AnimTurn( bool showProfile )
    {
        float time = 0f;
        float duration = 0.2f;
        var angle = Vector3.zero;
        // The flip has two 0.2 s halves: the visible face turns from 0 to 90 degrees so it is
        // edge-on, the faces swap, then the other face turns from -90 to 0.
        while( time < duration ) {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            // time can pass duration on the last frame, and Mathf.Lerp clamps, so the angle stops
            // at 90.
            angle.y = Mathf.Lerp( 0f, 90f, time / duration );
            if( showProfile ) {
                this.rtmDate.localEulerAngles = angle;
            } else {
                this.rtmProfile.localEulerAngles = angle;
            }
        }

        this.rtmProfile.gameObject.SetActive( showProfile );
        this.rtmDate.gameObject.SetActive( !showProfile );

        time = 0f;
        while( time < duration ) {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            angle.y = Mathf.Lerp( -90f, 0f, time / duration );
            if( showProfile ) {
                this.rtmProfile.localEulerAngles = angle;
            } else {
                this.rtmDate.localEulerAngles = angle;
            }
        }
    }

    private IEnumerator AnimDateStart()
    {
        float time = 0f;
        float duration = 0.2f;
        var angle = Vector3.zero;
        while( time < duration ) {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            angle.y = Mathf.Lerp( 0f, 90f, time / duration );
            this.rtmProfile.localEulerAngles = angle;
        }

        this.rtmProfile.gameObject.SetActive( false );
        this.rtmDate.gameObject.SetActive( true );

        time = 0f;
        while( time < duration ) {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            angle.y = Mathf.Lerp( -90f, 0f, time / duration );
            this.rtmDate.localEulerAngles = angle;
        }

        //왔다갔다
        this.mates[0].MateWalk( new Vector2( -60f, -235f ) );
        this.mates[1].MateWalk( new Vector2( 60f, -235f ) );

        // This waits for the walk to finish before the result, then starts AnimDateEnd as a
        // separate coroutine instead of yielding to it.
        yield return new WaitForSeconds(2.7f);

        this.StartCoroutine( AnimDateEnd() );

    }

    private IEnumerator AnimDateEnd()
    {
        // Random.value lies between 0 and 1, so a rate of 0.3 succeeds about 30% of the time.
        bool success = this.rate > Random.value;
        if( success ) {
            this.room.AddBaby();
            this.particleHeart.Play();
        } else {
            this.mates[1].MateWalk( new Vector2( 300f, -250f ) );
        }

        // texResults[0] is the success image and texResults[1] the failure image.
        this.imgResult.overrideSprite = this.texResults[success ? 0 : 1];
        this.imgResult.SetNativeSize();
        this.imgResult.gameObject.SetActive( true );
        var color = Color.white;
        // The result image starts fully transparent, then its alpha rises with time/duration over
        // 0.2 s.
        color.a = 0f;
        this.imgResult.color = color;

        float time = 0f;
        float duration = 0.2f;
        while( time < duration ) {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            color.a = time / duration;
            this.imgResult.color = color;
        }

        // buttons[1] appears only after the fade ends.
        this.buttons[1].SetActive( true );
    }

    public void OnChat( string chat )
    {
        GameObject go = this.pools[0].FastInstantiate(this.tmChat);
        var text = go.GetComponentInChildren<Text>();
        text.text = chat;
        this.listChats[0].Add( go.transform );

        go = this.pools[1].FastInstantiate(this.tmChat);
        text = go.GetComponentInChildren<Text>();
        // The second bubble shows the text twice, separated by a space, so "hi" becomes "hi hi".
        text.text = string.Format( "{0} {0}", chat );
        this.listChats[1].Add( go.transform );

        //바닥 처리
        this.StartCoroutine( this.ScrollBottom() );
    }

    private IEnumerator ScrollBottom()
    {
        // Two frames pass so the layout can take in the new bubbles before the scrollbar is set to
        // 0.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        this.scrollBar.value = 0f;
    }
}
