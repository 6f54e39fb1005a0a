/*
 * Holds the resolution settings asset that Resources.Load finds under the name in FileName. The
 * Resolutions array is read with its last entry as the source atlas and the others as atlases
 * derived from it. Each entry maps font and material names to replacement asset paths. OnEnable
 * fills unset fields with defaults when Unity enables the asset. ManualHeightOverride picks a
 * manual height for a screen size, preferring an exact width and height match over a height-only
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Multiresolution
{
    public class MultiresolutionData : ScriptableObject
    {
        public const string FileName = "MultiresolutionData";

        public ResolutionData[] Resolutions;

        public string[] ReferenceFonts;
        public string[] ReferenceMaterials;

        public ManualHeightOverride[] ManualHeightOverrides;

        public int AuthoringWidth;
        public int AuthoringHeight;

        public ResolutionData SourceAtlasResolution
        {
            // An empty array throws here. With a single entry, that entry is the source.
            get { return Resolutions[Resolutions.Length - 1]; }
        }

        public IEnumerable<ResolutionData> DependantAtlasResolutions
        {
            get
            {
                // Stops before the last index. For example, [SD, HD, UHD] yields SD and HD, and a
                // single entry yields nothing.
                for (int i = 0; i < Resolutions.Length - 1; ++i)
                {
                    yield return Resolutions[i];
                }
            }
        }

        public void OnEnable()
        {
            // Clears any hide flags so the asset is shown and saved like a normal object.
            hideFlags = HideFlags.None;

            // The font and material lists are reset only together with Resolutions, so an asset
            // that already has resolutions keeps its reference lists as they are.
            if (Resolutions == null)
            {
                Resolutions = new[]
                              {
                                  new ResolutionData
                                  {
                                      Name = "HD",
                                      PixelSize = 1.0f,
                                      MaximumHeight = 1366
                                  }
                              };

                ReferenceFonts = new string[0];
                ReferenceMaterials = new string[0];
            }

            if (ManualHeightOverrides == null)
            {
                ManualHeightOverrides = new ManualHeightOverride[0];
            }

            // Zero means unset. The default size follows the current screen's orientation: 640x960
            // when the screen is taller than it is wide, otherwise 960x640, including for square
            // screens.
            if (AuthoringWidth == 0)
            {
                if (Screen.height > Screen.width)
                {
                    AuthoringWidth = 640;
                    AuthoringHeight = 960;
                }
                else
                {
                    AuthoringWidth = 960;
                    AuthoringHeight = 640;
                }
            }
        }

        public static MultiresolutionData Load()
        {
            var data = Resources.Load<MultiresolutionData>(FileName);

            // Returns null, after logging, when no asset of that name is found in a Resources
            // folder.
            if (data == null)
            {
                Debug.Log("Can't load 'MultiresolutionData' from resources.");
            }
    
            return data;
        }

        [Serializable]
        public class ResolutionData
        {
            [Serializable]
            public class StringKeyValue
            {
                public string Key;
                public string Value;

                public static string FindValue(StringKeyValue[] array, string key)
                {
                    if (array == null || array.Length == 0)
                    {
                        return null;
                    }

                    // Linear, case-sensitive search that takes the first entry whose key matches.
                    // A missing key gives null, just as a null or empty array does.
                    var index = Array.FindIndex(array, entry => entry.Key == key);

                    return index != -1 ? array[index].Value : null;
                }
            }

            public string Name;
            public float PixelSize;
            public int MaximumHeight;

            public StringKeyValue[] FontReplacements;
            public StringKeyValue[] MaterialTextureReplacements;

            public string GetReplacementFontPath(string fontName)
            {
                return StringKeyValue.FindValue(FontReplacements, fontName);
            }

            public string GetReplacementTexturePath(string materialName)
            {
                return StringKeyValue.FindValue(MaterialTextureReplacements, materialName);
            }
        }

        [Serializable]
        public class ManualHeightOverride
        {
            /// <summary>
            /// A width of -1 is the wildcard: such an entry applies to any screen with the matching
            /// height.
            /// </summary>
            public int ScreenWidth = -1;
            public int ScreenHeight;
            public int ManualHeight;

            public static int FindOverrideIndex(ManualHeightOverride[] array, int screenWidth, int screenHeight)
            {
                if (array == null || array.Length == 0)
                {
                    return -1;
                }

                // first - fully qualified override
                var index = Array.FindIndex(array, entry => entry.ScreenHeight == screenHeight && entry.ScreenWidth == screenWidth);

                // For example, for a 1024x768 screen with entries [{-1, 768}, {1024, 768}], the
                // exact entry at index 1 wins even though the wildcard comes first. For 800x768,
                // this second search returns 0.
                if (index == -1)
                {
                    // second - screen height only override
                    index = Array.FindIndex(array, entry => entry.ScreenHeight == screenHeight && entry.ScreenWidth == -1);
                }

                // Returns -1 when neither search matches, which includes a null or empty array.
                return index;
            }
        }
    }
}
