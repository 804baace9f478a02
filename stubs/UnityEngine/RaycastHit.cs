// Stand-in for the Unity engine: what a ray cast hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }
}
