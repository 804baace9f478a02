// Stand-in for the Unity engine: input, set by the host or a test for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly Queue<KeyValuePair<KeyCode, bool>> queued = new Queue<KeyValuePair<KeyCode, bool>>();
        private static readonly bool[] mouseHeld = new bool[3];
        private static readonly bool[] mouseDown = new bool[3];
        private static readonly Queue<KeyValuePair<int, bool>> mouseQueue = new Queue<KeyValuePair<int, bool>>();

        public static Vector3 mousePosition;
        /// <summary>What was typed for the next frame; null when nothing was.</summary>
        private static string nextInputString;

        /// <summary>Stand-in only: the mouse moves there, the button goes down next frame and up the frame after.</summary>
        public static void QueueClick(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
            mouseQueue.Enqueue(new KeyValuePair<int, bool>(0, true));
            mouseQueue.Enqueue(new KeyValuePair<int, bool>(0, false));
        }

        /// <summary>Stand-in only: the key goes down next frame and up the frame after.</summary>
        public static void QueueKey(KeyCode key)
        {
            queued.Enqueue(new KeyValuePair<KeyCode, bool>(key, true));
            queued.Enqueue(new KeyValuePair<KeyCode, bool>(key, false));
        }

        /// <summary>Stand-in only: typed text for the next frame; it replaces the text of an open on-screen keyboard.</summary>
        public static void QueueText(string text)
        {
            nextInputString += text;
        }

        internal static void Reset()
        {
            down.Clear();
            queued.Clear();
            mouseQueue.Clear();
            for (int i = 0; i < 3; i++)
            {
                mouseHeld[i] = mouseDown[i] = false;
            }
            mousePosition = Vector3.zero;
            nextInputString = null;
            TouchScreenKeyboard.Reset();
        }

        internal static void BeginFrame()
        {
            if (mouseQueue.Count > 0)
            {
                KeyValuePair<int, bool> m = mouseQueue.Dequeue();
                mouseHeld[m.Key] = mouseDown[m.Key] = m.Value;
            }
            if (queued.Count > 0)
            {
                KeyValuePair<KeyCode, bool> k = queued.Dequeue();
                if (k.Value)
                {
                    down.Add(k.Key);
                }
            }
            if (nextInputString != null)
            {
                TouchScreenKeyboard.Type(nextInputString);
            }
            nextInputString = null;
        }

        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < 3; i++)
            {
                mouseDown[i] = false;
            }
        }

        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }
}
