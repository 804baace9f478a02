// Stand-in for the Unity engine: a GUI style; its settings are held.
namespace UnityEngine
{
    public class GUIStyle
    {
        public string name = string.Empty;
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
    }
}
