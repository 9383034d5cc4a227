/*
 * Shows a randomly chosen background sprite on this object's SpriteRenderer, once at Awake and
 * again whenever Change or ChangeTrip is called. Every change first remembers the sprite it
 * replaces, so Restore can step back one sprite.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {

    public Sprite[] backgrounds;
    public Sprite[] backgroundsTrip;

	SpriteRenderer sr;
    Sprite lastBackground;

	public static BackgroundManager Instance {
		get;
		private set;
	}

	void Awake() {
		Instance = this;

		sr = GetComponent<Renderer>() as SpriteRenderer;

		Change();
	}

    int lastBack = -1;
    int lastTrip = -1;

    /// <summary>
    /// Keeps drawing while the pick equals the last normal background and there is more than one to
    /// choose from, so the same sprite never repeats twice in a row; with one sprite, that sprite
    /// is reused.
    /// </summary>
    public void Change() {
        lastBackground = sr.sprite;

        int rand;
        do {
            rand = Random.Range(0, backgrounds.Length);
        } while (rand == lastBack && backgrounds.Length > 1);

        lastBack = rand;
        sr.sprite = backgrounds[lastBack];
    }

    public void Change(Sprite sprite) {
        lastBackground = sr.sprite;
        sr.sprite = sprite;
    }

    /// <summary>
    /// Tracks its own last index, so normal and trip picks do not constrain each other.
    /// </summary>
    public void ChangeTrip() {
        lastBackground = sr.sprite;

        int rand;
        do {
            rand = Random.Range(0, backgroundsTrip.Length);
        } while (rand == lastTrip && backgroundsTrip.Length > 1);

        lastTrip = rand;
        sr.sprite = backgroundsTrip[lastTrip];
    }

    /// <summary>
    /// Goes back one step only: a second Restore shows the same sprite again, because
    /// lastBackground is changed only by the change methods.
    /// </summary>
    public void Restore() {
        sr.sprite = lastBackground;
    }

}
