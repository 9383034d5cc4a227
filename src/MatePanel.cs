/*
 * Runs the mating screen: a fever gauge that FeverUp fills and that drains at 10 units per second
 * once fever starts, a timed touch item that feeds the gauge automatically, a once-per-second
 * depth sort of rabbit sprites, and a 300-second timer that sends a turtle or wolf visitor. Awake
 * caches the mate slots and initialises three object pools; Start sizes the fever bar, subscribes
 * to level changes and gives each slot its index. Mate slots pair up through a queue (AddQueue and
 * FindMate) and through Mate, which shows the mating animation or spawns a birth effect. Other
 * panels read IsFever to speed up production.
 */
using MovementEffects;
using SoldeFen;

using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MatePanel : MonoBehaviour
{
    const float SORT_TIME = 1;
    const float ANIMAL_TIME = 300;
    const float TOUCH_TIME = 60;
    const float TOUCH_INTERVAL = 0.1f;

    public static MatePanel Instance { get; private set; }
    public bool IsFever { get; private set; }

    public Transform tmRabbits;
    /// <summary>
    /// Sort uses this cache of tmRabbits' children and rebuilds it only when the child count has
    /// grown.
    /// </summary>
    Transform[] children;
    WARabbitMate[] mates;
    public Image imgMate;
    UISpriteAnimation animMate;
    public FastPool poolMate;
    public FastPool poolBirth;
    public FastPool poolHeart;
    public Slider barFever;
    public Text txtFever;
    public GameObject[] imgFever;
    public RectTransform rtmTouch;
    public RectTransform rtmHeartTarget;
    public Text txtQuest;
    float sortTime;
    float timeAnimal;
    /// <summary>
    /// Counts wolf-eligible visits so turtle and wolf take turns.
    /// </summary>
    int animalCount;

    float fever;

    public Slider barTouchTime;
    public Text txtTouchTime;
    float touchTime;

    public Toggle toggleFilter;
    public GameObject txtFilter;

    /// <summary>
    /// Holds mates waiting for a partner; AddQueue rejects duplicates and FindMate drops mates that
    /// are no longer visible.
    /// </summary>
    Queue<WARabbitMate> queueMate = new Queue<WARabbitMate>();

    void Awake()
    {
        Instance = this;

        mates = tmRabbits.GetComponentsInChildren<WARabbitMate>();
        // Mate and birth instances are parented to tmRabbits, so Sort layers them along with the
        // rabbits; hearts go under the touch area.
        poolMate.Init(tmRabbits);
        poolBirth.Init(tmRabbits);
        poolHeart.Init(rtmTouch);

        animMate = imgMate.GetComponent<UISpriteAnimation>();

        timeAnimal = ANIMAL_TIME;

        barTouchTime.maxValue = TOUCH_TIME;
    }

    void Start()
    {
        barFever.maxValue = UserData.Current.MaxFever;
        txtFever.text = string.Format("{0:N0}/{1:N0}", barFever.value, barFever.maxValue);

        // OnDestroy removes this handler again so it does not stay registered after the panel is
        // gone.
        UserDataManager.AddIntValueChangedHandler(UserData.KEY_LEVEL, OnLevelChanged);

        // The filter toggle unlocks at level 10 and shows a locked label below it; OnLevelChanged
        // repeats this check for the new level.
        if (UserData.Current.Level >= 10)
        {
            toggleFilter.interactable = true;
            txtFilter.SetActive(false);
        }
        else
        {
            toggleFilter.interactable = false;
            txtFilter.SetActive(true);
        }
        // The level-up popup lists the filter toggle among level 10's unlocks.
        LevelUpPopup.AddLevelUpData(10, new UILevelUpItem.Data { name = GoogleDocsLocalization.Instance.Get("levelup_mate_filter"), image = SpriteManager.Instance["icon_mate_filter"] });

        for (int i = 0; i < mates.Length; i++)
        {
            mates[i].Init(i);
        }

        txtQuest.text = GoogleDocsLocalization.Instance.Format("rabbit_search_quest", 0);
    }

    void OnDestroy()
    {
        UserDataManager.RemoveIntValueChangedHandler(UserData.KEY_LEVEL, OnLevelChanged);
    }

    void OnLevelChanged(int value)
    {
        // Every level change refills the gauge to the new maximum and starts a fever immediately.
        barFever.maxValue = barFever.value = UserData.Current.MaxFever;
        txtFever.text = string.Format("{0:N0}/{1:N0}", barFever.value, barFever.maxValue);

        StartFever();

        if (value >= 10)
        {
            toggleFilter.interactable = true;
            txtFilter.SetActive(false);
        }
        else
        {
            toggleFilter.interactable = false;
            txtFilter.SetActive(true);
        }
    }

    void Update()
    {
        float delta = Time.deltaTime;

        if (IsFever)
        {
            // The gauge drains 10 units per second, so a maximum of 100 lasts 10 seconds; the
            // exact comparison with 0 relies on the slider clamping its value to its range.
            barFever.value -= delta * 10;
            txtFever.text = string.Format("{0:N0}/{1:N0}", barFever.value, barFever.maxValue);

            if (barFever.value == 0)
            {
                IsFever = false;

                imgFever[0].SetActive(false);
                imgFever[1].SetActive(false);
                imgFever[2].SetActive(false);
            }
        }

        if (barTouchTime.value > 0)
        {
            barTouchTime.value -= delta;

            touchTime += delta;

            // Each 0.1 seconds of touch time calls FeverUp once: a 0.25-second frame makes two
            // calls and carries 0.05 into the next frame. Steps that fall during a fever are used
            // up without effect, not banked.
            while (touchTime >= TOUCH_INTERVAL)
            {
                touchTime -= TOUCH_INTERVAL;

                if (!IsFever) FeverUp();
            }

            // The bar hides itself when its 60 seconds run out; until then OnBtnItem refuses
            // another item.
            if (barTouchTime.value <= 0)
            {
                barTouchTime.gameObject.SetActive(false);
            }
            else
            {
                txtTouchTime.text = TimeManager.ToString(barTouchTime.value, TimeManager.TimeFormat.MS);
            }
        }

        sortTime += delta;
        if (sortTime >= SORT_TIME)
        {
            Sort();
            // Subtracting SORT_TIME rather than zeroing keeps the sort rhythm.
            sortTime -= SORT_TIME;
        }

        // The visitor timer pauses during tutorials and while a turtle or wolf is already on
        // screen.
        if (!TutorialPopup.Instance.IsTutorial && !TutorialPopup.Instance.QuestTutorial && !UITurtle.Instance.Visible && !UIWolf.Instance.Visible)
        {
            timeAnimal -= delta;
            if (timeAnimal <= 0)
            {
                timeAnimal += ANIMAL_TIME;

                // A turtle comes when RemoveWolfTime is -1 or still in the future. Otherwise
                // animalCount++ is evaluated: an even count gives a turtle and an odd count a
                // wolf, so visits alternate, starting with a turtle. The counter only advances
                // when this third test is reached.
                if (UserData.Current.RemoveWolfTime == -1 || UserData.Current.RemoveWolfTime - TimeManager.CurrentTime > 0 || animalCount++ % 2 == 0)
                {
                    UITurtle.Instance.Show();
                }
                else
                {
                    UIWolf.Instance.Show();
                }
            }
        }
    }

    void Sort()
    {
        if (children == null || children.Length < tmRabbits.childCount)
        {
            children = new Transform[tmRabbits.childCount];

            for (int i = 0; i < tmRabbits.childCount; i++)
            {
                children[i] = tmRabbits.GetChild(i);
            }
        }

        // Only active children get a new sibling index; because Compare sorts them first, they
        // fill indices from 0 upward in depth order.
        Array.Sort(children, Compare);
        for (int i = 0, max = tmRabbits.childCount; i < max; i++)
        {
            if (children[i].gameObject.activeInHierarchy)
            {
                children[i].SetSiblingIndex(i);
            }
        }
    }

    /// <summary>
    /// bool.CompareTo ranks true above false, so comparing rhs with lhs returns -1 when only lhs is
    /// active and moves active transforms to the front. Ties are ordered by higher localPosition.y
    /// first, so rabbits lower on screen come later among the siblings and draw on top.
    /// </summary>
    static int Compare(Transform lhs, Transform rhs)
    {
        if (lhs == rhs)
        {
            return 0;
        }
        else
        {
            var comp1 = rhs.gameObject.activeInHierarchy.CompareTo(lhs.gameObject.activeInHierarchy);
            if (comp1 != 0)
            {
                return comp1;
            }
            else
            {
                var lpos = lhs.localPosition;
                var rpos = rhs.localPosition;

                if (lpos.y < rpos.y)
                {
                    return 1;
                }
                else if (lpos.y > rpos.y)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }

    /// <summary>
    /// Only the maximum changes here and the current value is kept, unlike OnLevelChanged, which
    /// also refills the gauge.
    /// </summary>
    public void RefreshFever()
    {
        barFever.maxValue = UserData.Current.MaxFever;
        txtFever.text = string.Format("{0:N0}/{1:N0}", barFever.value, barFever.maxValue);
    }

    public WARabbitMate FindMate()
    {
        // Mates that are no longer visible are dequeued and discarded; the method returns null
        // when the queue empties without a visible mate.
        while (queueMate.Count > 0)
        {
            var rabbit = queueMate.Dequeue();
            if (rabbit.Visible)
            {
                return rabbit;
            }
        }

        return null;
    }

    public void AddQueue(WARabbitMate mate)
    {
        // Contains scans the whole queue, which keeps a mate from waiting twice.
        if (!queueMate.Contains(mate))
        {
            queueMate.Enqueue(mate);
        }
    }

    public void Mate(Vector2 pos, bool show, int index, int rabbit)
    {
        if (show)
        {
            // Frames are chosen by the two-digit rabbit number, so rabbit 3 animates between
            // rabbit_03_00 and rabbit_03_01; the image sits 20 units below pos.
            imgMate.rectTransform.anchoredPosition = pos + new Vector2(0, -20);
            imgMate.sprite = animMate.sprites[0] = SpriteManager.Instance[string.Format("rabbit_{0:00}_00", rabbit)];
            animMate.sprites[1] = SpriteManager.Instance[string.Format("rabbit_{0:00}_01", rabbit)];
        }

        imgMate.gameObject.SetActive(show);

        // When the animation is hidden, a pooled birth effect spawns at the same position with the
        // slot index, and the Sort that follows layers the new object too.
        if (!show)
        {
            var birth = poolBirth.FastInstantiate<WARabbitBirth>(tmRabbits);
            birth.Init(poolBirth, pos, index);
        }

        Sort();
    }

    public void OpenMate(int index)
    {
        mates[index].Show();
    }

    public void CloseMate(int index)
    {
        mates[index].Hide();
    }

    public void ResetCooltimeAll()
    {
        for (int j = 0; j < mates.Length; j++)
        {
            mates[j].SetCooltime(false);
        }
    }

    public void OnPointDown(BaseEventData e)
    {
        var heart = poolHeart.FastInstantiate<UITouchHeart>(rtmTouch);

        var pe = e as PointerEventData;
        Vector2 local;

        // The screen point is converted into rtmTouch's local space with the main camera, so the
        // heart appears under the finger.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rtmTouch, pe.position, Camera.main, out local))
        {
            heart.Show(poolHeart, local);
        }
    }

    public void FeverUp()
    {
        if (IsFever)
        {
            return;
        }

        // FeverBooster is added and the slider clamps the value at maxValue, so the equality test
        // passes once the gauge is full: with a maximum of 100 and a booster of 7, the 15th call
        // reaches 100.
        barFever.value += UserData.Current.FeverBooster;
        txtFever.text = string.Format("{0:N0}/{1:N0}", barFever.value, barFever.maxValue);

        if (barFever.value == barFever.maxValue)
        {
            StartFever();
        }
    }

    void StartFever()
    {
        SoundManager.Instance.Play("fever");

        IsFever = true;
        imgFever[0].SetActive(true);
        imgFever[1].SetActive(true);
        imgFever[2].SetActive(true);

        // Every fever start, including the level-up and tutorial ones, adds to the Fever quest counter.
        UserData.Current.QuestCount[(int)Quest.eQuest.Fever]++;
    }

    public void TutorialFever()
    {
        // The tutorial fills the gauge at once and starts a fever, the same way a level up does.
        barFever.maxValue = barFever.value = UserData.Current.MaxFever;
        txtFever.text = string.Format("{0:N0}/{1:N0}", barFever.value, barFever.maxValue);

        StartFever();
    }

    public void OnBtnItem()
    {
        // The item popup is blocked during tutorials and while a touch period is still running.
        if (TutorialPopup.Instance.IsTutorial || TutorialPopup.Instance.QuestTutorial || barTouchTime.value > 0)
        {
            return;
        }

        UseItemPopup.Instance.Show(UseItemPopup.eType.MateFever);
    }

    public void UseFeverItem()
    {
        // Clearing the carry makes the first automatic FeverUp arrive 0.1 seconds after the item
        // is used.
        touchTime = 0;

        barTouchTime.value = TOUCH_TIME;
        txtTouchTime.text = TimeManager.ToString(barTouchTime.value, TimeManager.TimeFormat.MS);
        barTouchTime.gameObject.SetActive(true);
    }
}
