// Stand-in for the Unity engine: the immediate-mode GUI. Nothing is drawn; the labels drawn this frame
// are kept, in screen pixels from the top left, for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>Stand-in only: the labels of this frame's OnGUI calls, placed by the matrix.</summary>
        public static readonly List<KeyValuePair<Rect, string>> Labels = new List<KeyValuePair<Rect, string>>();

        public static GUISkin skin = new GUISkin();

        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Vector3 corner = matrix.MultiplyPoint3x4(new Vector3(position.x, position.y, 0f));
            Labels.Add(new KeyValuePair<Rect, string>(new Rect(corner.x, corner.y, position.width * matrix.m00, position.height * matrix.m11), text));
        }

        /// <summary>No keys reach the field: the text comes back unchanged.</summary>
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            return text;
        }

        public static void SetNextControlName(string name)
        {
        }

        public static void FocusControl(string name)
        {
        }
    }
}
