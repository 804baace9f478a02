// Stand-in for the Unity engine: a font (a blank placeholder: no glyphs).
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
