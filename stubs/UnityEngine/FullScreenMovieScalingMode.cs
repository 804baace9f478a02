// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum FullScreenMovieScalingMode
    {
        None, AspectFit, AspectFill, Fill
    }
}
