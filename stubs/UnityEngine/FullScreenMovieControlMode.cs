// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        Full, Minimal, CancelOnInput, Hidden
    }
}
