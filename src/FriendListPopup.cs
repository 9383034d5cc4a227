/*
 * Manages the friend list: fetches friends from the server into pooled UIFriendItem rows, caps the
 * list at FRIEND_LIMIT and handles friend codes. OnBtnCode and OnBtnAdd request a code, keep it in
 * reqCode and start a countdown on barTimer. Update drains that countdown while panel[0] is
 * active, and OnBtnInviteCancel sends reqCode back to the server. OnCodeSubmit sends a typed code
 * and maps the server's result to a message, reloading the list on success. A daily quest item
 * built in Start rewards having from 1 up to 10 friends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SoldeFen;

public class FriendListPopup : BasePopup
{
    /// <summary>
    /// Lifetime of a requested code in seconds; it is also the bar's maximum value.
    /// </summary>
    private const float TIMER = 300f;
    /// <summary>
    /// Maximum number of friends; it is also the last quest goal and gates buttons[1].
    /// </summary>
    private const int FRIEND_LIMIT = 10;

    public FastPool pool;
    public Transform tmGrid;
    public ScrollRect list;
    public GameObject[] panel;
    public Button[] buttons;
    public GameObject objShadow;
    public Text txtCount;
    public Text txtCode;
    public Text txtTimer;
    public Slider barTimer;
    public InputField inputCode;

    public UIQuestItem questItem;

    /// <summary>
    /// Last code returned by the server, kept so the invite can be cancelled.
    /// </summary>
    private int reqCode;

    public static FriendListPopup Instance { get; private set; }

    private List<UIFriendItem> items = new List<UIFriendItem>();

    public int Count
    {
        get
        {
            return this.items.Count;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        // The pool must be set up before Refresh, which takes rows from it.
        this.pool.Init( this.tmGrid );

        this.barTimer.maxValue = TIMER;
    }

    protected override void Start()
    {
        base.Start();

        //친구 가져오기 보상
        var data = new QuestData.Data( 100 );
        data.level = 10;
        data.type = QuestData.eType.Daily;
        data.desc = "quest_desc_100";
        // Goals and rewards pair by index: friends 1 to 9 give 10 each and the tenth gives 40, so
        // all steps together give 130.
        data.goals = new []{ 1, 2, 3, 4, 5, 6, 7, 8, 9, FRIEND_LIMIT };
        data.rewards = new []{ 10, 10, 10, 10, 10, 10, 10, 10, 10, 40 };
        this.questItem.Init( data );
    }

    public override void Show()
    {
        base.Show();

        // All three panels start hidden and both buttons start disabled; Refresh turns buttons[1]
        // back on once the count is known.
        this.panel[0].SetActive( false );
        this.panel[1].SetActive( false );
        this.panel[2].SetActive( false );

        this.buttons[0].interactable = this.buttons[1].interactable = false;

        // A value of 1 scrolls the list to the top.
        this.list.verticalNormalizedPosition = 1f;

        this.Refresh();
    }

    public void Refresh()
    {
        //요청
        UserController.FriendList( new pFriendList(), (BaseProtocol res) => {
            //삭제
            int count = this.items.Count;
            for( int f=0; f<count; ++f ) {
                this.pool.FastDestroy( this.items[f] );
            }
            this.items.Clear();

            //추가
            pFriendList result = res as pFriendList;
            count = result.Friends.Count;
            // Adding is allowed only below the limit; 9 friends enables the button and 10 disables
            // it.
            this.buttons[1].interactable = count < FRIEND_LIMIT;
            for( int f=0; f<count; ++f ) {
                UIFriendItem item = this.pool.FastInstantiate<UIFriendItem>(this.tmGrid);
                item.Init( result.Friends[f] );
                this.items.Add( item );
            }

            //안내 메시지
            this.objShadow.SetActive( count == 0 );

            //친구수
            this.txtCount.text = GoogleDocsLocalization.Instance.Format( "popup_friend_count", count, FRIEND_LIMIT );
        } );
    }

    public void OnBtnInviteCancel()
    {
        // No callback is passed, so the panel hides without waiting for the server.
        UserController.FriendCodeCancel( new pFriendCode{ Code = this.reqCode }, null );
        this.panel[0].SetActive( false );
    }

    protected override void Update()
    {
        base.Update();

        //친구 추가: 코드입력 타이머
        // The countdown runs only while the code panel is visible. The Slider clamps its value, so
        // the bar stops at its minimum instead of going negative.
        if( this.panel[0].activeInHierarchy ) {
            this.barTimer.value -= Time.deltaTime;
            this.txtTimer.text = TimeManager.ToString( this.barTimer.value, TimeManager.TimeFormat.MS );
        }
    }

    public void OnBtnCode()
    {
        //코드 요청
        UserController.FriendCode( new pFriendCode(), (BaseProtocol response) => {
            //코드 표시
            pFriendCode pfc = response as pFriendCode;
            this.panel[0].SetActive( true );
            this.reqCode = pfc.Code;
            // The code is padded to six digits, so 42 shows as 000042.
            this.txtCode.text = pfc.Code.ToString("000000");
            this.barTimer.value = TIMER;
            this.txtTimer.text = TimeManager.ToString( this.barTimer.value, TimeManager.TimeFormat.MS );
        } );
    }

    public void OnBtnAdd()
    {
        //코드 입력
        this.inputCode.text = string.Empty;

        //코드 요청
        UserController.FriendCode( new pFriendCode(), (BaseProtocol response) => {
            pFriendCode pfc = response as pFriendCode;
            this.panel[1].SetActive( true );
            this.reqCode = pfc.Code;
            // Here the same text field uses three groups of three digits, so 42 shows as "000 000
            // 042".
            this.txtCode.text = pfc.Code.ToString("000 000 000");
            this.barTimer.value = TIMER;
            this.txtTimer.text = TimeManager.ToString( this.barTimer.value, TimeManager.TimeFormat.MS );
        } );
    }

    public void OnCodeSubmit( string code )
    {
        int iCode;
        // Input that does not parse as an integer is ignored and the field keeps its text.
        if( int.TryParse( code, out iCode ) ) {
            UserController.FriendAdd( new pFriendCode{ Code = iCode }, (BaseProtocol response) => {
                //응답 코드
                pFriendCode p = response as pFriendCode;
                // Only 1 counts as success and reloads the list; a result code not listed here
                // shows no message.
                switch( p.Result ) {
                case 1: //Done
                    MessagePopup.Show( GoogleDocsLocalization.Instance.Get("popup_friend_added") );
                    this.Refresh();
                    break;
                case -1: //Wrong Friend Code
                    MessagePopup.Show( GoogleDocsLocalization.Instance.Get("message_friend_invalid_code") );
                    break;
                case -2: //Aleady Friends
                    MessagePopup.Show( GoogleDocsLocalization.Instance.Get("message_friend_already") );
                    break;
                case -3: //Input my Friend Code
                    MessagePopup.Show( GoogleDocsLocalization.Instance.Get("message_friend_not_me") );
                    break;
                case -100: //Limited Receiver
                    MessagePopup.Show( GoogleDocsLocalization.Instance.Get("message_friend_a_limit") );
                    break;
                case -200: //Limited Sender
                    MessagePopup.Show( GoogleDocsLocalization.Instance.Get("message_friend_b_limit") );
                    break;
                }
            } );

            //UI
            this.inputCode.text = string.Empty;
        }
    }

    /// <summary>
    /// Removes one row locally without a server call, then checks the add button against the limit
    /// again.
    /// </summary>
    public void Delete( UIFriendItem friend )
    {
        this.pool.FastDestroy( friend );
        this.items.Remove( friend );
        this.buttons[1].interactable = this.items.Count < FRIEND_LIMIT;
    }

    public void OnBtnReward()
    {
        this.questItem.Check();
        this.panel[2].SetActive( true );
    }
}
