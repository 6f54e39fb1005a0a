/*
 * Wraps the GVClient in-app purchase SDK. Init builds a map from purchase names to store product
 * ids, then starts the SDK. When the SDK reports success, the manager caches the store products
 * and the owned non-consumables. Purchase launches the store flow, and the SDK answers through the
 * listener callbacks. Each callback records statistics and, only while the world map is loaded,
 * drives the UI state machine or shows a message. The owned list is refreshed after init, a
 * successful purchase and a restore. ObjectsActivated then maps owned product ids back to purchase
 * names for OnPurchaseSuccess subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Statistics;
using DRARITEC.Crafties.UI;
using DRARITEC.Generic.Extensions;
using GVClient;
using GVClient.IAP;
using NodeCanvas.StateMachines;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.InApp
{
    public class InAppPurchaseManager : SceneObject, IRestorePurchaseListener, IPurchaseListener
    {
        #region Fields

        /// <summary>
        /// Source for _purchases. Each PurchaseObj must be unique, or Dictionary.Add in Init
        /// throws.
        /// </summary>
        [SerializeField]
        private InAppInfo[] _inAppInfos;

        /// <summary>
        /// Maps purchase name to store product id. Several names may share one id, and
        /// ObjectsActivated and RandomLockedInapp handle that case.
        /// </summary>
        private IDictionary<string, string> _purchases = new Dictionary<string, string>();

        /// <summary>
        /// Empty until SDK init succeeds, so GetProductByPurchaseName returns null before then.
        /// </summary>
        private IProduct[] _products = new IProduct[0];

        private const string PublicKey = "YOUR_STORE_PUBLIC_KEY";

        #endregion Fields

        #region Properties

        [Dependency]
        public UIController UiController { private get; set; }

        [Dependency("UiFsm")]
        public FSMOwner UiFsm { private get; set; }

        [Dependency]
        public StatsCollector Stats { private get; set; }

        /// <summary>
        /// Assigned only by UpdatePurchasedNonConsumables, which Start calls first.
        /// </summary>
        public IProduct[] PurchasedNonConsumables { get; private set; }

        public IProduct CurrentProduct { get; set; }

        public bool Inited
        {
            get
            {
                return false;
            }
        }

        public bool PurchaseInProgress
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Events
        public event Action OnInited;
        /// <summary>
        /// Carries the purchase names for one product id and whether to play an effect: true after
        /// a live purchase, false when replaying owned products at startup or after a restore.
        /// </summary>
        public event Action<string[], bool> OnPurchaseSuccess;

        public event Action<bool> OnRestorePurchaseFinished;

        #endregion Events

        #region Methods

        #region ION Callbacks

        public override void Awake()
        {
            base.Awake();
            // Keeps this instance, which the SDK holds as its purchase and restore listener, alive
            // across scene loads.
            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Replays every owned product without an effect. If Init has not yet filled _purchases,
        /// each notification carries an empty name array.
        /// </summary>
        public void Start()
        {
            UpdatePurchasedNonConsumables();
            foreach (IProduct purchasedProduct in PurchasedNonConsumables)
            {
                ObjectsActivated(purchasedProduct.Identifier, false);
            }
        }
#endregion ION Callbacks

        public void Init()
        {
            Log.Threshold = LogLevel.All;

            // Rebuilt on every call, so calling Init again does not collide with keys added
            // earlier.
            _purchases = new Dictionary<string, string>();
            foreach (InAppInfo inAppInfo in _inAppInfos)
            {
                _purchases.Add(inAppInfo.PurchaseObj, inAppInfo.PurchaseIdendificator);
            }

            SdkMain.Timeout = 30;
            SdkMain.IAP.Init(PublicKey, this, OnInitFinished);
        }

        /// <summary>
        /// OnInited fires only after products and the owned list are cached. On failure the task is
        /// retried instead of raising an event.
        /// </summary>
        private void OnInitFinished(ITask task)
        {
            if (task.Success)
            {
                Debug.Log("IAP successfully initialized");
                _products = SdkMain.IAP.GetProducts();
                Debug.Log("Got products: " + _products.Length);
                UpdatePurchasedNonConsumables();
                if (OnInited != null)
                {
                    OnInited();
                }
                Debug.Log("OnInited fired");
            }
            else
            {
                Debug.LogWarning("IAP initialization failed: " + task.ErrorMessage);
                task.Retry();
            }
        }

        public void Purchase(IProduct product)
        {
            if (product == null)
            {
                return;
            }
            // Records the start before launching the flow, so the later Deny or Success statistic
            // pairs with it.
            Stats.StartPurchase(product);
            GVClient.SdkMain.IAP.LaunchPurchaseFlow(product);
        }

        /// <summary>
        /// Coroutine form: it must be started with StartCoroutine. An unknown name resolves to
        /// null, and Purchase then returns without doing anything.
        /// </summary>
        public IEnumerator Purchase(string productName)
        {
            yield return new WaitForSeconds(0.5f);
            Purchase(GetProductByPurchaseName(productName));
        }

        public void RestorePurchases()
        {
            GVClient.SdkMain.IAP.RestorePurchases(this);
        }

        /// <summary>
        /// Checks run in order. A full version returns true. A name missing from the map counts as
        /// free and returns true. A mapped id that is not owned returns false.
        /// </summary>
        public bool IsPurchased(string purchaseName)
        {
            Debug.Log("Checking: Is " + purchaseName + " purchased?");
            if (IsEverythingUnlocked())
            {
                Debug.Log("True: Everything unlocked");
                return true;
            }

            string productId;
            if (!_purchases.TryGetValue(purchaseName, out productId))
            {
                Debug.Log("True: Purchase not found in purchases dict");
                return true;
            }

            IProduct product = PurchasedNonConsumables.FirstOrDefault(p => p.Identifier == productId);

            if (product == null)
            {
                Debug.Log("False: Not found in purchased non consumables list");
                return false;
            }

            Debug.Log("True: Found in purchased non consumables list");
            return true;
        }

        public IProduct GetProductByPurchaseName(string purchaseName)
        {
            string productId = null;
            if (_purchases.TryGetValue(purchaseName, out productId))
            {
                // Null when the SDK has not delivered products yet or the id is not among them.
                return _products.Where(p => p.Identifier == productId).FirstOrDefault();
            }
            Debug.LogWarning("Product for " + purchaseName + " not found");
            return null;
        }

        public bool IsEverythingUnlocked()
        {
            return !CraftiesConfig.FreeVersion;
        }

        /// <summary>
        /// Opens the localized store address for the full version.
        /// </summary>
        public void GetFullVersion()
        {
            string url = Localization.Get("ANDROID_FULL_VERSION");
            Debug.Log("Opening url: " + url);
            Application.OpenURL(url);
        }

        public void OnPurchaseCancelled(IProduct product)
        {
            Debug.Log("Purchase cancelled: " + product);
            Stats.DenyPurchase(product);
            // Statistics are always recorded, but UI feedback is skipped unless the world map is
            // loaded.
            if (!WorldMapPopup.WorldMapLoaded)
            {
                return;
            }

            UiFsm.SendEvent("PurchaseCancel");
        }

        public void OnPurchaseFailed(IProduct product, string errorMessage)
        {
            Debug.Log("Purchase failed: " + errorMessage + ". Product: " + product);
            Stats.DenyPurchase(product);
            if (!WorldMapPopup.WorldMapLoaded)
            {
                return;
            }

            UiController.ShowMessage(Localization.Get("ERROR"), Localization.Get("PURCHASE_FAILED"), MessagePopup.MessagePopupButtonEnum.CloseButton);
        }

        public void OnPurchaseValidationFailed(IProduct product)
        {
            Debug.Log("Purchase validation failed: " + product);
            Stats.DenyPurchase(product);
            if (!WorldMapPopup.WorldMapLoaded)
            {
                return;
            }

            UiController.ShowMessage(Localization.Get("ERROR"), Localization.Get("PURCHASE_FAILED"), MessagePopup.MessagePopupButtonEnum.CloseButton);
        }

        public void OnPurchaseSucceeded(IProduct product, IPurchase purchase)
        {
            Debug.Log("Purchase succeeded: " + product);

            Stats.SuccessPurchase(purchase, product);

            // Refreshed before the UI reacts, so IsPurchased sees the new product when the state
            // machine handles PurchaseSuccess.
            UpdatePurchasedNonConsumables();
            if (!WorldMapPopup.WorldMapLoaded)
            {
                return;
            }

            // The state machine event goes out before subscribers are notified with an effect.
            UiFsm.SendEvent("PurchaseSuccess");
            ObjectsActivated(product.Identifier);
        }

        /// <summary>
        /// Only logs each item; the owned list is refreshed once in OnRestoreFinishedSuccessfully.
        /// </summary>
        public void OnPurchaseRestored(IProduct product)
        {
            Debug.Log("Purchase restored: " + product);
        }

        public void OnRestoreFinishedSuccessfully()
        {
            Debug.Log("Restore finished successfully");
            // Refreshed before subscribers hear the result, so their IsPurchased checks include
            // restored items.
            UpdatePurchasedNonConsumables();

            if (OnRestorePurchaseFinished != null)
            {
                OnRestorePurchaseFinished(true);
            }

            // Replays every owned product, not just the restored ones, with the effect turned off.
            foreach (IProduct purchasedProduct in PurchasedNonConsumables)
            {
                ObjectsActivated(purchasedProduct.Identifier, false);
            }
        }

        public void OnRestoreFailed(string errorMessage)
        {
            Debug.Log("Restore failed: " + errorMessage);
            if (OnRestorePurchaseFinished != null)
            {
                OnRestorePurchaseFinished(false);
            }
        }

        /// <summary>
        /// Also hides the full version popup whenever the build is not the free version.
        /// </summary>
        private void UpdatePurchasedNonConsumables()
        {
            PurchasedNonConsumables = SdkMain.IAP.GetPurchasedNonConsumables();
            Debug.Log("Purchased non-consumables: " + PurchasedNonConsumables.Length);
            foreach (IProduct prod in PurchasedNonConsumables)
            {
                Debug.Log(prod.ToString());
            }
            if (IsEverythingUnlocked())
            {
                UiController.HidePurchaseFullVersionPopup();
            }
        }

        private void ObjectsActivated(string productId, bool withEffect = true)
        {
            if (OnPurchaseSuccess != null)
            {
                // Example: if "LOC_A" and "LOC_B" both map to "pack1", an id of "pack1" sends both
                // names. An id that is not in the map sends an empty array.
                string[] purchaseWords = _purchases.Where(p => p.Value == productId).Select(p => p.Key).ToArray();
                OnPurchaseSuccess(purchaseWords, withEffect);
            }
        }

        public bool HasInternetConnection()
        {
            // Any other reachability value, including no connection, returns false.
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
                   Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
        }

        public enum InAppObject
        {
            Location,
            Character
        }

        /// <summary>
        /// Returns an empty string for the full version, or when nothing of the requested kind is
        /// left to buy.
        /// </summary>
        public string RandomLockedInapp(InAppObject inAppObject)
        {
            if (!CraftiesConfig.FreeVersion)
            {
                return string.Empty;
            }

            // Keeps names starting with "LOC_" or "CHA_", drops those whose id is owned, and keeps
            // one name per id. Example: LOC_A and LOC_B on unowned "pack1" plus LOC_C on owned
            // "pack2" leaves only LOC_A.
            KeyValuePair<string, string>[] unlocked = _purchases
                .Where(p => p.Key.StartsWith(inAppObject == InAppObject.Location ? "LOC_" : "CHA_"))
                .Where(p => PurchasedNonConsumables.All(purchased => purchased.Identifier != p.Value))
                .GroupBy(p => p.Value).Select(g => g.First()).ToArray();
            if (!unlocked.Any())
            {
                return string.Empty;
            }

            return unlocked.RandomElement().Key;
        }
        #endregion Methods
    }
}
