// Stand-in for the Unity engine: Resources.Load from the Resources folder beside the program.
// Text files give a TextAsset; a .prefab (one component type name a line) gives a template GameObject;
// a blank placeholder (.mat, .png, .ttf, ...) gives a blank Material, Texture2D or Font. No file: null.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Stand-in only: the folder that stands for Unity's Resources folders.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml" };

        public static Object Load(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : LoadFile(file, Path.GetFileName(path));
        }

        private static Object LoadFile(string file, string name)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            if (textExtensions.Contains(ext))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (ext == ".prefab")
            {
                GameObject template = new GameObject(name, false);
                template.isTemplate = true;
                foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                {
                    Type type = TypeFinder.Find(line);
                    if (type == null)
                    {
                        Debug.LogError("The prefab " + name + " names a missing script " + line);
                        continue;
                    }
                    if (template.GetComponent(type) == null)
                    {
                        template.AddComponent(type);
                    }
                }
                asset = template;
            }
            else if (ext == ".mat")
            {
                asset = new Material((Shader)null);
            }
            else if (ext == ".ttf" || ext == ".fontsettings")
            {
                asset = new Font();
            }
            else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3")
            {
                asset = new AudioClip();
            }
            else
            {
                asset = new Texture2D(1, 1);
            }
            asset.name = name;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { doneFrame = Time.frameCount + 1 };
        }
    }
}
