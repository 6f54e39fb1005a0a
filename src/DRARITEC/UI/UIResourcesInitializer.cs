/*
 * Holds serialized settings only and has no methods: reference atlases and fonts, Serializable
 * material-name to texture-name pairs, and ForceEditorResolution, which defaults to HD.
 */
using UnityEngine;
using System;
using DRARITEC.Unity.Platform;
namespace DRARITEC.UI
{
    public class UIResourcesInitializer : MonoBehaviour
    {
        [Serializable]
        public class MaterialEntry
        {
            public string materialName;
            public string textureName;
        }

        public UIAtlas[] ReferenceAtlases;
        public UIFont[] ReferenceFonts;
        public MaterialEntry[] Materials;

        public ScreenResolution ForceEditorResolution = ScreenResolution.HD;
    }
}
