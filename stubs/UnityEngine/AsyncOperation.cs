// Stand-in for the Unity engine: a scene load in progress, done on the frame after it was asked.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int doneFrame = int.MaxValue;

        public bool isDone
        {
            get { return Time.frameCount >= doneFrame; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }
}
