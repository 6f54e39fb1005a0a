/*
 * Loads image files into textures, writes textures as PNG and saves a texture to the gallery. For
 * the gallery, it writes a temporary PNG in the cache folder, hands it to the gallery and deletes
 * it afterwards.
 */
using System;
using System.IO;
using DRARITEC.Crafties.Statistics;
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor
{
  static class TextureUtils
  {
    /// <summary>
    /// Holds the path of the latest gallery temp file, shared by all callers.
    /// </summary>
    private static string _path;
    public static Texture2D LoadFromFile(string path)
    {
      using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
      {
        byte[] imageData = new byte[fs.Length];
        int offset = 0;
        int read;
        // Reads in chunks of at most 1024 bytes until Read returns 0. A 2500-byte file is read as
        // 1024, 1024 and 452.
        while ((read = fs.Read(imageData, offset, imageData.Length - offset > 1024 ? 1024 : imageData.Length - offset)) != 0)
          offset += read;

        // 2x2 placeholder; LoadImage resizes it to the decoded image.
        var texture = new Texture2D(2, 2);
        texture.LoadImage(imageData);
        return texture;
      }
    }

    public static void SaveToFile(Texture2D texture, string path)
    {
      var img = texture.EncodeToPNG();
      File.WriteAllBytes(path, img);
    }

    public static void DeleteFile(string path)
    {
      if (File.Exists(path)) File.Delete(path);
    }

    public static void SaveToGallery(Texture2D texture, string name)
    {
      // The file name joins the given name and a Unix timestamp. The toast appears only when the
      // gallery save reports success, and the temp file is deleted either way.
      _path = Path.Combine(Application.temporaryCachePath, name + "_" + DateTime.UtcNow.ToUnixTimestamp() +  ".png");
      TextureUtils.SaveToFile(texture, _path);
      if (ImageUtils.SaveImageToGallery(_path))
      {
        Prime31.EtceteraAndroid.showToast("Save print", true);
      }
      DeleteFile(_path);
    }
  }
}
