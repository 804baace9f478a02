// Stand-in for the Unity engine: the on-screen keyboard's settings, held and read back.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;
    }
}
