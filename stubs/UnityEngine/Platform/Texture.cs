// Stand-in for Unity's Texture, Texture2D, RenderTexture, Sprite and their enums (the engine is not rebuilt here): a
// Texture2D keeps its size and RGBA pixels (row 0 at the bottom, as in Unity); images are read and written with
// System.Drawing (libgdiplus under Mono). Nothing is rendered, so a RenderTexture has no pixels.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        protected int w, h;
        protected Texture() { }
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; }

        Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width;
            h = height;
            this.format = format;
            pixels = Enumerable.Repeat(new Color32(255, 255, 255, 255), width * height).ToArray();
        }

        public override int width { get { return w; } set { throw new UnityException("Can't set width of a Texture2D"); } }
        public override int height { get { return h; } set { throw new UnityException("Can't set height of a Texture2D"); } }

        int Wrap(int v, int size) { return wrapMode == TextureWrapMode.Clamp ? Math.Min(Math.Max(v, 0), size - 1) : ((v % size) + size) % size; }
        public Color GetPixel(int x, int y) { return pixels[Wrap(y, h) * w + Wrap(x, w)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        public Color[] GetPixels() { return pixels.Select(p => (Color)p).ToArray(); }
        /// <summary>
        /// Unity refuses an array shorter than width times height; this stub takes an array of any
        /// length as the new pixels without checking it against the size.
        /// </summary>
        public void SetPixels(Color[] colors) { pixels = colors.Select(c => (Color32)c).ToArray(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        // Reads from the screen or RenderTexture.active; nothing is rendered here, so the pixels are left as they are.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        public bool LoadImage(byte[] data)
        {
            try
            {
                using (var image = new Bitmap(new MemoryStream(data)))
                using (var bitmap = image.Clone(new System.Drawing.Rectangle(0, 0, image.Width, image.Height), PixelFormat.Format32bppArgb))
                {
                    BitmapData bits = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    var bgra = new byte[bitmap.Width * 4];
                    var read = new Color32[bitmap.Width * bitmap.Height];
                    for (int row = 0; row < bitmap.Height; row++)
                    {
                        Marshal.Copy(bits.Scan0 + row * bits.Stride, bgra, 0, bgra.Length);
                        int y = bitmap.Height - 1 - row;
                        for (int x = 0; x < bitmap.Width; x++)
                            read[y * bitmap.Width + x] = new Color32(bgra[x * 4 + 2], bgra[x * 4 + 1], bgra[x * 4], bgra[x * 4 + 3]);
                    }
                    bitmap.UnlockBits(bits);
                    w = bitmap.Width;
                    h = bitmap.Height;
                    pixels = read;
                    // Every decoded image becomes RGBA32 here unless the texture was DXT1 or DXT5,
                    // whereas Unity loads a JPG as RGB24 and a PNG as ARGB32; the DXT formats are
                    // kept here, but the pixels are not compressed.
                    if (format != TextureFormat.DXT1 && format != TextureFormat.DXT5) format = TextureFormat.RGBA32;
                    return true;
                }
            }
            catch (ArgumentException) { return false; }
        }

        public byte[] EncodeToPNG() { return Encode(ImageFormat.Png, null); }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality)
        {
            var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            return Encode(ImageFormat.Jpeg, parameters);
        }

        byte[] Encode(ImageFormat imageFormat, EncoderParameters parameters)
        {
            using (var bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                BitmapData bits = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                var bgra = new byte[w * 4];
                for (int row = 0; row < h; row++)
                {
                    int y = h - 1 - row;
                    for (int x = 0; x < w; x++)
                    {
                        Color32 p = pixels[y * w + x];
                        bgra[x * 4] = p.b; bgra[x * 4 + 1] = p.g; bgra[x * 4 + 2] = p.r; bgra[x * 4 + 3] = p.a;
                    }
                    Marshal.Copy(bgra, 0, bits.Scan0 + row * bits.Stride, bgra.Length);
                }
                bitmap.UnlockBits(bits);
                var stream = new MemoryStream();
                ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == imageFormat.Guid);
                bitmap.Save(stream, codec, parameters);
                return stream.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        RenderTexture() { }
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        Sprite() : this(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f), 100f) { }
        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite(texture, rect, pivot, pixelsPerUnit); }

        public Texture2D texture { get; }
        public Rect rect { get; }
        // In pixels from the rect's bottom left corner, as in Unity.
        public Vector2 pivot { get; }
        public float pixelsPerUnit { get; }
    }
}
