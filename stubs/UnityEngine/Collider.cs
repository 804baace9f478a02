// Stand-in for the Unity engine: a collider's settings.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }
}
