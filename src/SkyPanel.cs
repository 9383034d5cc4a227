/*
 * Shows sky backgrounds by accessory index. Awake collects all child UISky objects, inactive ones
 * included, hides them, then shows the one saved in the sky accessory slot. Show reveals another
 * by index without hiding the rest.
 */
using UnityEngine;

public class SkyPanel : MonoBehaviour {
    public static SkyPanel Instance { get; private set; }
    public Sprite[] preview;

    public int Current {
        get {
            return UserData.Current.Accessory[(int)eAccessory.Sky];
        }
    }

    private UISky[] skies;

    void Awake() {
        Instance = this;
        skies = transform.GetComponentsInChildren<UISky>(true);
        for (int i = 0; i < skies.Length; i++) {
            skies[i].Hide();
        }

        skies[UserData.Current.Accessory[(int)eAccessory.Sky]].Show();
    }

    public void Show(int index) {
        skies[index].Show();
    }
}
