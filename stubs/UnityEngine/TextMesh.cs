// Stand-in for the Unity engine: 3D text; the text and its settings are held, nothing is drawn. Its
// renderer's bounds come from the text: with no glyphs, a line is the font size tall (100 at size 0, as the
// game's fonts are made) times characterSize, and each character half as wide.
using System.Linq;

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

        internal Bounds LocalBounds()
        {
            string[] lines = text.Split('\n');
            float em = (fontSize > 0 ? fontSize : 100) * characterSize;
            Vector3 size = new Vector3(lines.Max(l => l.Length) * em * 0.5f, lines.Length * em * lineSpacing, 0f);
            // The anchor is the point of the box at the object's position.
            int column = (int)anchor % 3;
            int row = (int)anchor / 3;
            return new Bounds(new Vector3((1 - column) * size.x / 2f, (row - 1) * size.y / 2f, 0f), size);
        }
    }
}
