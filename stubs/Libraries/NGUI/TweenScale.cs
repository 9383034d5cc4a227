// Small working replacement of NGUI's TweenScale, written from its callers: while enabled, scales its object back and forth between two sizes.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1f;

    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.PingPong(elapsed / duration, 1f) : 1f;
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}
