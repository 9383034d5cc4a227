/*
 * Shows the cost and effect of raising one tool's upgrade level and carries out the coin purchase.
 * Show stores the chosen type and loads the data pair with the entries for the current level and
 * the next one. It then fills either the knife layout (Juicer) or the stat layout shared by
 * Turtle, Mole and Punch. OnBtnUpgrade charges the next level's price and raises
 * UserData.Current.UpgradeLevel for the stored type. It then reloads the pair for another step or,
 * once the last level is reached, shows the max message and calls OnBtnCancel. Either way it ends
 * by asking ProfilePopup to Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileUpgradePopup : BasePopup
{
    public static ProfileUpgradePopup Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// imgKnife, txtName, txtDesc, txtValue and txtStatValue are two-slot arrays: slot 0 shows the
    /// current level and slot 1 the next.
    /// </summary>
    public Image[] imgKnife;
    public Text[] txtName;
    public Text[] txtDesc;
    public Text txtPrice;
    public Text[] txtValue;
    public Image imgStat;
    public Text txtStatName;
    public Text txtStatDesc;
    public Text[] txtStatValue;

    public Text txtTitle;
    public Text txtMessage;

    /// <summary>
    /// Element 0 is the Juicer layout and element 1 is the stat layout shared by the other three
    /// types.
    /// </summary>
    public GameObject[] upgrade;

    /// <summary>
    /// Show stores the type here so that OnBtnUpgrade charges and raises the same tool.
    /// </summary>
    UpgradeData.eType type;

    /// <summary>
    /// These are the icons for the stat layout, indexed as Show uses them: 0 Turtle, 1 Mole, 2
    /// Punch.
    /// </summary>
    public Sprite[] texUpgrade;

    /// <summary>
    /// Index 0 holds the current level's entry and index 1 the next level's. Every charge uses
    /// data[1].price.
    /// </summary>
    UpgradeData.Data[] data = new UpgradeData.Data[2];

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    /// <summary>
    /// The type's current level must be below its last one, because the method reads level + 1.
    /// ProfilePopup hides the button that opens this popup at that point. A type outside the four
    /// cases keeps the previous texts but still opens.
    /// </summary>
    public void Show(UpgradeData.eType type)
    {
        this.type = type;

        upgrade[0].SetActive(type == UpgradeData.eType.Juicer);
        upgrade[1].SetActive(type != UpgradeData.eType.Juicer);

        switch (type)
        {
        case UpgradeData.eType.Juicer:
            txtTitle.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_juicer_title");

            txtMessage.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_juicer");
            txtDesc[1].text
                = txtDesc[0].text = GoogleDocsLocalization.Instance.Get("popup_upgrade_juicer_desc");

            for (int i = 0; i < 2; i++)
            {
                // This loads the current and next entries: at Juicer level 2 it reads levels 2 and
                // 3, and the price label shows level 3's price.
                data[i] = DataManager.Upgrade.GetData(type, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer] + i);
                imgKnife[i].sprite = data[i].image;
                txtName[i].text = data[i].name;
                // Juicer values are rates shown with "P1", so 0.125 appears as 12.5 percent.
                txtValue[i].text = data[i].value.ToString("P1");
            }

            txtPrice.text = data[1].price.ToString();
            break;
        case UpgradeData.eType.Turtle:
            txtTitle.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_turtle_title");

            txtMessage.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_turtle");
            txtStatDesc.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_turtle_desc");

            for (int i = 0; i < 2; ++i)
            {
                data[i] = DataManager.Upgrade.GetData(type, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Turtle] + i);
                // Turtle and Mole values are shown as a raw number followed by the localized
                // "second" suffix.
                txtStatValue[i].text = string.Format("{0}{1}", data[i].value, GoogleDocsLocalization.Instance.Get("second"));
            }

            imgStat.sprite = texUpgrade[0];
            txtStatName.text = GoogleDocsLocalization.Instance.Get("turtle");
            txtPrice.text = data[1].price.ToString();
            break;
        case UpgradeData.eType.Mole:
            txtTitle.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_mole_title");

            txtMessage.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_mole");
            txtStatDesc.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_mole_desc");

            imgStat.sprite = texUpgrade[1];
            txtStatName.text = GoogleDocsLocalization.Instance.Get("mole");

            for (int i = 0; i < 2; ++i)
            {
                data[i] = DataManager.Upgrade.GetData(type, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole] + i);
                txtStatValue[i].text = string.Format("{0}{1}", data[i].value, GoogleDocsLocalization.Instance.Get("second"));
            }

            txtPrice.text = data[1].price.ToString();
            break;
        case UpgradeData.eType.Punch:
            txtTitle.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_punch_title");

            txtMessage.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_punch");
            txtStatDesc.text = GoogleDocsLocalization.Instance.Get("popup_upgrade_punch_desc");

            imgStat.sprite = texUpgrade[2];
            txtStatName.text = GoogleDocsLocalization.Instance.Get("punch");

            for (int i = 0; i < 2; ++i)
            {
                data[i] = DataManager.Upgrade.GetData(type, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Punch] + i);
                // Punch values are plain numbers with no unit.
                txtStatValue[i].text = data[i].value.ToString();
            }

            txtPrice.text = data[1].price.ToString();
            break;
        }

        // base.Show runs only after the content is filled, so the popup opens with its texts
        // already set.
        base.Show();
    }

    /// <summary>
    /// This depends on the data pair that Show loaded. Coins are compared with the next level's
    /// price and deducted before the level changes.
    /// </summary>
    public void OnBtnUpgrade()
    {
        if (UserData.Current.Coin < data[1].price)
        {
            MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_coin"));
            return;
        }

        UserData.Current.Coin -= data[1].price;

        switch (type)
        {
        case UpgradeData.eType.Juicer:
            // Both knife images in the carrot factory switch to the image of the level just
            // bought.
            CarrotFactoryPopup.Instance.imgKnife[1].sprite =
                CarrotFactoryPopup.Instance.imgKnife[0].sprite
                = data[1].image;

            // The pre-increment raises the level first and then compares it. With Count 5 (levels
            // 0-4), buying from 3 raises the level to 4, which fails 4 < 4, so the max message
            // shows and the popup cancels. Buying from 2 raises it to 3, and the pair reloads
            // levels 3 and 4.
            if (++UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer] < DataManager.Upgrade.Count(type) - 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    data[i] = DataManager.Upgrade.GetData(type, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Juicer] + i);
                    imgKnife[i].sprite = data[i].image;
                    txtName[i].text = data[i].name;
                    txtValue[i].text = data[i].value.ToString("P1");
                }

                txtPrice.text = data[1].price.ToString();
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_upgrade_complete"));
            }
            else
            {
                // All four types show this same message key when they reach their last level.
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_reach_knife_max_level"));
                OnBtnCancel();
            }
            break;
        case UpgradeData.eType.Turtle:
            if (++UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Turtle] < DataManager.Upgrade.Count(type) - 1)
            {
                for (int i = 0; i < 2; ++i)
                {
                    data[i] = DataManager.Upgrade.GetData(type, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Turtle] + i);
                    txtStatValue[i].text = string.Format("{0}{1}", data[i].value, GoogleDocsLocalization.Instance.Get("second"));
                }
                // The price label now shows the cost of the following step, taken from the
                // reloaded data[1].
                txtPrice.text = data[1].price.ToString();
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_upgrade_complete"));
            }
            else
            {
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_reach_knife_max_level"));
                OnBtnCancel();
            }
            break;
        case UpgradeData.eType.Mole:
            if (++UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole] < DataManager.Upgrade.Count(type) - 1)
            {
                for (int i = 0; i < 2; ++i)
                {
                    data[i] = DataManager.Upgrade.GetData(type, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole] + i);
                    txtStatValue[i].text = string.Format("{0}{1}", data[i].value, GoogleDocsLocalization.Instance.Get("second"));
                }

                txtPrice.text = data[1].price.ToString();
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_upgrade_complete"));
            }
            else
            {
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_reach_knife_max_level"));
                OnBtnCancel();
            }
            // The farm panel's auto timer shows the Mole value at the new level, the last one too, formatted as
            // "N0".
            FarmPanel.Instance.txtAutoTime.text = DataManager.Upgrade.GetData(UpgradeData.eType.Mole, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Mole]).value.ToString("N0");

            break;
        case UpgradeData.eType.Punch:
            if (++UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Punch] < DataManager.Upgrade.Count(type) - 1)
            {
                for (int i = 0; i < 2; ++i)
                {
                    data[i] = DataManager.Upgrade.GetData(type, UserData.Current.UpgradeLevel[(int)UpgradeData.eType.Punch] + i);
                    txtStatValue[i].text = data[i].value.ToString();
                }
                txtPrice.text = data[1].price.ToString();
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_upgrade_complete"));
            }
            else
            {
                MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_reach_knife_max_level"));
                OnBtnCancel();
            }
            break;
        }

        // This runs after every paid upgrade, including the max-level case, so ProfilePopup's
        // label and button for this tool update.
        ProfilePopup.Instance.Refresh();
    }
}
