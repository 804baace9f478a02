// Stand-in for the Unity engine: a running coroutine, stepped by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;
        private int yieldFrame;
        private float resumeTime;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            stack.Clear();
            owner.coroutines.Remove(this);
        }

        /// <summary>True when what the coroutine waits on lets it go on in this phase of the frame.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (waitingOn is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (waitingOn is WaitForSeconds)
            {
                // Never in the frame that yielded it, even for 0 seconds.
                return Time.frameCount > yieldFrame && Time.time >= resumeTime;
            }
            if (waitingOn is Coroutine)
            {
                return ((Coroutine)waitingOn).finished;
            }
            if (waitingOn is WWW)
            {
                return ((WWW)waitingOn).isDone;
            }
            if (waitingOn is AsyncOperation)
            {
                return ((AsyncOperation)waitingOn).isDone;
            }
            return Time.frameCount > yieldFrame;
        }

        internal void Step()
        {
            while (stack.Count > 0 && !finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                waitingOn = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                }
                return;
            }
            if (!finished)
            {
                Stop();
            }
        }
    }
}
