/*
 * Fills the profile screen from UserData.Current and keeps the experience bar current through an
 * Exp change handler that Awake registers and OnDestroy removes. Show fills the level, stats,
 * name, greeting and nickname price, then Refresh sets each tool's level label and hides its
 * upgrade button at the last level. ProfileUpgradePopup calls Refresh again after each purchase.
 * OnNameChanged trims the entered nickname and opens a free or paid confirmation popup. OK writes
 * the name and notifies chat and the profile widget, while Cancel puts the stored name back into
 * the field.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Profile screen showing level, experience, stats, tool levels and the nickname/greeting fields. A
/// nickname change is free while the TUTORIAL_CHANGE_NICKNAME flag is unset and then costs CHANGE_PRICE gems.
/// </summary>
public class ProfilePopup : BasePopup
{
    /// <summary>
    /// The {0} slot receives either the numeric level or the word MAX, so both branches of
    /// OnExpChanged share the same colored "LV." prefix.
    /// </summary>
    private const string FORMAT_LEVEL = "<color=#DB7B1CFF>LV.</color>{0}";
    /// <summary>
    /// This many gems are charged for each nickname change after the free one, and the same number
    /// becomes the price label once the tutorial flag is set.
    /// </summary>
    private const int CHANGE_PRICE = 10;

    /// <summary>
    /// Awake assigns this, so it holds the most recently awoken instance. ProfileUpgradePopup
    /// reaches Refresh through it.
    /// </summary>
    public static ProfilePopup Instance
    {
        get;
        private set;
    }

    public InputField txtRabbitName;
    public InputField txtGreeting;

    public Text txtTotalStamina;
    public Text txtTouchBooster;
    public Text txtRabbitBooster;
    public Slider barExp;

    public Text txtExp;
    public Text txtLevel;
    public Text txtChangePrice;

    public GameObject[] buttons;
    public GameObject[] btnUpgrade;
    public Text[] txtUpgradeLevel;

    int dev;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        // The handler receives the new Exp value but reads the level and rate from
        // UserData.Current, so the argument only triggers a redraw.
        UserDataManager.AddIntValueChangedHandler(UserData.KEY_EXP, OnExpChanged);
    }

    void OnDestroy()
    {
        UserDataManager.RemoveIntValueChangedHandler(UserData.KEY_EXP, OnExpChanged);
    }

    /// <summary>
    /// Level 1000 and above is treated as the cap: the bar is pinned full and both labels read MAX.
    /// Below it, ExpRate is shown with "P1", so a rate of 0.456 displays as about 45.6 percent.
    /// </summary>
    void OnExpChanged(int value)
    {
        if (UserData.Current.Level < 1000)
        {
            barExp.value = UserData.Current.ExpRate;
            txtExp.text = UserData.Current.ExpRate.ToString("P1");

            txtLevel.text = string.Format(FORMAT_LEVEL, UserData.Current.Level);
        }
        else
        {
            barExp.value = 1f;
            txtExp.text = "MAX";

            txtLevel.text = string.Format(FORMAT_LEVEL, "MAX");
        }
    }

    public override void Show()
    {
        base.Show();

        // This is called directly because the handler only fires on later changes. The value
        // passed does not affect what is drawn.
        OnExpChanged(UserData.Current.Exp);

        txtRabbitName.text = UserData.Current.Name;
        txtGreeting.text = UserData.Current.Greeting;

        txtTotalStamina.text = UserData.Current.MaxFever.ToString("N0");
        txtTouchBooster.text = string.Format("+ {0:N0}", UserData.Current.FeverBooster);
        // "P0" multiplies by 100, so a RabbitBooster of 0.25 shows as 25 percent.
        txtRabbitBooster.text = string.Format("{0:P0}", UserData.Current.RabbitBooster);

        // The TUTORIAL_CHANGE_NICKNAME flag marks the free change as used, so the label must follow the same flag that
        // OnNameChanged checks.
        txtChangePrice.text = UserData.Current.Tutorials[UserData.TUTORIAL_CHANGE_NICKNAME] ? CHANGE_PRICE.ToString() : GoogleDocsLocalization.Instance.Get("free");

        Refresh();
    }

    public void OnBtnAttribute(int index)
    {
    }

    public void OnBtnUpgrade(int index)
    {
        // The button index is cast straight to UpgradeData.eType, so the order of the inspector
        // buttons must match the enum order.
        ProfileUpgradePopup.Instance.Show((UpgradeData.eType)index);
    }

    /// <summary>
    /// The labels are one-based, so a stored level 0 reads Lv.1. The txtUpgradeLevel and btnUpgrade
    /// arrays must each hold at least UPGRADE_COUNT entries, indexed by the UpgradeData.eType
    /// value.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < UserData.UPGRADE_COUNT; ++i)
        {
            txtUpgradeLevel[i].text = string.Format("Lv.{0}", UserData.Current.UpgradeLevel[i] + 1);
            // The upgrade level is a zero-based index, so each tool's button hides once it reaches
            // Count - 1, the last entry.
            btnUpgrade[i].SetActive(UserData.Current.UpgradeLevel[i] < DataManager.Upgrade.Count((UpgradeData.eType)i) - 1);
        }
    }

    /// <summary>
    /// An empty or all-whitespace entry is dropped after Trim and no popup opens. The free path
    /// sets the tutorial flag only inside OK, so Cancel keeps the free change available.
    /// </summary>
    public void OnNameChanged(string name)
    {
        name = name.Trim();

        if(name.Length > 0)
        {
            if(!UserData.Current.Tutorials[UserData.TUTORIAL_CHANGE_NICKNAME])
            {
                MessagePopup.Show
                    (
                        GoogleDocsLocalization.Instance.Format("popup_nickname_change_free_desc",
                        name), MessagePopup.eButtonStyle.OKCancel,
                        () =>
                        {
                            UserData.Current.Name = name;
                            SimpleChatListener.Instance.ChangeName();
                            UIProfile.Instance.UpdateName();
                            // Once this flag is set, every later change takes the paid branch.
                            UserData.Current.Tutorials[UserData.TUTORIAL_CHANGE_NICKNAME] = true;
                            UserData.Current.QuestCount[(int)Quest.eQuest.NameChange]++;

                            // The price label updates at once, matching what the next Show would
                            // display now that the flag is set.
                            txtChangePrice.text = CHANGE_PRICE.ToString();
                        },
                        () =>
                        {
                            txtRabbitName.text = UserData.Current.Name;
                        }
                    );
            }
            else
            {
                // Gems are checked before the confirmation opens but deducted only in OK. With
                // fewer than 10 gems the field reverts and nothing else changes.
                if(UserData.Current.Gem < CHANGE_PRICE)
                {
                    MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_gem"));

                    txtRabbitName.text = UserData.Current.Name;

                    return;
                }

                MessagePopup.Show(GoogleDocsLocalization.Instance.Format("popup_nickname_change_desc", name), MessagePopup.eButtonStyle.OKCancel,
                    () =>
                    {
                        UserData.Current.Gem -= CHANGE_PRICE;

                        UserData.Current.Name = name;
                        SimpleChatListener.Instance.ChangeName();
                        UIProfile.Instance.UpdateName();
                        UserData.Current.QuestCount[(int)Quest.eQuest.NameChange]++;
                    },
                    () =>
                    {
                        txtRabbitName.text = UserData.Current.Name;
                    }
                    );
            }
        }

        // The Change_Nickname event is logged whenever this method runs, including for an empty
        // name or a cancelled popup, because it sits outside the length check.
        Fabric.Answers.Answers.LogCustom("Change_Nickname", null);
    }

    public void OnGreetingChanged(string greeting)
    {
        // An empty greeting is ignored and the stored one stays. Unlike the name, the greeting is
        // not trimmed and needs no confirmation.
        if(greeting.Length > 0)
        {
            UserData.Current.Greeting = greeting;
        }
    }

    public void OnBtnDev()
    {
    }
}
