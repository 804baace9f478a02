// Stand-in for the Unity engine: log output, printed with its level and kept in UnityHost.Logs.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>False, as in the shipped build; a test may set it.</summary>
        public static bool isDebugBuild;

        public static void Log(object message)
        {
            UnityHost.Log("Log", Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            UnityHost.Log("Warning", Convert.ToString(message));
        }

        public static void LogError(object message)
        {
            UnityHost.Log("Error", Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            UnityHost.Log("Exception", exception.ToString());
        }
    }
}
