// Stand-in for the Unity engine: cameras, textures, materials, renderers, particles and curves as plain data (nothing is drawn).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;

        // Nothing is drawn: the target texture keeps its blank pixels.
        public void Render()
        {
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// The depth argument is ignored here, unlike Unity, where it sets the bits of the
        /// texture's depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        // The blank contents (transparent black) at (x, y), y counted from the bottom.
        internal Color GetPixel(int x, int y)
        {
            return Color.clear;
        }
    }

    public class Texture2D : Texture
    {
        // Row by row from the bottom row up, as Unity stores them.
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        // Copies the rectangle source of RenderTexture.active (the screen when null) to (destX, destY).
        // Nothing is ever drawn, so the copied pixels are blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture src = RenderTexture.active;
            int sx = (int)source.x;
            int sy = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, src != null ? src.GetPixel(sx + x, sy + y) : Color.clear);
                }
            }
        }

        /// <summary>
        /// This has an empty body, unlike Unity, which uploads the changed pixels to the GPU; here
        /// the pixel array is read directly when encoding.
        /// </summary>
        public void Apply()
        {
        }

        // PNG of the pixels: 8-bit RGBA; top row first.
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[height * (1 + width * 4)];
            int i = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    raw[i++] = ToByte(c.a);
                }
            }

            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                z.Write(raw, 0, raw.Length);
            }

            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[12 + data.Length];
            WriteInt(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, 8 + data.Length, (int)Crc32(chunk, 4, 4 + data.Length));
            stream.Write(chunk, 0, chunk.Length);
        }

        static uint[] crcTable;

        static uint Crc32(byte[] buffer, int offset, int count)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
            {
                crc = crcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material current;

        // Plain data: no per-renderer copy is made. An empty renderer gets a fresh material on first use.
        public Material material
        {
            get
            {
                if (current == null)
                {
                    current = new Material();
                }
                return current;
            }
            set { current = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    // A blank placeholder image.
    public class Sprite : Object
    {
        public Sprite()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        // Particles emitted through Emit so far.
        public int particleCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// The count only grows and never falls, unlike Unity, where particleCount is the number of
        /// live particles and drops as particles expire.
        /// </summary>
        public void Emit(int count)
        {
            particleCount += count;
        }
    }

    /// <summary>
    /// A keyframe holds only time and value, unlike Unity's, which also carries in and out
    /// tangents.
    /// </summary>
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        Keyframe[] sorted;

        public AnimationCurve(params Keyframe[] keys)
        {
            sorted = (Keyframe[])keys.Clone();
            Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
        }


        // Linear between keys, held at the first and last values outside them; 0 with no keys.
        public float Evaluate(float time)
        {
            if (sorted.Length == 0)
            {
                return 0f;
            }
            if (time <= sorted[0].time)
            {
                return sorted[0].value;
            }
            for (int i = 1; i < sorted.Length; i++)
            {
                if (time <= sorted[i].time)
                {
                    Keyframe a = sorted[i - 1];
                    Keyframe b = sorted[i];
                    float span = b.time - a.time;
                    // Unity interpolates between keys along a curve shaped by the keys' tangents,
                    // so values between keys can differ from this straight line.
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return sorted[sorted.Length - 1].value;
        }
    }
}
