// Stand-in for the Unity engine: the on-screen keyboard. Its settings are held; the text that the host
// or a test types (Input.QueueText) replaces the text of the open keyboard, as the player's edit would.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;

        private static TouchScreenKeyboard open;

        public string text;
        public bool done;
        private bool shown = true;

        public bool active
        {
            set { shown = value; }
        }

        public static bool visible
        {
            get { return open != null && open.shown && !open.done; }
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            open = new TouchScreenKeyboard { text = text };
            return open;
        }

        internal static void Type(string typed)
        {
            if (visible)
            {
                open.text = typed;
            }
        }

        internal static void Reset()
        {
            open = null;
        }
    }
}
