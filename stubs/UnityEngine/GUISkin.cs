// Stand-in for the Unity engine: the GUI's look; its settings are held.
namespace UnityEngine
{
    public class GUISkin
    {
        public GUISettings settings = new GUISettings();
    }
}
