// Stand-in for Unity's Texture, Texture2D, Sprite and the texture enums (Unity engine, not here): size and pixels kept as state.
using System;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public class Texture : Object
    {
        protected Texture() { }

        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        public int GetNativeTextureID() => GetInstanceID();
    }

    public sealed class Texture2D : Texture
    {
        private static Texture2D white;
        private Color[] pixels;

        public TextureFormat format { get; private set; }

        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (white == null)
                {
                    white = new Texture2D(4, 4) { name = "UnityWhite" };
                    var px = new Color[16];
                    for (int i = 0; i < px.Length; i++) px[i] = Color.white;
                    white.SetPixels(px);
                }
                return white;
            }
        }

        public Color[] GetPixels() => pixels != null ? (Color[])pixels.Clone() : new Color[Math.Max(0, width * height)];
        public void SetPixels(Color[] colors) => pixels = colors != null ? (Color[])colors.Clone() : null;
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Reads only the size from a PNG or JPEG header; the pixels are not decoded.
        public bool LoadImage(byte[] data)
        {
            int w = 0, h = 0;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = BE32(data, 16);
                h = BE32(data, 20);
            }
            else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int pos = 2;
                while (pos + 9 < data.Length && data[pos] == 0xFF)
                {
                    int m = data[pos + 1];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (data[pos + 5] << 8) | data[pos + 6];
                        w = (data[pos + 7] << 8) | data[pos + 8];
                        break;
                    }
                    pos += 2 + ((data[pos + 2] << 8) | data[pos + 3]);
                }
            }
            if (w <= 0 || h <= 0) return false;
            width = w;
            height = h;
            pixels = null;
            return true;
        }

        private static int BE32(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : string.Empty,
                texture = texture,
                rect = rect,
                pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y),
                pixelsPerUnit = pixelsPerUnit,
            };
        }
    }
}
