// Stand-in for the Unity engine: scripts, their messages and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void ResetForClone(GameObject go)
        {
            base.ResetForClone(go);
            awoken = false;
            started = false;
            enabledCalled = false;
            coroutines = new List<Coroutine>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>As in Unity, stops only the coroutines started by name; the game starts none so.</summary>
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.Stop();
            }
        }
    }
}
