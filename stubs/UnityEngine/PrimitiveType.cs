// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere, Capsule, Cylinder, Cube, Plane, Quad = 5
    }
}
