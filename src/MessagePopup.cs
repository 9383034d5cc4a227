using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 메시지 팝업
/// </summary>
public class MessagePopup : BasePopup
{
    public enum eButtonStyle
    {
        OK,
        OKCancel
    };

    #region Button + Text
    public Text txtOK;
    public Text txtCancel;

    public Text txtMessage;
    public Text txtTitle;
    public GameObject btnCancel;
    #endregion

    /// <summary>
    /// Set in Awake; the static Show methods throw if no MessagePopup has woken yet.
    /// </summary>
    public static MessagePopup Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    /// <summary>
    /// 확인 버튼의 알림 창
    /// </summary>
    /// <param name="message">들어갈 메세지를 적어주면 된다.</param>
    public static void Show(string message)
    {
        Instance.ShowMessage(message, eButtonStyle.OK, null, null);
    }

    /// <summary>
    /// 확인 버튼의 알림 창
    /// </summary>
    /// <param name="message">들어갈 메세지를 적어주면 된다.</param>
    /// <param name="onOK">확인 버튼을 누르고 난 후 일어날 일을 적어주면 된다. 예시에서 ---> onLogout 함수 </param>
    public static void Show(string message, EventHandler onOK)
    {
        Instance.ShowMessage(message, eButtonStyle.OK, onOK, null);
    }

    /// <summary>
    /// 확인 버튼, 취소 버튼의 알림 창
    /// </summary>
    /// <param name="message">들어갈 메세지를 적어주면 된다.</param>
    /// <param name="style">txt : MessagePopup.eButtonStyle -> eButtonStyle.OKCancel</param>
    /// <param name="onOK">확인 버튼을 누르고 난 후 일어날 일을 적어주면 된다. 예시에서 ---> popupRevival 함수 </param>
    /// <param name="onCancel">취소 버튼을 누르고 난 후 일어날 일을 적어주면 된다. 예시에서 -----> OnNextGuide </param>
    public static void Show(string message, eButtonStyle style, EventHandler onOK, EventHandler onCancel)
    {
        Instance.ShowMessage(message, style, onOK, onCancel);
    }

    private void ShowMessage(string message, eButtonStyle style, EventHandler onOK, EventHandler onCancel)
    {
        // Handlers are added, not replaced; they accumulate only until Close clears them.
        if (onOK != null)
            this.onOK += onOK;
        if (onCancel != null)
            this.onCancel += onCancel;

        // Only the Cancel button is toggled; txtTitle, txtOK and txtCancel are left unchanged
        // here.
        switch (style)
        {
            case eButtonStyle.OK:
            {
                btnCancel.SetActive(false);

                break;
            }
            case eButtonStyle.OKCancel:
            {
                btnCancel.SetActive(true);

                break;
            }
        }

        txtMessage.text = message;

        Show();
    }

    /// <summary>
    /// Closing via the close button counts as Cancel, so onCancel handlers still run.
    /// </summary>
    protected override void OnBtnClose()
    {
        OnBtnCancel();
    }
}
