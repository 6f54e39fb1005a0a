/*
 * Checks resource loading helpers: ResourceReader text files, ResourcesPrefabLocator lookups by
 * name from a path list, and CompactTexture rebuilding an RGBA texture from PNG colour data plus
 * separate alpha bytes. Private serialized fields are filled through TestUtils.Set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARITEC.Unity;
using DRARITEC.Unity.PrefabUtils;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

namespace Tests.Unity
{
    [Collection("Engine")]
    public class ResourcesTests
    {
        public ResourcesTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void ResourceReaderOpensTextAssets()
        {
            var reader = new ResourceReader();
            using (var text = reader.OpenFile("Config/HintsConfig"))
            {
                Assert.StartsWith("[", text.ReadToEnd().Trim());
            }
            // TryOpenFile gives null for a missing asset while OpenFile throws with the path in
            // the message.
            Assert.Null(reader.TryOpenFile("Config/Missing"));
            Assert.Equal("Text Asset didn't load properly! Config/Missing", Assert.Throws<Exception>(() => reader.OpenFile("Config/Missing")).Message);
        }

        [Fact]
        public void PrefabLocatorLoadsListedPrefabsOnly()
        {
            var chair = new GameObject("Chair");
            // Only Chair is registered with the engine host.
            EngineHost.RegisterPrefab("Props/Chair", chair);
            var locator = new GameObject("Locator").AddComponent<ResourcesPrefabLocator>();
            TestUtils.Set(locator, "_prefabPaths", new List<string> { "Props/Table", "Props/ChairBig", "Props/Chair" });

            // ChairBig is listed before Chair, yet "Chair" returns the Chair prefab; Table is
            // listed but not registered, giving null, and unlisted Sofa logs an error.
            Assert.Same(chair, locator.GetPrefab("Chair"));
            Assert.Null(locator.GetPrefab("Table"));
            Assert.Null(locator.GetPrefab("Sofa"));
            Assert.Contains("Couldn't find prefab with name \"Sofa\"!", EngineHost.LogLines.Last());
        }

        [Fact]
        public void CompactTextureRestoresAlpha()
        {
            var rgb = new Texture2D(2, 1);
            rgb.SetPixels32(new[] { new Color32(255, 0, 0, 255), new Color32(0, 0, 255, 255) });
            // One alpha byte per pixel, 40 and 200.
            var alpha = new byte[] { 40, 200 };
            var zipped = new MemoryStream();
            using (var zip = new ZipOutputStream(zipped))
            {
                zip.PutNextEntry(new ZipEntry("alpha") { Size = alpha.Length });
                zip.Write(alpha, 0, alpha.Length);
            }

            var compact = ScriptableObject.CreateInstance<CompactTexture>();
            TestUtils.Set(compact, "_width", 2);
            TestUtils.Set(compact, "_height", 1);
            TestUtils.Set(compact, "_rgbData", rgb.EncodeToPNG());
            // Both compression modes must give the same pixels: red with alpha 40 and blue with
            // alpha 200.
            foreach (var mode in new[] { CompactTexture.AlphaCompression.Zip, CompactTexture.AlphaCompression.None })
            {
                TestUtils.Set(compact, "_alphaData", mode == CompactTexture.AlphaCompression.Zip ? zipped.ToArray() : alpha);
                TestUtils.Set(compact, "_alphaCompression", mode);

                var pixels = compact.LoadTexture().GetPixels32();
                Assert.Equal(new[] { new Color32(255, 0, 0, 40), new Color32(0, 0, 255, 200) }, pixels);
            }
            // With no alpha data, the PNG's opaque alpha of 255 stays.
            TestUtils.Set(compact, "_alphaData", null);
            Assert.Equal(new[] { new Color32(255, 0, 0, 255), new Color32(0, 0, 255, 255) }, compact.LoadTexture().GetPixels32());
        }
    }
}
