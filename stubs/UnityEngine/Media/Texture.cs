// Stand-in for Unity's Texture, Texture2D, Sprite and the texture enums (Unity engine, not here): size kept as state.
namespace UnityEngine
{
    public enum FilterMode { Bilinear = 1 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { RGBA32 = 4, RGB565 = 7 }

    public class Texture : Object
    {
        protected Texture() { }

        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        /// <summary>
        /// Gives the object's instance id; Unity's gives the graphics API's handle for the texture.
        /// </summary>
        public int GetNativeTextureID() => GetInstanceID();
    }

    public sealed class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
    }
}
