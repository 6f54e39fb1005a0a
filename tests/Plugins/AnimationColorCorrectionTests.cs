/*
 * Checks that AnimationColorCorrection, placed on a child of a camera with a ColorCorrectionCurves
 * effect, turns the effect on and hands it its red curve, then turns the effect off once its Pivot
 * child is inactive. TestUtils puts the curve into the private field before the first engine step.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Tests.Plugins
{
    [Collection("Engine")]
    public class AnimationColorCorrectionTests
    {
        public AnimationColorCorrectionTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void FeedsItsCurvesWhileItsChildIsActive()
        {
            var camera = new GameObject("Camera");
            var colorCorrection = camera.AddComponent<ColorCorrectionCurves>();
            // The effect starts disabled, so turning it on has to come from the component.
            colorCorrection.enabled = false;
            var animation = new GameObject("Animation");
            animation.transform.SetParent(camera.transform, false);
            var pivot = new GameObject("Pivot");
            pivot.transform.SetParent(animation.transform, false);
            var red = new AnimationCurve();
            var component = animation.AddComponent<AnimationColorCorrection>();
            TestUtils.Set(component, "_redChannel", red);

            EngineHost.Step();
            Assert.True(colorCorrection.enabled);
            // Assert.Same shows the effect gets the same curve object, not a copy.
            Assert.Same(red, colorCorrection.redChannel);

            pivot.SetActive(false);
            EngineHost.Step();
            // Deactivating only Pivot, not the component's own object, is enough to turn the
            // effect off.
            Assert.False(colorCorrection.enabled);
        }
    }
}
