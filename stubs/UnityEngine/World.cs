// Stand-in for the Unity engine: the live objects, their lifecycle, the frame loop and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class World
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Queue<KeyValuePair<string, AsyncOperation>> pendingLoads = new Queue<KeyValuePair<string, AsyncOperation>>();
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        public static readonly List<string> SceneOrder = new List<string>();
        public static bool InFrame;
        private static bool loading;

        public static void Clear()
        {
            // The old world's objects are gone: references kept to them compare equal to null.
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            Objects.Clear();
            scripts.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            Builders.Clear();
            SceneOrder.Clear();
            InFrame = false;
            loading = false;
        }

        public static void Add(GameObject go)
        {
            if (!Objects.Contains(go))
            {
                Objects.Add(go);
            }
        }

        public static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                scripts.Add(mb);
                Messages.Send(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Messages.Send(mb, "OnEnable", null, false);
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Messages.Send(mb, "OnDisable", null, false);
            }
        }

        public static void ActiveChanged(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                if (active)
                {
                    Wake(mb);
                }
                else
                {
                    mb.StopAllCoroutines();
                    Disable(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActiveChanged(child.gameObject);
                }
            }
        }

        public static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || b.gameObject == null || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                Wake(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed)
            {
                pendingDestroy.Add(obj);
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.transform.SetParentRaw(null);
                Objects.Remove(go);
                go.destroyed = true;
            }
            else if (component is Transform)
            {
                // Destroying a Transform removes its whole GameObject here, whereas Unity refuses
                // and logs an error.
                DestroyNow(component.gameObject);
            }
            else if (component != null)
            {
                DestroyComponent(component);
                if (component.gameObject != null)
                {
                    component.gameObject.components.Remove(component);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                mb.StopAllCoroutines();
                if (mb.awoken)
                {
                    Messages.Send(mb, "OnDestroy", null, false);
                }
                scripts.Remove(mb);
            }
            c.destroyed = true;
        }

        private static MonoBehaviour[] Running()
        {
            return scripts.Where(s => !s.destroyed && s.enabledCalled).ToArray();
        }

        private static void SendAll(string message, Func<MonoBehaviour, bool> filter)
        {
            foreach (MonoBehaviour s in Running())
            {
                if (!s.destroyed && s.enabledCalled && filter(s))
                {
                    Messages.Send(s, message, null, false);
                }
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour s in scripts.ToArray())
            {
                foreach (Coroutine c in s.coroutines.ToArray())
                {
                    if (!c.finished && !s.destroyed && s.gameObject.activeInHierarchy && c.Ready(endOfFrame))
                    {
                        c.Step();
                    }
                }
            }
        }

        public static void RunFrame()
        {
            InFrame = true;
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (MonoBehaviour s in Running())
            {
                if (!s.started && !s.destroyed && s.enabledCalled)
                {
                    s.started = true;
                    Messages.Send(s, "Start", null, false);
                }
            }
            while (Time.NextFixedStep())
            {
                SendAll("FixedUpdate", s => s.started);
            }
            SendAll("Update", s => s.started);
            StepCoroutines(false);
            SendAll("LateUpdate", s => s.started);
            GUI.Labels.Clear();
            // OnGUI runs once a frame here, whereas Unity calls it at least twice a frame, for
            // layout and repaint, and again for each input event.
            SendAll("OnGUI", s => s.started);
            StepCoroutines(true);
            foreach (Object obj in pendingDestroy.ToArray())
            {
                pendingDestroy.Remove(obj);
                DestroyNow(obj);
            }
            InFrame = false;
            RunLoads();
            Input.EndFrame();
        }

        public static void LoadLevel(string name, AsyncOperation operation)
        {
            pendingLoads.Enqueue(new KeyValuePair<string, AsyncOperation>(name, operation));
            if (!InFrame)
            {
                RunLoads();
            }
        }

        private static void RunLoads()
        {
            if (loading)
            {
                return;
            }
            loading = true;
            while (pendingLoads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = pendingLoads.Dequeue();
                string name = load.Key;
                bool additive = name.StartsWith("+");
                if (additive)
                {
                    name = name.Substring(1);
                }
                Build(name, additive);
                if (load.Value != null)
                {
                    // A load that carries an operation is built right away here, just as a plain
                    // load is, whereas Unity's asynchronous loads proceed in the background over
                    // later frames.
                    load.Value.doneFrame = Time.frameCount + 1;
                }
            }
            loading = false;
        }

        private static void Build(string name, bool additive)
        {
            if (!SceneOrder.Contains(name))
            {
                SceneOrder.Add(name);
            }
            // The index passed to OnLevelWasLoaded is the scene's place in registration order,
            // with unregistered names added at the end, whereas Unity passes the index from the
            // build settings.
            int index = SceneOrder.IndexOf(name);
            if (!additive)
            {
                foreach (GameObject go in Objects.ToArray())
                {
                    if (go.transform.parent == null && !go.keptOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                pendingDestroy.RemoveAll(o => o.destroyed);
                Application.SetLoadedLevel(name);
            }
            Action builder;
            if (Builders.TryGetValue(name, out builder))
            {
                UnityHost.Log("Log", "(stand-in) loading scene " + name + (additive ? " (additive)" : string.Empty));
                builder();
            }
            else
            {
                Debug.Log("Scene '" + name + "' has no builder: loaded empty");
            }
            if (!additive)
            {
                foreach (MonoBehaviour s in scripts.ToArray())
                {
                    if (!s.destroyed && s.gameObject.activeInHierarchy)
                    {
                        Messages.Send(s, "OnLevelWasLoaded", index, true);
                    }
                }
            }
        }

        public static void SendToAll(string message, object value)
        {
            foreach (MonoBehaviour s in scripts.ToArray())
            {
                if (!s.destroyed && s.gameObject.activeInHierarchy)
                {
                    Messages.Send(s, message, value, value != null);
                }
            }
        }
    }
}
