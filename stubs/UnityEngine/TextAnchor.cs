// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperCenter = 1
    }
}
