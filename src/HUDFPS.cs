using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class HUDFPS : MonoBehaviour
{
    private Text txtFPS;

    public float updateInterval = 0.5f;
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Start()
    {
        txtFPS = GetComponent<Text>();
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds instantaneous FPS scaled by timeScale, so the result is the mean FPS per frame.
        // Example: frames of 0.02 s and 0.04 s at timeScale 1 give (50+25)/2 = 37.5.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            txtFPS.text = string.Format("{0:F2}", fps);

            if (fps < 10)
            {
                txtFPS.color = Color.red;
            }
            else if (fps < 30)
            {
                txtFPS.color = Color.yellow;
            }
            else
            {
                txtFPS.color = Color.green;
            }
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
