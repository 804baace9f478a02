// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum TextAlignment
    {
        Left, Center
    }
}
