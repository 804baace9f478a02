// Stand-in for the Unity engine: the legacy particle emitter; nothing is drawn, it keeps whether it emits.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
}
