// Stand-in for the Unity engine: a texture; its size is held, nothing is drawn.
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        /// <summary>Reads from the active render target; with nothing drawn, the pixels come back blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        public void Apply()
        {
        }
    }
}
