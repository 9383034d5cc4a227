// Small working replacement of Unity UI Extensions' HorizontalScrollSnap, written from its callers: a row of full-screen pages, one shown at a time.
namespace UnityEngine.UI.Extensions
{
    /// <summary>Keeps the current page (0-based); SetScreen switches pages and raises onScreenChanged on a change.</summary>
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public delegate void OnScreenChanged(int screen);

        public event OnScreenChanged onScreenChanged;

        int currentScreen;

        public int CurrentScreen()
        {
            return currentScreen;
        }

        /// <summary>Shows the page at once (there is no slide animation to wait for).</summary>
        public void SetScreen(int screen, bool immediately)
        {
            if (screen == currentScreen) return;
            currentScreen = screen;
            if (onScreenChanged != null) onScreenChanged(screen);
        }
    }
}
