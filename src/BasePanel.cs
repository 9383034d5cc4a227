using UnityEngine;

/// <summary>
/// 패널 베이스 (ListPanel&lt;TCell&gt;)
/// </summary>
public abstract class BasePanel : MonoBehaviour {
}
