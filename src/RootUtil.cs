// com.soldefen.rootutil.RootUtil.isDeviceRooted() 교체하지 말자.

using UnityEngine;

public class RootUtil : MonoBehaviour
{
    const string CLASS_NAME = "com.soldefen.rootutil.RootUtil";

	/// <summary>
	/// 루팅 여부 반환 - 루트 권한이 있는 경우 true 반환
	/// </summary>
    public static bool IsDeviceRooted()
    {
        // Requires the Android plugin class at runtime; the constructor throws rather than
        // returning null if the class is absent.
        using AndroidJavaClass _java = new AndroidJavaClass(CLASS_NAME);
		if (_java != null)
            return _java.CallStatic<bool>("isDeviceRooted");
        return false;
    }
}
