// Stand-in for the Unity engine: a material's settings, held and read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset = Vector2.zero;
        public Color color = Color.white;
        public int renderQueue = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
            color = source.color;
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetColor(string propertyName, Color value) { properties[propertyName] = value; if (propertyName == "_Color") { color = value; } }
        public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Color)v : propertyName == "_Color" ? color : Color.black; }
        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
        public float GetFloat(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (float)v : 0f; }
        public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; if (propertyName == "_MainTex") { mainTexture = value; } }
        public Texture GetTexture(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Texture)v : propertyName == "_MainTex" ? mainTexture : null; }
        public bool HasProperty(string propertyName) { return properties.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex"; }
    }
}
