/*
 * Plays a sprite sequence on an Image at fps frames per second, either once or in a loop.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UISpriteAnimation : MonoBehaviour
{
    public float fps = 10f;       // Animation framerate
    public Sprite[] sprites;      // Animation frames
    public bool playOnStart = true;
    public float delay;
    public UITween.eRepeat repeat;
    Image image;
    int index;
    float interval;
    float time;

    void Awake()
    {
        // Starting at sprites.Length keeps Update idle until Play. time begins at -delay, so with
        // fps 10 and delay 0.5 the first frame is drawn after 0.6 seconds.
        index = playOnStart ? 0 : sprites.Length;
        interval = 1f / fps;
        time -= delay;

        image = GetComponent<Image>();
        image.enabled = playOnStart;
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time < interval || index >= sprites.Length)
        {
            return;
        }

        // Subtracting the interval keeps the leftover time, so frame timing does not drift; at
        // most one frame is drawn per Update.
        time -= interval;
        image.sprite = sprites[index];

        if (++index >= sprites.Length)
        {
            // Any repeat other than Loop, PingPong included, hides the image after the last frame.
            if (repeat == UITween.eRepeat.Loop)
            {
                time -= delay;
                index = 0;
            }
            else
            {
                image.enabled = false;
            }
        }
    }
    
    public void Play()
    {
        index = 0;
        time = -delay;
        image.enabled = true;
        // sprites must not be empty here.
        image.sprite = sprites[index];
    }
}
