// Stand-in for the Unity engine: finds a script type by name in the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class TypeFinder
    {
        private static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        public static Type Find(string name)
        {
            Type type;
            if (!cache.TryGetValue(name, out type))
            {
                LoadProgramAssemblies();
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));
                cache[name] = type;
            }
            return type;
        }

        // Unity loads every script assembly of the game at start; here they load when first used.
        private static void LoadProgramAssemblies()
        {
            foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    System.Reflection.AssemblyName assemblyName = System.Reflection.AssemblyName.GetAssemblyName(file);
                    if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == assemblyName.Name))
                    {
                        System.Reflection.Assembly.Load(assemblyName);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
