// Stand-in for Unity's Texture, Texture2D, TextureFormat, Rect and Sprite: blank placeholders keeping PNG bytes (engine not available here).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }

    public struct Rect
    {
        public float width, height;

        /// <summary>
        /// x and y are dropped here, where Unity's Rect keeps its position.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width;
        [SerializeField] protected int m_Height;
    }

    public class Texture2D : Texture
    {
        private byte[] png;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        // Keeps the PNG bytes and takes the size from their IHDR header.
        public bool LoadImage(byte[] data)
        {
            // Only PNG bytes load, sized from their header without decoding, where Unity's
            // LoadImage also decodes JPG.
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24)
                return false;
            for (int i = 0; i < 8; i++)
                if (data[i] != signature[i])
                    return false;
            m_Width = ReadInt(data, 16);
            m_Height = ReadInt(data, 20);
            png = (byte[])data.Clone();
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // Returns the loaded bytes unchanged, where Unity encodes the texture's current
            // pixels.
            return png != null ? (byte[])png.Clone() : BlankPng(m_Width, m_Height);
        }

        private static int ReadInt(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        private static void WriteInt(Stream s, uint v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }); }

        // A fully transparent RGBA image of the given size.
        private static byte[] BlankPng(int width, int height)
        {
            var rows = new byte[(width * 4 + 1) * height];
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                z.Write(rows);
            var header = new MemoryStream();
            WriteInt(header, (uint)width);
            WriteInt(header, (uint)height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 });
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, (uint)data.Length);
            var typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            data.CopyTo(typed, 4);
            s.Write(typed);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, ~crc);
        }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The texture and pivot are ignored here, where Unity's sprite keeps both.
            return new Sprite { rect = rect };
        }
    }
}
