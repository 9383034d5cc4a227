/*
 * On Android and in the editor, Escape first tries BasePopup.ClosePopup, and it opens the exit
 * popup only when that returns false.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
    public static bool TnkExit = false;

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && false == BasePopup.ClosePopup())
            {
                ExitPopup.Instance.Show();
            }
        }
    }
}
