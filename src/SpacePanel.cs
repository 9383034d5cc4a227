/*
 * Panel that starts hidden in Awake; Show and Hide set Visible and make the game object's active
 * state match it.
 */
using UnityEngine;

public class SpacePanel : MonoBehaviour {
    public static SpacePanel Instance { get; private set; }

    public bool Visible { get; private set; }

    void Awake () { 
        Instance = this;
        Hide();
    }
	
	public void Show () {
        Visible = true;
        gameObject.SetActive(Visible);
    }

    public void Hide () {
        Visible = false;
        gameObject.SetActive(Visible);
    }
}
