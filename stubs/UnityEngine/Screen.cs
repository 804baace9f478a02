// Stand-in for the Unity engine: the screen, set by the host or a test (1024x768 by default).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static float dpi { get; private set; } = 132f;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait;
        public static bool autorotateToPortraitUpsideDown;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;

        public static Resolution currentResolution
        {
            // Here this is the same as width and height, but in Unity, when windowed, it is the
            // desktop's resolution.
            get { return new Resolution { width = width, height = height }; }
        }

        internal static void Set(int w, int h, float d)
        {
            width = w;
            height = h;
            dpi = d;
        }
    }
}
