// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        ASCIICapable = 1
    }
}
