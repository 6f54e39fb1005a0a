// Stands in for the Android gallery plugin: keeps the picture in a folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class ImageUtils
{
    /// <summary>Copies the image at path into the gallery folder; answers whether it could.</summary>
    public static bool SaveImageToGallery(string path)
    {
        try
        {
            var gallery = Path.Combine(Application.persistentDataPath, "Gallery");
            Directory.CreateDirectory(gallery);
            File.Copy(path, Path.Combine(gallery, Path.GetFileName(path)), true);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }
}
