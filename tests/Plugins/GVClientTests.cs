using GVClient;
using GVClient.Android;
using UnityEngine;
using Xunit;

namespace Tests.Plugins
{
    [Collection("Engine")]
    public class GVClientTests
    {
        public GVClientTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void SetsUpTheSdkAndAnswersWithoutNetwork()
        {
            SdkMain.SetAppId("crafties");

            Assert.Equal("crafties", SdkAndroid.AppId);
            Assert.NotNull(GameObject.Find("GVClientMessageQueue"));
            Assert.NotNull(SdkMain.IAP);
            Assert.NotNull(SdkMain.Content);
            Assert.NotNull(SdkMain.Push);
            Assert.False(SdkUtils.IsNetworkAvailable());
            Assert.False(SdkUtils.IsHostReachable("example.com"));
        }
    }
}
