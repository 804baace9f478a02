// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal, Bold, Italic, BoldAndItalic
    }
}
