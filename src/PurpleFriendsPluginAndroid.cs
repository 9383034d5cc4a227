using UnityEngine;

public class PurpleFriendsPluginAndroid: PurpleFriendsPluginInterface
{
    private const string CLASS_NAME = "com.soldefen.thirdparty.purplefriends.PurpleFriendsManager";

    private static void CallActivityFunction(string methodName, params object[] args)
    {
        AN_ProxyPool.CallStatic(CLASS_NAME, methodName, args);
    }

    /* PF 프로젝트 초기화 */
    public void Initialize(string appCode)
    {
        // Initialization passes the current Unity activity first, then the app code, to the Java
        // manager.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        CallActivityFunction("initialize", activity, appCode);
    }
    
    /* 플로팅 버튼 UI 초기화 */
    public void StartFloatingADUI(int type)
    {
        // type should be FLOATING_AD_SINGLE_BUTTON_MODEL or FLOATING_AD_DRAWER_MODEL.
        CallActivityFunction("startFloatingADUI", type);
    }

    /* 플로팅 버튼 UI 종료 */
    public void StopFloatingBtnUIService()
    {
        CallActivityFunction("stopFloatingBtnUIService");
    }

    /* 화면에 플로팅 버튼 표시 */
    public void ShowFloatingADUI()
    {
        CallActivityFunction("showFloatingADUI");
    }

    /* 화면에서 플로팅 버튼을 숨김 */
    public void HideFloatingADUI()
    {
        CallActivityFunction("hideFloatingADUI");
    }

    /* 각종 리소스 해제 */
    public void Terminate()
    {
        CallActivityFunction("terminate");
    }

    /* 플로팅 버튼을 이동 가능 상태로 설정. 커피캣 프로젝트에서 호출하지 않고 넘어가도록 함 */
    public void SetMovable()
    {
        CallActivityFunction("setMovable");
    }

    /* 플로팅 버튼의 위치를 초기화 */
    public void SetFBInitPosition(int x, int y)
    {
        // x and y are passed unchanged to the Java side; no unit conversion is done here.
        CallActivityFunction("setFBInitPosition", x, y);
    }
}
