// Stand-in for the Unity engine.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }
}
