/// <summary>
/// Ad plugin contract: Initialize takes an app code, and the other calls show or hide ads.
/// </summary>
public interface CaulyPluginInterface
{
	void Initialize(string appCode);
	void ShowCaulySquareOfferwall();
	void ShowCaulySquareDisplayAd();
	void ShowCaulySquareCloseAd();
	void ShowCaulySquareToastAd();
	void ShowAd();
	void HideAd();
}
