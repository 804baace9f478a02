// Stand-in for the Unity engine: a sound (a blank placeholder).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
