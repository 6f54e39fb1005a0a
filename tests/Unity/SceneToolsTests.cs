/*
 * These tests drive three scene components through a test engine host, whose screen size, log
 * lines and gyro state the constructor resets before each test. They check multiresolution
 * defaults and height-override lookup, gyro-driven parallax rotation, and material render-queue
 * assignment. The "Engine" collection keeps xUnit from running them in parallel with other tests
 * in that collection.
 */
using System.Linq;
using DRARITEC.CameraTools;
using DRARITEC.Multiresolution;
using UnityEngine;
using WELDAZO.FX;
using Xunit;
using Override = DRARITEC.Multiresolution.MultiresolutionData.ManualHeightOverride;

namespace Tests.Unity
{
    [Collection("Engine")]
    public class SceneToolsTests
    {
        public SceneToolsTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void MultiresolutionDataDefaultsAndHeightOverrides()
        {
            Assert.Null(MultiresolutionData.Load());
            // With no asset in resources, Load returns null and logs this message as the newest
            // line.
            Assert.Equal("Can't load 'MultiresolutionData' from resources.", EngineHost.LogLines.Last());

            EngineHost.SetScreen(640, 1136);
            var data = ScriptableObject.CreateInstance<MultiresolutionData>();
            Assert.Equal(new object[] { "HD", 1f, 1366 }, new object[] { data.SourceAtlasResolution.Name, data.SourceAtlasResolution.PixelSize, data.SourceAtlasResolution.MaximumHeight });
            Assert.Empty(data.DependantAtlasResolutions);
            Assert.Empty(data.ManualHeightOverrides);
            // The authoring size depends on the screen at creation time: 640x1136 gives 640x960,
            // while 1024x1024 gives a width of 960.
            Assert.Equal(new[] { 640, 960 }, new[] { data.AuthoringWidth, data.AuthoringHeight });
            EngineHost.SetScreen(1024, 1024);
            Assert.Equal(960, ScriptableObject.CreateInstance<MultiresolutionData>().AuthoringWidth);

            var overrides = new[]
            {
                new Override { ScreenHeight = 768, ManualHeight = 700 },
                new Override { ScreenWidth = 1024, ScreenHeight = 768, ManualHeight = 720 },
            };
            // For 1024x768 both entries match and the entry that also names a width, index 1, is
            // returned. 1366x768 matches only the height-only entry. A height with no entry, or a
            // null array, yields -1.
            Assert.Equal(1, Override.FindOverrideIndex(overrides, 1024, 768));
            Assert.Equal(0, Override.FindOverrideIndex(overrides, 1366, 768));
            Assert.Equal(-1, Override.FindOverrideIndex(overrides, 1024, 600));
            Assert.Equal(-1, Override.FindOverrideIndex(null, 1024, 768));
        }

        [Fact]
        public void ParallaxFollowsGyroYawWithinMaxAngle()
        {
            var rig = new GameObject("Rig");
            var camera = new GameObject("Camera").AddComponent<ParallaxController>();
            camera.transform.SetParent(rig.transform, false);
            camera.transform.localRotation = Quaternion.Euler(20, 0, 0);
            EngineHost.Step();
            Assert.True(Input.gyro.enabled);
            // Point the camera looks at, which must stay fixed while the gyro turns it.
            var target = camera.transform.localPosition + camera.transform.forward * camera.TargetDistance;

            Input.gyro.attitude = Quaternion.Euler(0, 4, 0);
            EngineHost.Step(20);
            var euler = camera.transform.localRotation.eulerAngles;
            Assert.Equal(20f, euler.x, 2);
            Assert.Equal(355.74f, euler.y, 1); // 4 degrees about the pitched camera's own up axis
            Assert.Equal(0f, Vector3.Distance(camera.transform.localPosition + camera.transform.forward * camera.TargetDistance, target), 3);

            Input.gyro.attitude = Quaternion.Euler(0, 30, 0);
            EngineHost.Step(20);
            // A 30 degree yaw turns the camera only 8 to 10 degrees from its rest pose, so the
            // angle is capped.
            Assert.InRange(Quaternion.Angle(Quaternion.Euler(20, 0, 0), camera.transform.localRotation), 8f, 10f);

            camera.enabled = false;
            // Disabling the controller turns the gyro back off.
            Assert.False(Input.gyro.enabled);
        }

        [Fact]
        public void RenderOrderSetsMaterialQueue()
        {
            var go = new GameObject("Quad");
            go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit"));
            var order = go.AddComponent<RenderOrder>();
            order.RenderQueue = RenderQueue.Transparent;
            order.IndexShift = 2;
            // A RenderOrder with no renderer must not stop the step.
            new GameObject("Bare").AddComponent<RenderOrder>();
            EngineHost.Step();
            // Transparent is queue 3000, and an IndexShift of 2 gives 3002.
            Assert.Equal(3002, go.GetComponent<Renderer>().material.renderQueue);
        }
    }
}
