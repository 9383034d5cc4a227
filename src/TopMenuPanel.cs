/*
 * Top menu that keeps one page active. Awake deactivates every page and opens the Capsule one.
 * Show deactivates the current page before activating the page at index.
 */
using UnityEngine;

public class TopMenuPanel : MonoBehaviour {
    public static TopMenuPanel Instance { get; private set; }
    
    public GameObject[] menu;

    public GameObject imgHandCloth;

    private int current;

    void Awake() {
        Instance = this;
        for (int i = 0; i < menu.Length; i++) {
            menu[i].SetActive(false);
        }
        current = (int)eTopMenu.Capsule;
        menu[current].SetActive(true);
    }

    public void Show(int index) {
        menu[current].SetActive(false);
        current = index;
        menu[current].SetActive(true);
    }
}
