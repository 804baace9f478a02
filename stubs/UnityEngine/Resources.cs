// Stand-in for the Unity engine: Resources.Load from the Resources folder beside the program.
// Text files give a TextAsset; a .prefab (one component type name a line) gives a template GameObject;
// a line may go on with settings "field=value" (numbers, enums, vectors "x,y,z"), as the Inspector sets them;
// a blank placeholder (.mat, .png, .ttf, ...) gives a blank Material, Texture2D or Font. No file: null.
// An asset that refers to another has a line "member = path" (in a prefab "Type.member = path"), the
// path from the Resources folder: e.g. "MeshRenderer.sharedMaterial = Some/Material", "mainTexture = Some/Texture".
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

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
                    if (line.Contains(" = "))
                    {
                        string[] reference = line.Split('=');
                        string[] member = reference[0].Trim().Split('.');
                        SetReference(template.GetComponent(member[0]), member[1], reference[1]);
                        continue;
                    }
                    string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    Type type = TypeFinder.Find(words[0]);
                    if (type == null)
                    {
                        Debug.LogError("The prefab " + name + " names a missing script " + words[0]);
                        continue;
                    }
                    Component component = template.GetComponent(type) ?? template.AddComponent(type);
                    foreach (string setting in words.Skip(1))
                    {
                        string[] pair = setting.Split('=');
                        FieldInfo field = type.GetField(pair[0]);
                        field.SetValue(component, Parse(pair[1], field.FieldType));
                    }
                }
                // A prefab's renderers have their material: the art is missing, so a blank one.
                foreach (Renderer renderer in template.GetComponents<Renderer>().Where(r => r.sharedMaterial == null))
                {
                    renderer.sharedMaterial = new Material((Shader)null);
                }
                asset = template;
            }
            else if (ext == ".mat")
            {
                asset = new Material((Shader)null);
                foreach (string[] reference in File.ReadAllLines(file).Select(l => l.Split('=')).Where(r => r.Length == 2))
                {
                    SetReference(asset, reference[0], reference[1]);
                }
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

        /// <summary>Sets a field or property of an asset or component to the asset at a path.</summary>
        private static void SetReference(object target, string member, string path)
        {
            Object value = Load(path.Trim());
            FieldInfo field = target.GetType().GetField(member.Trim());
            if (field != null)
            {
                field.SetValue(target, value);
            }
            else
            {
                target.GetType().GetProperty(member.Trim()).SetValue(target, value);
            }
        }

        private static object Parse(string text, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            float[] v = text.Split(',').Select(t => float.Parse(t, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector3))
            {
                return new Vector3(v[0], v[1], v[2]);
            }
            return Convert.ChangeType(v[0], type, CultureInfo.InvariantCulture);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { doneFrame = Time.frameCount + 1 };
        }
    }
}
