// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2
    }
}
