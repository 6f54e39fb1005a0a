// Stands in for the Unity engine: textures with real pixels (PNG through StbImageSharp and StbImageWriteSharp); render targets and the camera feed are plain.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum FilterMode
    {
        Bilinear,
        Trilinear
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public enum RenderTextureReadWrite
    {
        Default
    }

    public partial class Texture : Object
    {
        public int width { get; internal set; }

        public int height { get; internal set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public int anisoLevel { get; set; } = 1;
    }

    public partial class Texture2D : Texture
    {
        private Color32[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Allocate(width, height);
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        private void Allocate(int w, int h)
        {
            width = w;
            height = h;
            _pixels = new Color32[w * h];
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return _pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            _pixels[y * width + x] = color;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (var j = 0; j < blockHeight; j++)
            {
                for (var i = 0; i < blockWidth; i++) _pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
            }
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])_pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            Array.Copy(colors, _pixels, Math.Min(colors.Length, _pixels.Length));
        }

        /// <summary>
        /// Does nothing: this stub reads pixels straight from memory, so changes take effect
        /// without it, unlike Unity, where Apply uploads the pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>Copies from the active render target, which the engine leaves blank (clear), or from the screen (black).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var color = RenderTexture.active != null ? new Color32(0, 0, 0, 0) : new Color32(0, 0, 0, 255);
            for (var y = 0; y < (int)source.height; y++)
            {
                for (var x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, color);
            }
        }

        /// <summary>Loads a PNG or JPG; the texture takes the image's size. Rows are stored bottom-up, as the engine does.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                Allocate(8, 8);
                for (var i = 0; i < _pixels.Length; i++) _pixels[i] = new Color32(255, 0, 255, 255);
                return false;
            }
            Allocate(image.Width, image.Height);
            for (var y = 0; y < image.Height; y++)
            {
                for (var x = 0; x < image.Width; x++)
                {
                    var src = ((image.Height - 1 - y) * image.Width + x) * 4;
                    _pixels[y * image.Width + x] = new Color32(image.Data[src], image.Data[src + 1], image.Data[src + 2], image.Data[src + 3]);
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var p = _pixels[(height - 1 - y) * width + x];
                    var dst = (y * width + x) * 4;
                    data[dst] = p.r;
                    data[dst + 1] = p.g;
                    data[dst + 2] = p.b;
                    data[dst + 3] = p.a;
                }
            }
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
        {
            this.format = format;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public RenderTextureFormat format { get; set; }

        public int antiAliasing { get; set; } = 1;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
        {
            // Makes a new texture on every call, and ReleaseTemporary ignores its argument, unlike
            // Unity, which pools temporary render textures and reuses them.
            return new RenderTexture(width, height, depthBuffer, format) { antiAliasing = antiAliasing };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public struct WebCamDevice
    {
        public string name { get; set; }

        public bool isFrontFacing { get; set; }
    }

    /// <summary>The camera feed: it plays a blank grey frame.</summary>
    public partial class WebCamTexture : Texture
    {
        public WebCamTexture()
        {
            width = 640;
            height = 480;
        }

        public WebCamTexture(string deviceName) : this()
        {
            this.deviceName = deviceName;
        }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName)
        {
            width = requestedWidth;
            height = requestedHeight;
        }

        public static WebCamDevice[] devices
        {
            // Always lists exactly one front-neutral device named "Camera 0", unlike Unity, which
            // lists the cameras actually attached.
            get { return new[] { new WebCamDevice { name = "Camera 0" } }; }
        }

        public string deviceName { get; set; }

        public bool isPlaying { get; private set; }

        public int videoRotationAngle
        {
            get { return 0; }
        }

        public bool videoVerticallyMirrored
        {
            get { return false; }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public Color[] GetPixels()
        {
            var pixels = new Color[width * height];
            for (var i = 0; i < pixels.Length; i++) pixels[i] = Color.gray;
            return pixels;
        }
    }

    public partial class Sprite : Object
    {
    }
}
