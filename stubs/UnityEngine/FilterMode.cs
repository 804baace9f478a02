// Stand-in for the Unity engine: a texture setting.
namespace UnityEngine
{
    public enum FilterMode
    {
        Bilinear = 1
    }
}
