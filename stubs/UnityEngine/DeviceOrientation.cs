// Stand-in for the Unity engine.
namespace UnityEngine
{
    public enum DeviceOrientation
    {
        Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown
    }
}
