// Stand-in for the Unity engine: legacy screen text; held, not drawn.
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public Material material = new Material((Shader)null);
    }
}
