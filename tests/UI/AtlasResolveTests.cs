using System.Collections.Generic;
using System.Linq;
using DRARITEC.Multiresolution;
using NGUI.AtlasGenerator;
using NGUI.Multiresolution;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    [Collection("Engine")]
    public class AtlasResolveTests
    {
        private readonly AtlasProperties _props;
        private readonly Manager _manager = new Manager();

        public AtlasResolveTests()
        {
            EngineHost.Reset();
            _props = new GameObject("Main").AddComponent<AtlasProperties>();
            _props.AtlasResourceLocation = "GUI";
        }

        private static UIAtlas Register(string path)
        {
            var atlas = new GameObject(path).AddComponent<UIAtlas>();
            EngineHost.RegisterPrefab(path, atlas.gameObject);
            return atlas;
        }

        [Fact]
        public void CurrentResolutionFirstThenTheSmallestPixelSize()
        {
            Register("GUI/Main_SD");
            var ld = Register("GUI/Main_LD");
            Assert.Same(ld, _manager.ResolveAtlas(null, _props));

            var hd = Register("GUI/Main_HD");
            Assert.Same(hd, _manager.ResolveAtlas(null, _props));
        }

        [Fact]
        public void AnAtlasAlreadyInUseIsKeptAndNoneFoundIsNull()
        {
            var current = new GameObject("Main_HD").AddComponent<UIAtlas>();
            Assert.Same(current, _manager.ResolveAtlas(current, _props));

            Assert.Null(_manager.ResolveAtlas(null, _props));
            Assert.Contains(EngineHost.LogLines, l => l.Contains("Can't find replacement atlas for \"Main\""));
        }

        /// <summary>HD (current), SD and LD at pixel sizes 1, 0.5 and 0.25, listed out of order.</summary>
        private class Manager : IMultiresolutionManager
        {
            private readonly MultiresolutionData.ResolutionData[] _data =
            {
                new MultiresolutionData.ResolutionData { Name = "SD", PixelSize = 0.5f },
                new MultiresolutionData.ResolutionData { Name = "HD", PixelSize = 1f },
                new MultiresolutionData.ResolutionData { Name = "LD", PixelSize = 0.25f },
            };

            public int FixedHeight { get { return 0; } }
            public IEnumerable<string> AvailableResolutions { get { return _data.Select(d => d.Name); } }
            public IEnumerable<MultiresolutionData.ResolutionData> AvailableResolutionData { get { return _data; } }
            public string CurrentResolution { get { return "HD"; } }
            public MultiresolutionData.ResolutionData CurrentResolutionData { get { return _data[1]; } }
            public int CurrentManualHeightOverrideIndex { get { return -1; } }
            public void Init(MultiresolutionData data) { }
            public void UpdateObject(GameObject go) { }
            public bool SetupCurrentResolution(bool force = false) { return false; }
        }
    }
}
