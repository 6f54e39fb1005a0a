/*
 * Tests the in-app purchase manager that the booted scene's container resolves. They cover three
 * cases: a purchase that ends unpaid followed by a restore that reports failure, store setup that
 * fails offline and runs again after the SDK timeout, and a paid purchase that unlocks a location.
 * xUnit builds one instance per test, so the constructor resets the engine and boots the scene
 * afresh every time.
 */
using DRARITEC.Crafties.InApp;
using DRARITEC.Crafties.UI;
using GVClient;
using GVClient.Android;
using GVClient.IAP;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Tests.Crafties.InApp
{
    /// <summary>
    /// Classes in the same xUnit collection are not run in parallel with each other, so tests that
    /// share the engine host take turns.
    /// </summary>
    [Collection("Engine")]
    public class InAppTests
    {
        /// <summary>
        /// Implements both interfaces so that one object can be the product to buy and also the
        /// purchase the store reports back, since OnPurchaseSucceeded below receives it twice.
        /// </summary>
        internal class Product : IProduct, IPurchase
        {
            public Product(string identifier)
            {
                Identifier = identifier;
            }

            public string Identifier { get; private set; }
            public string Title { get { return Identifier; } }
            public decimal Price { get { return 1m; } }
            public string Currency { get { return "EUR"; } }
            public string ProductId { get { return Identifier; } }
            public string OrderId { get { return "order-1"; } }
        }

        private readonly Product _island = new Product("com.example.game.island");
        private readonly InAppPurchaseManager _manager;

        public InAppTests()
        {
            EngineHost.Reset();
            Scene.Boot();
            _manager = Scene.Container.Resolve<InAppPurchaseManager>();
        }

        [Fact]
        public void PurchaseEndsUnpaidAndRestoreFailsOverTheBillingStandIn()
        {
            bool? restored = null;
            // restored stays null unless the event fires, and xUnit's Assert.False on a bool?
            // fails on null, so the later check needs the event raised with false.
            _manager.OnRestorePurchaseFinished += ok => restored = ok;

            Assert.False(_manager.IsPurchased("LOC_Island"));
            // LOC_Kitchen counts as owned without any purchase, while LOC_Island starts locked.
            Assert.True(_manager.IsPurchased("LOC_Kitchen"));
            _manager.Purchase(_island);
            _manager.RestorePurchases();

            Assert.Contains("event InApp/START_PURCHASE", Object.FindObjectOfType<GoogleAnalyticsV3>().Hits);
            Assert.Contains(EngineHost.LogLines, l => l.StartsWith("Purchase failed: Store unreachable"));
            Assert.False(restored);
            // A random pick can equal LOC_Island on every run only if it is the one locked
            // location; the same holds for the character pick.
            Assert.Equal("LOC_Island", _manager.RandomLockedInapp(InAppPurchaseManager.InAppObject.Location));
            Assert.Equal("CHA_Catohare", _manager.RandomLockedInapp(InAppPurchaseManager.InAppObject.Character));
        }

        [Fact]
        public void StoreSetUpFailsOfflineAndIsRetriedAfterTheTimeout()
        {
            const string failed = "Warning: IAP initialization failed: Store unreachable";
            // Setup has already failed during Scene.Boot in the constructor, so the warning is
            // there before any step, and clearing the log means the second check only passes on a
            // new warning written by the retry.
            Assert.Contains(failed, EngineHost.LogLines);
            EngineHost.LogLines.Clear();

            EngineHost.StepSeconds(SdkMain.Timeout);

            Assert.Contains(failed, EngineHost.LogLines);
        }

        [Fact]
        public void PaidPurchaseUnlocksWhileTheMapIsLoaded()
        {
            string[] unlocked = null;
            _manager.OnPurchaseSuccess += (words, withEffect) => unlocked = words;
            new GameObject("WorldMap").AddComponent<WorldMapPopup>();
            var store = (InAppPurchaseManagerAndroid)SdkMain.IAP;
            // The store now reports the island as bought, and the finally block empties the list
            // again even if an assertion fails.
            store.Purchased.Add(_island);
            try
            {
                _manager.OnPurchaseSucceeded(_island, _island);
                Assert.True(_manager.IsPurchased("LOC_Island"));
            }
            finally
            {
                store.Purchased.Clear();
            }

            // The success handler received the unlocked word, and with the island owned no locked
            // location is left, so the random pick returns an empty string.
            Assert.Equal(new[] { "LOC_Island" }, unlocked);
            Assert.Contains(Scene.Container.Resolve<FSMOwner>("UiFsm").SentEvents, e => e.Key == "PurchaseSuccess");
            Assert.Equal(string.Empty, _manager.RandomLockedInapp(InAppPurchaseManager.InAppObject.Location));
        }
    }
}
