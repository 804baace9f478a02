// Stand-in for the Unity engine: a texture setting.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }
}
