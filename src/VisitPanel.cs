/*
 * Shows another player's rabbit and profile during a visit. Show and Hide each play a half-second
 * fade and do their work inside its callback, switching the menus, rabbit accessories and profile
 * to the visited user and back. Visible changes at once, before the callback runs. The like count
 * starts at a random number, and one like is allowed per visit.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisitPanel : MonoBehaviour {
    public static VisitPanel Instance { get; private set; }
    public Text txtLikes;
    public Button btnLike;
    
    private UserInfo user;
    private int like;

    public bool Visible { get; private set; }

    void Awake() {
        Instance = this;
        gameObject.SetActive(false);
        // The anchored x is zeroed at startup, placing the panel horizontally at its anchor.
        RectTransform rt = transform as RectTransform;
        Vector2 anchoredPosition = rt.anchoredPosition;
        anchoredPosition.x = 0;
        rt.anchoredPosition = anchoredPosition;
        txtLikes.text = "0";
    }

    public void Show(UserInfo user) {
        this.user = user;
        Visible = true;

        // The user is stored before the fade so the callback can read it when the fade runs.
        UIFade.Instance.Show(0.5f, delegate () {
            gameObject.SetActive(true);

            MenuPanel.Instance.ChangeMenu((int)MenuPanel.eButton.Status, true);
            FieldPanel.Instance.menuPanel.SetActive(false);

            RabbitFace.Current.Dirt = false;
            RabbitFace.Current.SetAccessory(DataManager.Accessory.GetData(AccessoryData.eType.Rabbit, this.user.Rabbit));
            RabbitFace.Current.SetAccessory(DataManager.Accessory.GetData(AccessoryData.eType.Glasses, this.user.Glasses));
            RabbitFace.Current.SetAccessory(DataManager.Accessory.GetData(AccessoryData.eType.Neck, this.user.Neck));
            RabbitFace.Current.SetAccessory(DataManager.Accessory.GetData(AccessoryData.eType.Hat, this.user.Hat));
            RabbitFaceSlot.Instance.Visit();

            UIProfile.Instance.Visit(this.user);

            // Random.Range with ints excludes its upper bound, so the count starts between 0 and
            // 99.
            like = Random.Range(0, 100);
            txtLikes.text = like.ToString();
            btnLike.interactable = true;

            // The visit message appears only on the first visit, which is then recorded in
            // Tutorials.
            if (UserData.Current.Tutorials[(int)eTutorial.Visting] == false) {
                UserData.Current.Tutorials[(int)eTutorial.Visting] = true;
                UIMessage.Instance.Show(GoogleDocsLocalization.Instance.Get("message_visit"));
            }

            AccessoryRoomPanel.Instance.tmMenu.gameObject.SetActive(false);

            UIRabbitTalk.Instance.Show(UIRabbitTalk.eType.Visit, GoogleDocsLocalization.Instance.Get("visit_greeting"));
        });

        // This runs right after the fade starts, with Visible already updated.
        UIRabbitTalk.Instance.Check();
    }

    public void Hide() {
        Visible = false;
        UIFade.Instance.Show(0.5f, delegate () {
            FieldPanel.Instance.menuPanel.SetActive(true);
            UIProfile.Instance.Visit(null);

            // This undoes the visit setup: Dirt is set back on and the face slot is reloaded.
            RabbitFace.Current.Dirt = true;
            RabbitFaceSlot.Instance.Reload();

            AccessoryRoomPanel.Instance.tmMenu.gameObject.SetActive(true);

            gameObject.SetActive(false);
        });

        UIRabbitTalk.Instance.Check();
    }

    public void OnBtnLike() {
        txtLikes.text = (++like).ToString();
        // The button is disabled after one like and enabled again by the next Show.
        btnLike.interactable = false;
    }
}
