// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum FullScreenMovieScalingMode
    {
        AspectFit = 1
    }
}
