// Stand-in for the Unity engine: a Java object of the Android player. A call is recorded and logged
// (UnityHost.Recorded) and answered from Answers, by method name, else with the type's default.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Stand-in only: what the device answers, by method name.</summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>
        {
            { "getPackageName", "com.standin.game" }
        };

        private readonly string path;

        internal AndroidJavaObject(string path, bool unused)
        {
            this.path = path;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            UnityHost.Record("AndroidJava " + path + "." + methodName + "(" + string.Join(", ", args.Select(a => System.Convert.ToString(a))) + ")");
            object answer;
            return Answers.TryGetValue(methodName, out answer) ? (T)answer : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(path + "." + fieldName, false) : default(T);
        }
    }
}
