/*
 * Bottom menu that switches among the five screens of a horizontal scroll snap, indexed by
 * eButton. ChangeMenu is the one switching path: it counts real screen changes to pace
 * interstitial ads, snaps the scroller, resets the rabbit face, shows the accessory menu only on
 * Status, and closes the store and quest popups. Start hides all but the first button at tutorial
 * step 0 and jumps to the Mate screen while a tutorial value is set. ShowHand points a hand at a
 * screen the player is not on.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

using SoldeFen;

public class MenuPanel : MonoBehaviour {

    public static MenuPanel Instance { get; private set; }
    public enum eButton { Status, Mate, Rocket, Space, Mission } // screen order, as ShowHand indexes

    public HorizontalScrollSnap screenScroll;
    public CanvasGroup group;

    /// <summary>
    /// Inactive buttons are collected too, in hierarchy order; ShowButton and Start index into this
    /// order.
    /// </summary>
    Button[] buttons;

    public void ShowButton(int index)
    {
        buttons[index].gameObject.SetActive(true);
    }

    public GameObject imgHandHome;
    public GameObject imgHandMate;
    public GameObject imgHandRocket;
    public GameObject imgHandSpace;
    public GameObject imgHandMission;

    void Awake()
    {
        Instance = this;
        buttons = transform.GetComponentsInChildren<Button>(true);
    }

    void Start()
    {
        if (TutorialPopup.Instance.Current == 0)
        {
            // The loop starts at 1, so only the first button stays visible during the opening
            // tutorial step.
            for (int i = 1; i < buttons.Length; i++)
            {
                buttons[i].gameObject.SetActive(false);
            }
            //move btn
            AccessoryRoomPanel.Instance.tmMenu.GetComponent<CanvasGroup>().interactable = false;
        }

        if (UserData.Current.Tutorial != -1)
        {
            // Passing true snaps to the Mate screen without the scroll animation.
            ChangeMenu((int)eButton.Mate, true);
        }
    }

    /// <summary>
    /// Only changes to a different screen count, and every 20th change (the 20th, 40th and so on)
    /// shows an interstitial.
    /// </summary>
    int changeCount = 0;
    public void OnBtnMenu(int index)
    {
        ChangeMenu(index, false);
    }

    public void ShowHand(int index)
    {
        // A hand appears only for a screen other than the current one; any open quest or store
        // popup is closed either way.
        if (screenScroll.CurrentScreen() != index)
        {
            switch (index)
            {
                case (int)eButton.Status:
                    imgHandHome.SetActive(true);
                    break;
                case (int)eButton.Mate:
                    imgHandMate.SetActive(true);
                    break;
                case (int)eButton.Rocket:
                    imgHandRocket.SetActive(true);
                    break;
                case (int)eButton.Space:
                    imgHandSpace.SetActive(true);
                    break;
                case (int)eButton.Mission:
                    imgHandMission.SetActive(true);
                    break;
            }
        }

        if (QuestPopup.Instance.Visible)
        {
            QuestPopup.Instance.OnBtnCancel();
        }
        else if (StorePopup.Instance.Visible)
        {
            StorePopup.Instance.OnBtnCancel();
        }
    }

    public void ChangeMenu(int index, bool immediately) {
        if (index != screenScroll.CurrentScreen())
        {
            if (++changeCount % 20 == 0)
            {
                AdMob.Instance.ShowInterstitial(0, null);
            }
        }

		// Indexes of 5 or more skip the screen switch but still reach the Space check and the talk
		// check below.
		if (index < 5) {
            screenScroll.SetScreen(index, immediately);
            RabbitFace.Current.Idle();

            AccessoryRoomPanel.Instance.tmMenu.gameObject.SetActive(index == (int)eButton.Status);
            UIBubble.Instance.Stop();

            if (StorePopup.Instance.Visible)
            {
                StorePopup.Instance.OnBtnCancel();
            }
            if (QuestPopup.Instance.Visible)
            {
                QuestPopup.Instance.OnBtnCancel();
            }
        }

        if (index == (int)eButton.Space)
        {
            SpacePopup.Instance.Check();
        }

        UIRabbitTalk.Instance.Check(index);
    }
}
