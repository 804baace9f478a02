// Stand-in for the Unity engine: one state of a GUI style.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor;
    }
}
