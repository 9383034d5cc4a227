/*
 * Static front for a floating-button ad plugin, built on the same lazily created singleton as
 * CaulyPlugin. Each method forwards to the Android bridge only when that bridge exists.
 */
using UnityEngine;

public class PurpleFriendsPlugin : MonoBehaviour
{
    /// <summary>
    /// Values for the type argument of StartFloatingADUI, passed to the Java side unchanged.
    /// </summary>
    public const int FLOATING_AD_SINGLE_BUTTON_MODEL = 1;
    public const int FLOATING_AD_DRAWER_MODEL = 2;

    private static PurpleFriendsPlugin _instance = null;
    private PurpleFriendsPluginInterface plugin;

	public static PurpleFriendsPlugin Instance
	{
		get
		{
			if (_instance == null)
			{
				// The first access finds or creates the component and runs Init, so any static
				// call works without placing the object in a scene.
				_instance = FindObjectOfType(typeof(PurpleFriendsPlugin)) as PurpleFriendsPlugin;

				if (_instance == null)
				{
					GameObject obj = new GameObject();
					_instance = obj.AddComponent<PurpleFriendsPlugin>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			    _instance.Init();
			}

			return _instance;
		}
	}

    void Init()
	{
	    plugin = new PurpleFriendsPluginAndroid();
	}
	  
    /* 모듈 초기화 */
    public static void Initialize(string appCode)
    {
		// Unlike CaulyPlugin, only the bridge is checked here, not the instance itself.
		if (Instance.plugin != null)
		{
			Instance.plugin.Initialize(appCode);
		}
    }

    /* 플로팅 버튼 UI 초기화 */
    public static void StartFloatingADUI(int type)
    {
		// The type should be one of the two constants above, but any int is forwarded as given.
		if (Instance.plugin != null)
		{
			Instance.plugin.StartFloatingADUI(type);
		}
    }

    /* 플로팅 버튼 UI 종료 */
    public static void StopFloatingBtnUIService()
    {
		if (Instance.plugin != null)
		{
			Instance.plugin.StopFloatingBtnUIService();
		}
    }

    /* 화면에 플로팅 버튼 표시 */
    public static void ShowFloatingADUI()
    {
		if (Instance.plugin != null)
		{
			Instance.plugin.ShowFloatingADUI();
		}
    }

    /* 화면에서 플로팅 버튼을 숨김 */
    public static void HideFloatingADUI()
    {
		if (Instance.plugin != null)
		{
			Instance.plugin.HideFloatingADUI();
		}
    }

    /* 각종 리소스 해제 */
    public static void Terminate()
    {
		if (Instance.plugin != null)
		{
			Instance.plugin.Terminate();
		}
    }

    /* 플로팅 버튼을 이동 가능 상태로 설정. 커피캣 프로젝트에서 호출하지 않고 넘어가도록 함 */
    public static void SetMovable()
    {
		if (Instance.plugin != null)
		{
			Instance.plugin.SetMovable();
		}
    }

    /* 플로팅 버튼의 위치를 초기화 */
    public static void SetFBInitPosition(int x, int y)
    {
		if (Instance.plugin != null)
		{
			Instance.plugin.SetFBInitPosition(x, y);
		}
    }
}
