// Stand-in for the Unity engine: a material's settings, held and read back.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public int renderQueue = 2000;

        public Material(Shader shader)
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
            renderQueue = source.renderQueue;
        }
    }
}
