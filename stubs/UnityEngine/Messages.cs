// Stand-in for the Unity engine: calls a script's message methods by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        private static MethodInfo Find(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + ":" + withArgument;
            MethodInfo method;
            if (cache.TryGetValue(key, out method))
            {
                return method;
            }
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
                method = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
            }
            cache[key] = method;
            return method;
        }

        /// <summary>Calls the method; a coroutine method is started. False when the script has no such method.</summary>
        public static bool Send(Component target, string name, object value, bool withArgument)
        {
            MethodInfo method = Find(target.GetType(), name, withArgument);
            if (method == null)
            {
                return false;
            }
            object result = Call(target, method, value);
            if (result is IEnumerator && target is MonoBehaviour)
            {
                ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
            }
            return true;
        }

        private static object Call(Component target, MethodInfo method, object value)
        {
            object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { value };
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
