// Stand-in for the Unity engine: 3D text; the text and its settings are held, nothing is drawn.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text = string.Empty;
        public Font font;
        public int fontSize;
        public float characterSize = 1f;
        public float lineSpacing = 1f;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }
}
