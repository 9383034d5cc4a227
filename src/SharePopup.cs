/*
 * Shows a captured texture in a popup. On OK it opens the Android share sheet with that texture, a
 * localized title, a description and a store link, and counts a share quest.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 스크린 캡처, 공유하기 기능
/// </summary>
public class SharePopup : BasePopup
{
    public enum ePlace
    {
        Main,
        Rebirth,
        Real
    }
    public RawImage image;

    public static SharePopup Instance { get; private set; }

    private AspectRatioFitter aspect;
    private Texture2D tex;
    private string desc;
    private ePlace place;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        aspect = image.GetComponent<AspectRatioFitter>();
    }

    /// <summary> 카메라 캡처 이미지를 가져온다. </summary>
    public void Show(Texture2D texture, string desc, ePlace place)
    {
        base.Show();

        image.texture = texture;
        tex = texture;
        this.desc = desc;
        this.place = place;

        // Keeps the preview's proportions, e.g. a 1080×1920 capture gives 0.5625.
        aspect.aspectRatio = (float)texture.width / (float)texture.height;
    }

    public override void OnBtnOK()
    {
        // Unlike the base OK, this does not close the popup or raise onOK. The message holds
        // "[title]", the description and the market URL, one per line.
        AndroidSocialGate.StartShareIntent(GoogleDocsLocalization.Instance.Get("title"), string.Format("[{0}]\n{1}\n{2}", GoogleDocsLocalization.Instance.Get("title"), desc, AppData.MarketURL), tex, string.Empty);

        // 콘텐트 공유 퀘스트 추가
        UserData.Current.QuestCount[(int)UserData.eQuest.CONTENT_SHARE]++;
        Fabric.Answers.Answers.LogShare(null, null, null, null, null);
    }
}
