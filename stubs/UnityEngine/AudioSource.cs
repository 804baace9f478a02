// Stand-in for the Unity engine: a sound player; no sound is made, the settings are held.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public void Stop()
        {
        }
    }
}
