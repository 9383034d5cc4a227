/*
 * Drives the main screen each frame: it copies UserData's Dirty value into a bar and a percent
 * label, counts down a random rainbow timer, and paces rabbit speech bubbles for wolf warnings and
 * tips while no tutorial runs. Awake publishes the singleton, sizes the static carrot drag values
 * from the screen height and runs a one-time Rabbit clamp. Start shows the bottom ad, registers a
 * handler that runs after every time sync, subscribes to Firebase messaging events and queues a
 * delayed Play Games login. Button handlers capture and share screenshots, consume the rainbow,
 * and open leaderboards and achievements.
 */
using MovementEffects;
using SoldeFen;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour
{
    /// <summary>
    /// Awake sets both carrot values from the screen height, so this zero only holds until then.
    /// </summary>
    public static float CARROT_PULL_THRESHOLD = 0;
    public static float CARROT_MOVE_SCALE;

    const float TIME_RAINBOW_START = 100;
    const float TIME_RAINBOW_END = 200;
    const float TIP_INTERVAL = 30;

    public static MainPanel Instance { get; private set; }
    public bool Rainbow { get; private set; }

    public ScrollRect listField;
    public Slider barDirty;
    public Text txtDirty;
    public Image imgFilter;
    public AudioSource bgm;

    RectTransform rtm;
    float delay;

    float timeRainbow;
    float timeMessage;

    float tip = TIP_INTERVAL;

    void Awake()
    {
        Instance = this;

        rtm = transform as RectTransform;

        // Both values scale with screen height: a 1280-pixel-tall screen gives a pull threshold of
        // 200 pixels and a move scale of 1, and a 720-pixel screen gives 112.5 and about 1.78.
        CARROT_PULL_THRESHOLD = 0.15625f * Screen.height;
        CARROT_MOVE_SCALE = 1280f / Screen.height;

        // The float overload of Random.Range includes both ends, so the first rainbow appears
        // between 100 and 200 seconds after load.
        timeRainbow = UnityEngine.Random.Range(TIME_RAINBOW_START, TIME_RAINBOW_END);

        // One-time step guarded by a tutorial flag: a negative Rabbit balance is clamped to zero
        // once, then the flag stops it running again.
        if (!UserData.Current.Tutorials[UserData.TUTORIAL_PATCH_170804])
        {
            if (UserData.Current.Rabbit < 0)
            {
                UserData.Current.Rabbit = 0;
            }

            UserData.Current.Tutorials[UserData.TUTORIAL_PATCH_170804] = true;
        }
    }

    void Start()
    {
        AdsManager.Instance.ShowBottom();
        TimeManager.Instance.AfterEverySync(OnAfterSyncHandler);

        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;

        IgaworksManager.Promotion("start");

        // The login runs through the MovementEffects Timing scheduler after a 0.1-second wait
        // instead of directly inside Start.
        Timing.RunCoroutine(DelayedLogin());
    }

    IEnumerator<float> DelayedLogin()
    {
        yield return Timing.WaitForSeconds(0.1f);

        GPGSManager.Instance.Login(null);
    }

    public void OnTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
    }

    private void OnAfterSyncHandler(long time)
    {
        // This runs after every time sync, so the attendance popup is offered on each sync unless
        // a tutorial or quest tutorial is active, while the banner is shown in either case.
        if (!TutorialPopup.Instance.IsTutorial && !TutorialPopup.Instance.QuestTutorial)
        {
            AttendancePopup.Instance.Show(true);
        }

        AdMob.Instance.ShowBanner();
    }

    public void Show()
    {
        rtm.anchoredPosition = Vector2.zero;
    }

    public void Hide()
    {
        // Hiding moves the panel to x = -1000 instead of deactivating it, so Update keeps running
        // while it is off screen; Show returns it to the origin.
        rtm.anchoredPosition = new Vector2(-1000, 0);
    }

    void Update()
    {
        float delta = Time.deltaTime;

        delay += delta;

        // UserData is advanced before Dirty is read, so the bar and label show this frame's value.
        UserData.Current.Update();

        barDirty.value = UserData.Current.Dirty;
        txtDirty.text = UserData.Current.Dirty.ToString("0%");

        // The rainbow shows when its wait runs out, with the hint hand until the first one is tapped.
        if (!Rainbow)
        {
            timeRainbow -= delta;
            if (timeRainbow <= 0)
            {
                Rainbow = true;
                UISky.Current.imgRainbow.gameObject.SetActive(true);
                UISky.Current.imgHand.SetActive(!UserData.Current.Tutorials[UserData.TUTORIAL_RAINBOW]);
            }
        }

        // timeMessage starts at 0, so the wolf check runs on the first eligible frame and then
        // every 0.5 seconds; the tip countdown only advances in the frames between those checks.
        if (!TutorialPopup.Instance.IsTutorial && !TutorialPopup.Instance.QuestTutorial)
        {
            timeMessage -= delta;
            if (timeMessage < 0)
            {
                // Adding instead of resetting keeps the checks on a half-second rhythm even when a
                // frame overshoots.
                timeMessage += 0.5f;

                if (UIWolf.Instance.Visible)
                {
                    if (UIRabbitTalk.Instance.Available)
                    {
                        UIRabbitTalk.Instance.Show(UIRabbitTalk.eType.Wolf);
                    }
                }
            }
            else
            {
                tip -= delta;
                if (tip < 0)
                {
                    // After the first tip at 30 seconds, later tips wait 35 seconds; the timer
                    // resets even when a tutorial popup is visible or the talk bubble is busy, so
                    // that tip is skipped, not delayed.
                    tip = TIP_INTERVAL + 5;

                    if (!TutorialPopup.Instance.Visible)
                    {
                        if (UIRabbitTalk.Instance.Available)
                        {
                            UIRabbitTalk.Instance.Show(UIRabbitTalk.eType.Tip);
                        }
                    }
                }
            }
        }
    }

    public void OnBtnScreenshot(string key)
    {
        StartCoroutine(ShareScreenshot(key));
    }

    IEnumerator ShareScreenshot(string key)
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered frame from the
        // screen buffer.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;

        // This is a screen-sized RGB texture without mipmaps; Apply uploads the read pixels before
        // the texture is handed to the share popup with its localized text.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        SharePopup.Instance.Show(tex, GoogleDocsLocalization.Instance.Get(key), SharePopup.ePlace.Main);
    }

    public void OnBtnRainbow()
    {
        // Tapping the rainbow clears every mate's cooldown, hides the rainbow and hint hand, and
        // re-arms the 100 to 200 second timer; the tutorial message appears only on the first tap.
        MatePanel.Instance.ResetCooltimeAll();

        Rainbow = false;
        UISky.Current.imgRainbow.gameObject.SetActive(false);
        UISky.Current.imgHand.SetActive(false);

        timeRainbow = UnityEngine.Random.Range(TIME_RAINBOW_START, TIME_RAINBOW_END);

        if (!UserData.Current.Tutorials[UserData.TUTORIAL_RAINBOW])
        {
            UserData.Current.Tutorials[UserData.TUTORIAL_RAINBOW] = true;

            MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_rainbow_tutorial"));
        }
    }

    public void OnBtnLeaderboard()
    {
        GPGSManager.Instance.ShowLeaderBoard();
    }

    public void OnBtnAchievement()
    {
        GPGSManager.Instance.ShowAchievements();
    }
}
