/*
 * Maps each interface call to the lowerCamelCase static Java method of the same name on a fixed
 * class, passing its arguments through AN_ProxyPool.CallStatic.
 */
using UnityEngine;

public class CaulyPluginAndroid: CaulyPluginInterface
{
    private const string CLASS_NAME = "com.soldefen.thirdparty.cauly.CaulyPluginManager";

    private static void CallActivityFunction(string methodName, params object[] args)
    {
        AN_ProxyPool.CallStatic(CLASS_NAME, methodName, args);
    }

    public void Initialize(string appCode)
    {
        // Initialize also fetches the current Unity activity from UnityPlayer.currentActivity and
        // sends it ahead of the app code.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        CallActivityFunction("initialize", activity, appCode);
    }

    public void ShowCaulySquareOfferwall()
    {
        CallActivityFunction("showCaulySquareOfferwall");
    }

    public void ShowCaulySquareDisplayAd()
    {
        CallActivityFunction("showCaulySquareDisplayAd");
    }

    public void ShowCaulySquareCloseAd()
    {
        CallActivityFunction("showCaulySquareCloseAd");
    }

    public void ShowCaulySquareToastAd()
    {
        CallActivityFunction("showCaulySquareToastAd");
    }

	public void ShowAd()
	{
		CallActivityFunction("showAd");
	}

	public void HideAd()
	{
		CallActivityFunction("hideAd");
	}
}
