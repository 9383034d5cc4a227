/*
 * Static front for an Android ad plugin, where every call goes through a lazily created singleton
 * component that owns the platform bridge. Each wrapper forwards only when the bridge exists.
 */
using UnityEngine;

public class CaulyPlugin : MonoBehaviour
{
    private static CaulyPlugin _instance = null;
    private CaulyPluginInterface plugin;

	public static CaulyPlugin Instance
	{
		get
		{
			if (_instance == null)
			{
				// Reuses a component already in the scene, otherwise creates a GameObject named
				// after the type; Init runs on the first access that finds no cached instance.
				_instance = FindObjectOfType(typeof(CaulyPlugin)) as CaulyPlugin;

				if (_instance == null)
				{
					GameObject obj = new GameObject();
					_instance = obj.AddComponent<CaulyPlugin>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			    _instance.Init();
			}

			return _instance;
		}
	}

    void Init()
	{
	    // Only the Android bridge is built, whatever the running platform.
	    plugin = new CaulyPluginAndroid();
	}

	public static void Initialize(string appCode)
	{
		if (Instance != null && Instance.plugin != null)
		{
			Instance.plugin.Initialize(appCode);
		}
	}

    public static void ShowCaulySquareOfferwall()
    {
		if (Instance != null && Instance.plugin != null)
		{
        	Instance.plugin.ShowCaulySquareOfferwall();
		}
    }

    public static void ShowCaulySquareDisplayAd()
    {
		if (Instance != null && Instance.plugin != null)
		{
            Instance.plugin.ShowCaulySquareDisplayAd();
		}
    }

    public static void ShowCaulySquareCloseAd()
    {
		if (Instance != null && Instance.plugin != null)
		{
            Instance.plugin.ShowCaulySquareCloseAd();
		}
    }

    public static void ShowCaulySquareToastAd()
    {
		if (Instance != null && Instance.plugin != null)
		{
            Instance.plugin.ShowCaulySquareToastAd();
		}
    }
	  
	public static void ShowAd()
	{
		if (Instance != null && Instance.plugin != null)
		{
            Instance.plugin.ShowAd();
		}
	}

	public static void HideAd()
	{
		if (Instance != null && Instance.plugin != null)
		{
            Instance.plugin.HideAd();
		}
	}
}
