// Stand-in for the Unity engine: what a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
