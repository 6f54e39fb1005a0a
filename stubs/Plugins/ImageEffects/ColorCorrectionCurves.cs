// Stands in for Unity Standard Assets' ColorCorrectionCurves image effect: keeps its curves, renders nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public AnimationCurve redChannel;

        public AnimationCurve greenChannel;

        public AnimationCurve blueChannel;

        /// <summary>Would bake the curves into the effect's lookup textures; nothing is drawn here.</summary>
        public void UpdateParameters()
        {
        }
    }
}
