// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, MiddleCenter = 4
    }
}
