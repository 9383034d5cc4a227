/*
 * Drives a shared clock for simple UI tweens: each subclass calls base.Update and then
 * interpolates by time / duration. Loop jumps back to 0 at duration. PingPong runs the clock down
 * to 0 and then up again. Once lets it keep growing.
 */
using UnityEngine;

public class UITween : MonoBehaviour
{
    public enum eRepeat
    {
        Once,
        Loop,
        PingPong,
    }

    public float duration = 1f;
    public float delay;
    public eRepeat repeat;

    protected float time;
    protected float interval;

    protected bool direction = true;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (direction == true)
        {
            time += Time.deltaTime;
        }
        else if (direction == false)
        {
            time -= Time.deltaTime;
        }

        // Loop drops any overshoot past duration. Once keeps counting, and the subclasses' Lerp
        // calls clamp the ratio to 1, so the end value holds.
        if (direction == true && time >= duration)
        {
            switch (repeat)
            {
                case eRepeat.Once:
                    break;
                case eRepeat.Loop:
                    time = 0f;
                    break;
                case eRepeat.PingPong:
                    direction = false;
                    break;
            }
        }
        else if (direction == false && time <= 0f && repeat == eRepeat.PingPong)
        {
            direction = true;
        }
    }

    public void Restart()
    {
        // Only time is reset and direction is kept. A restart while PingPong runs backward lets
        // the clock dip below 0 and then turn forward on the next frame.
        time = 0f;
    }
}


[RequireComponent(typeof(UnityEngine.UI.Image))]
public class UITweenColor : UITween
{
    public Color startColor = Color.white;
    public Color endColor = Color.white;

    UnityEngine.UI.Image image;

    protected override void Awake()
    {
        image = GetComponent<UnityEngine.UI.Image>();
        // Applying startColor in Awake shows the start color before the first Update.
        image.color = startColor;
    }

    protected override void Update()
    {
        base.Update();
        image.color = Color.Lerp(startColor, endColor, time / duration);
    }
}

public class UITweenRotate : UITween
{
    public Vector3 start = Vector3.zero;
    public Vector3 end = Vector3.zero;

    Transform tm;

    protected override void Awake()
    {
        tm = transform;
    }

    protected override void Update()
    {
        base.Update();
        // Euler angles interpolate per axis, so start (0,0,0) and end (0,0,360) turn a full
        // circle, passing 180 at the midpoint.
        tm.localEulerAngles = Vector3.Lerp(start, end, time / duration);
    }
}

public class UITweenScale : UITween
{
    public Vector3 start = Vector3.one;
    public Vector3 end = Vector3.one;

    Transform tm;

    protected override void Awake()
    {
        tm = transform;
    }

    protected override void Update()
    {
        base.Update();
        tm.localScale = Vector3.Lerp(start, end, time / duration);
    }
}
