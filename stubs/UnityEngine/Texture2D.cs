// Stand-in for Unity's engine (UnityEngine): Texture2D pixels and PNG encoding, screen captures of the blank screen.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Object
    {
        private readonly Color32[] pixels;
        private readonly TextureFormat format;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        /// <summary>
        /// Does nothing here; Unity uploads the pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        // Nothing is drawn here, so the screen is blank (opaque black).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = Math.Max(0, destY); y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = Math.Max(0, destX); x < Math.Min(width, destX + (int)source.width); x++)
                    pixels[y * width + x] = new Color32(0, 0, 0, 255);
        }

        public byte[] EncodeToPNG()
        {
            int n = format == TextureFormat.RGB24 ? 3 : 4;
            var data = new byte[width * height * n];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * n;
                    data[i] = c.r; data[i + 1] = c.g; data[i + 2] = c.b;
                    if (n == 4) data[i + 3] = c.a;
                }
            return Png(data, width, height, n);
        }

        internal static byte[] Png(byte[] data, int w, int h, int n)
        {
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WritePng(data, w, h, n == 3 ? ColorComponents.RedGreenBlue : ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            int s = Math.Max(1, superSize), w = Screen.width * s, h = Screen.height * s;
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            // Written at once as an all-black image; Unity saves the rendered frame, and only
            // after the frame ends.
            File.WriteAllBytes(path, Texture2D.Png(new byte[w * h * 3], w, h, 3));
        }
    }
}
