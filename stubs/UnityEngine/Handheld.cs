// Stand-in for the Unity engine: the device. A movie is recorded in UnityHost.Recorded, not played.
namespace UnityEngine
{
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            UnityHost.Record("PlayFullScreenMovie " + path);
            return true;
        }
    }
}
