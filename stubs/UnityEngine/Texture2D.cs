// Stand-in for the Unity engine: a texture with its pixels held in memory.
namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        private Color[] pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

        /// <summary>Reads from the active render target; with nothing drawn, the pixels come back blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length > 0;
        }

        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }
}
