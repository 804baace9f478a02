// Stand-in for the Unity engine: Object.Instantiate's copy of an object and its components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object Clone(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
            {
                Object copy = (Object)memberwiseClone.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (Object copied in map.Values)
            {
                Component c = copied as Component;
                if (c != null && !(c is Transform))
                {
                    RemapFields(c, map);
                }
            }
            clone.transform.parent = null;
            clone.transform.localPosition = source.transform.position;
            clone.transform.localRotation = source.transform.rotation;
            foreach (Object copied in map.Values)
            {
                if (copied is GameObject)
                {
                    World.Add((GameObject)copied);
                }
            }
            clone.Activate();
            return original is GameObject ? (Object)clone : map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            map[source] = go;
            go.layer = source.layer;
            go.tag = source.tag;
            go.activeSelf = source.activeSelf;
            go.transform.SetParentRaw(parent);
            go.transform.CopyLocal(source.transform);
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                // A shallow copy of every field, private and non-serialized ones too, so a list or
                // array field is shared by the original and the copy, and only Object references
                // that point into the copied tree are remapped afterwards; Unity's Instantiate
                // copies serialized fields only and gives each serialized collection its own copy.
                Component copy = (Component)memberwiseClone.Invoke(c, null);
                copy.ResetForClone(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CopyTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = f.GetValue(c) as Object;
                    Object mapped;
                    if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                }
            }
        }
    }
}
