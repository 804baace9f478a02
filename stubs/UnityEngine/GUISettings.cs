// Stand-in for the Unity engine: the text field settings of a GUI skin, held.
namespace UnityEngine
{
    public class GUISettings
    {
        public Color selectionColor;
        public Color cursorColor;
        public float cursorFlashSpeed;
    }
}
