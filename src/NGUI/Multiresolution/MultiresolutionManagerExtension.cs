/*
 * Finds a replacement UIAtlas for given atlas properties. ResolveAtlas tries the manager's current
 * resolution first, then the other available resolutions in ascending pixel size. For each
 * candidate it calls GetAtlas, which returns the atlas already in use if its name matches that
 * resolution's file name, or else loads a prefab from Resources. An error is logged when no
 * resolution yields an atlas.
 */
using System.Linq;
using UnityEngine;
using DRARITEC.Multiresolution;
using NGUI.Multiresolution;

namespace NGUI.Multiresolution {
    public static class MultiresolutionManagerExtension {
        static System.Comparison<MultiresolutionData.ResolutionData> rs;
        public static UIAtlas ResolveAtlas (this IMultiresolutionManager manager, UIAtlas currentAtlas, AtlasGenerator.AtlasProperties props) {
            // Without a resolution list or current resolution there is nothing to search, so null
            // is returned without logging.
            if (manager.AvailableResolutionData == null || manager.CurrentResolution == null) {
                return null;
            }

            if (props == null) {
                return null;
            }

            var resolutions = manager.AvailableResolutionData.Where((x) => {
                return x != manager.CurrentResolutionData;
            }).ToList();

            // Ascending PixelSize means that other resolutions with sizes 2 and 1 are tried as 1,
            // then 2.
            resolutions.Sort(delegate(MultiresolutionData.ResolutionData x, MultiresolutionData.ResolutionData y) {
                return x.PixelSize.CompareTo(y.PixelSize);
            });

            // Inserted after sorting, so the current resolution is always tried before the sorted
            // ones.
            resolutions.Insert(0, manager.CurrentResolutionData);

            foreach (var resolution in resolutions) {
                var atlas = GetAtlas(currentAtlas, props, props.name, resolution.Name);
                if (atlas != null) {
                    return atlas;
                }
            }

            //fail
            Debug.LogError(string.Format("Can't find replacement atlas for \"{0}\"", props.name));

            return null;
        }

        private static UIAtlas GetAtlas (UIAtlas currentAtlas, AtlasGenerator.AtlasProperties props, string name, string resolutionName) {
            var path = props.AtlasResourcePath(resolutionName);
            var filename = props.AtlasResourceFile(resolutionName);
            // A name match returns the atlas already in use instead of loading it again.
            if (currentAtlas != null && currentAtlas.name == filename) {
                return currentAtlas;
            }
            var prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
            // A missing prefab or one without a UIAtlas component counts as a miss, and the next
            // resolution is tried.
            var atlas = prefab != null ? prefab.GetComponent<UIAtlas>() : null;
            if (atlas != null) {
                Debug.Log(string.Format("Using {2} replacement atlas for \"{0}\": {1}", name, path, resolutionName));
                return atlas;
            }
            return null;
        }

    }
}
