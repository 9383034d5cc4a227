using UnityEngine;

/// <summary>
/// MonoBehaviour 싱글톤 베이스. Instance is the object a subclass set in _instance (AdMob does it in Awake),
/// else the one found in the scene, else a new kept (DontDestroyOnLoad) GameObject with the component.
/// It does not rely on subclasses calling a base Awake.
/// </summary>
public class SSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
