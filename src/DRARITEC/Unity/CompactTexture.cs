/*
 * Rebuilds a Unity texture at runtime from serialized colour bytes and an optional separate alpha
 * channel. LoadTexture decodes the colour bytes with LoadImage. When alpha bytes exist, it reads
 * the decoded pixels and overwrites their alpha through DecompressAlpha, which dispatches on the
 * stored AlphaCompression. It then copies the result into a new ARGB32 texture. Alpha values are
 * applied one per pixel in GetPixels32 order, so the alpha data must cover width times height
 * pixels.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

namespace DRARITEC.Unity
{
  /// <summary>
  /// Stores a texture in a compact format in RGB and A textures and compressed files.
  /// Useful when any addtionional texture compression would result in insufficient quality loss.
  /// Includes loading methods for optimized texture load at runtime.
  /// </summary>
  public class CompactTexture : ScriptableObject
  {
    public enum AlphaCompression
    {
      None,
      Png,
      Zip,
    }

    [SerializeField]
    private int _width;
    [SerializeField]
    private int _height;
    [SerializeField]
    private byte[] _rgbData; // In RGB24 format
    [SerializeField]
    private byte[] _alphaData; // In A8, PNG or ZIP format.
    [SerializeField]
    private AlphaCompression _alphaCompression;

    public bool HasAlpha
    {
      get { return _alphaData != null && _alphaData.Length > 0; }
    }
    public AlphaCompression AlphaCompressionType
    {
      get { return _alphaCompression; }
    }

    public int Width { get { return _width;  } }
    public int Height { get { return _height; } }
    /// <summary>
    /// Sums the serialized byte counts of both arrays; a null alpha array counts as zero.
    /// </summary>
    public int DataSize { get { return _rgbData.Length + (_alphaData != null ? _alphaData.Length : 0); } }

    public Texture2D LoadTexture()
    {
      Texture2D texture;
      if (HasAlpha)
      {
        // LoadImage decodes the stored bytes as an image file and replaces this texture's size, so
        // the constructor arguments only seed it; a failed decode is logged and loading carries
        // on.
        Texture2D rgb = new Texture2D(_width, _height, TextureFormat.RGB24, false);
        if (!rgb.LoadImage(_rgbData))
          Debug.LogError("Can't load texture data for '" + name + "'");
        Color32[] pixels = rgb.GetPixels32();
        // The temporary texture is destroyed as soon as its pixels are copied out, because only
        // the Color32 array is used from here on.
        DestroyImmediate(rgb);
        DecompressAlpha(pixels);
        // A new ARGB32 texture is needed because RGB24 has no alpha channel; Apply uploads the
        // edited pixels to the GPU.
        texture = new Texture2D(_width, _height, TextureFormat.ARGB32, false);
        texture.SetPixels32(pixels);
        texture.Apply();
      }
      else
      {
        // Without alpha the decoded texture is returned directly, with no pixel copy.
        texture = new Texture2D(_width, _height, TextureFormat.RGB24, false);
        if (!texture.LoadImage(_rgbData))
          Debug.LogError("Can't load texture data for '" + name + "'");
      }

      return texture;
    }

    /// <summary>
    /// An unknown compression value is logged and leaves each pixel's alpha as decoded from the
    /// colour image.
    /// </summary>
    private void DecompressAlpha(Color32[] pixels)
    {
      switch (_alphaCompression)
      {
        case AlphaCompression.None:
          DecompressAlphaNone(_width, _height, _alphaData, pixels);
          break;
        case AlphaCompression.Png:
          DecompressAlphaPng(_width, _height, _alphaData, pixels);
          break;
        case AlphaCompression.Zip:
          DecompressAlphaZip(_width, _height, _alphaData, pixels);
          break;
        default:
          Debug.LogError("Unsupported alpha compression type " + _alphaCompression);
          break;
      }
    }

    /// <summary>
    /// Raw alpha, one byte per pixel: byte i becomes the alpha of pixel i, so a 4x2 texture reads
    /// bytes 0 to 7.
    /// </summary>
    private static void DecompressAlphaNone(int width, int height, byte[] alpha, Color32[] pixels)
    {
      for (int i = 0; i < pixels.Length; ++i)
        pixels[i].a = alpha[i];
    }

    /// <summary>
    /// Decodes the alpha image through a temporary Alpha8 texture, then copies its alpha channel
    /// pixel by pixel.
    /// </summary>
    private static void DecompressAlphaPng(int width, int height, byte[] compressed, Color32[] pixels)
    {
      Texture2D texture = new Texture2D(width, height, TextureFormat.Alpha8, false);
      if (!texture.LoadImage(compressed))
        Debug.LogError("Can't load alpha channel");
      Color32[] decompressed = texture.GetPixels32();
      DestroyImmediate(texture);
      for (int i = 0; i < pixels.Length; ++i)
        pixels[i].a = decompressed[i].a;
    }

    /// <summary>
    /// Reads the first zip entry's bytes as raw one-byte-per-pixel alpha, laid out like the None
    /// case.
    /// </summary>
    private static void DecompressAlphaZip(int width, int height, byte[] compressed, Color32[] pixels)
    {
      ZipInputStream inStream = new ZipInputStream(new MemoryStream(compressed));
      inStream.GetNextEntry();
      byte[] buffer = new byte[inStream.Length];
      inStream.Read(buffer, 0, buffer.Length);
      for (int i = 0; i < pixels.Length; ++i)
        pixels[i].a = buffer[i];
    }  
  }
  
}
