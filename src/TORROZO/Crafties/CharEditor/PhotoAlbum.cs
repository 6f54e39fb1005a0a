/*
 * Texture editor tool that asks the Android album chooser for a picture and places it, scaled to
 * keep its aspect ratio, as a draggable object under the attach root. Activate subscribes to the
 * chooser's success and cancel events before prompting, and both handlers and Deactivate remove
 * them. _activated drops results that arrive after Deactivate. Once the image is placed, touches
 * go to the TileDragAssistant, which Deactivate disposes.
 */
using System;
using UnityEngine;
using DRARITEC.Crafties.CharEditor;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Prime31;

namespace TORROZO.Crafties.CharEditor
{
    internal class PhotoAlbum : ITextureEditorTool
    {
        readonly GameObject _prefab;
        readonly GameObject _attachRoot;
        TileDragAssistant _assistant;
        bool _activated = false;

        public PhotoAlbum(GameObject prefab, GameObject attachRoot)
        {
            _prefab = prefab;
            _attachRoot = attachRoot;
        }

        public ToolType ToolType { get { return ToolType.PhotoAlbum; } }

        public void Activate(Transform transform, int tile = -1)
        {
            _activated = true;
            EtceteraAndroidManager.albumChooserCancelledEvent += OnCancelled;
            EtceteraAndroidManager.albumChooserSucceededEvent += OnImageSelected;
            EtceteraAndroid.promptForPictureFromAlbum("temp");
        }

        public void Deactivate()
        {
            _activated = false;
            RemoveAction();
            if (_assistant != null)
            {
                _assistant.Dispose();
                _assistant = null;
            }
        }

        /// <summary>
        /// This tool takes no color.
        /// </summary>
        public void SetColor(Color color)
        {
        }

        public void Interact(Touch3D[] touches)
        {
            // Touches are ignored until an image has been placed.
            if (_assistant != null)
            {
                _assistant.Interact(touches);
            }
        }

        void OnImageSelected(string path)
        {
            Debug.Log("Album image selected: " + path);
            // Unsubscribes before anything else so the chooser result is handled once, then drops
            // it if the tool was deactivated meanwhile.
            RemoveAction();

            if (!_activated)
            {
                return;
            }

            var tex = EtceteraAndroid.textureFromFileAtPath(path);
            OnTextureLoaded(tex);
        }

        void OnLoadTextureFailed(string errorMessage)
        {
            Debug.LogError("Load texture failed: " + errorMessage);
        }

        void OnTextureLoaded(Texture2D tex)
        {
            if (!_activated)
            {
                return;
            }

            Debug.Log("Texture loaded: (" + tex.width + "x" + tex.height + ")");

            var go = Object.Instantiate(_prefab) as GameObject;

            UITexture uiTexture = go.GetComponentInChildren<UITexture>();
            uiTexture.mainTexture = tex;

            // The longer side grows and the shorter keeps the prefab size. Example: an 800x400
            // image gives ratio 2, so height 100 makes width 200; 400x800 with width 100 makes
            // height 200.
            if (tex.width > tex.height)
            {
                var ratio = (float)tex.width / (float)tex.height;
                uiTexture.width = (int)(ratio * uiTexture.height);
            }
            else
            {
                var ratio = (float)tex.height / (float)tex.width;
                uiTexture.height = (int)(ratio * uiTexture.width);
            }

            go.transform.parent = _attachRoot.transform;
            // World x and y are set to 0 while z is kept.
            go.transform.position = new Vector3(0, 0, go.transform.position.z);
            go.transform.localScale = Vector3.one;

            // From here Interact forwards touches to this assistant.
            _assistant = new TileDragAssistant(go);
        }

        void OnCancelled()
        {
            Debug.Log("Select texture cancelled");
            RemoveAction();
        }

        void RemoveAction()
        {
            EtceteraAndroidManager.albumChooserCancelledEvent -= OnCancelled;
            EtceteraAndroidManager.albumChooserSucceededEvent -= OnImageSelected;
        }
    }
}
