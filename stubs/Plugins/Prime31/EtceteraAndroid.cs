// Stands in for Prime31's Etcetera plugin for Android: the album picker opens nothing; a caller raises its events as the phone would.
using System;
using System.IO;
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void promptForPictureFromAlbum(string name)
        {
            Debug.Log("Etcetera: album picker for " + name);
        }

        public static Texture2D textureFromFileAtPath(string filePath)
        {
            var texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(filePath));
            return texture;
        }

        public static void showToast(string text, bool useShortDuration)
        {
            Debug.Log("Etcetera toast: " + text);
        }
    }

    public static class EtceteraAndroidManager
    {
        public static event Action<string> albumChooserSucceededEvent;

        public static event Action albumChooserCancelledEvent;

        /// <summary>The phone picked a picture and saved it at imagePath.</summary>
        public static void albumChooserSucceeded(string imagePath)
        {
            if (albumChooserSucceededEvent != null)
            {
                albumChooserSucceededEvent(imagePath);
            }
        }

        /// <summary>The player backed out of the phone's picker.</summary>
        public static void albumChooserCancelled()
        {
            if (albumChooserCancelledEvent != null)
            {
                albumChooserCancelledEvent();
            }
        }
    }
}
