// Stands in for the GVClient billing SDK on Android: no network and no store, so nothing is ever paid.
using System.Collections.Generic;
using GVClient.IAP;
using GVClient.Push;
using GVClient.RemoteContent;
using UnityEngine;

namespace GVClient.Android
{
    public static class SdkAndroid
    {
        private static readonly InAppPurchaseManagerAndroid _inAppPurchaseManager = new InAppPurchaseManagerAndroid();
        private static readonly ContentManagerAndroid _contentManager = new ContentManagerAndroid();
        private static readonly PushManagerAndroid _pushManager = new PushManagerAndroid();

        public static float Timeout { get; set; }

        /// <summary>The app's id for the store's server, which the stand-in never reaches.</summary>
        public static void SetAppId(string appId, string url)
        {
        }

        public static IInAppPurchaseManager GetInAppPurchaseManager()
        {
            return _inAppPurchaseManager;
        }

        public static IContentManager GetContentManager()
        {
            return _contentManager;
        }

        public static IPushManager GetPushManager()
        {
            return _pushManager;
        }
    }

    public static class SdkUtilsAndroid
    {
        public static bool IsNetworkAvailable()
        {
            return false;
        }

        public static bool IsHostReachable(string hostname)
        {
            return false;
        }

        public static void OpenFacebookPage(string pageId)
        {
            Application.OpenURL("https://www.facebook.com/" + pageId);
        }
    }

    public class InAppPurchaseManagerAndroid : IInAppPurchaseManager
    {
        private const string StoreUnreachable = "Store unreachable";

        /// <summary>What the store says was bought. The game never adds to it; only a test may.</summary>
        public readonly List<IProduct> Purchased = new List<IProduct>();

        private IPurchaseListener _listener;

        /// <summary>The store's set-up, which cannot reach the store: its task fails at once.</summary>
        public void Init(string publicKey, IPurchaseListener listener, System.Action<ITask> onFinished)
        {
            _listener = listener;
            var task = new GameObject("GVClientSetup").AddComponent<SetupTask>();
            Object.DontDestroyOnLoad(task.gameObject);
            task.OnFinished = onFinished;
            task.Run();
        }

        public IProduct[] GetProducts()
        {
            // The catalogue comes from the store, which is unreachable.
            return new IProduct[0];
        }

        public IProduct[] GetPurchasedNonConsumables()
        {
            return Purchased.ToArray();
        }

        public void LaunchPurchaseFlow(IProduct product)
        {
            Debug.Log("GVClient purchase flow: " + product + ": " + StoreUnreachable);
            _listener.OnPurchaseFailed(product, StoreUnreachable);
        }

        public void RestorePurchases(IRestorePurchaseListener listener)
        {
            listener.OnRestoreFailed(StoreUnreachable);
        }

        /// <summary>A set-up task; a retry runs it again after the SDK's timeout.</summary>
        private class SetupTask : MonoBehaviour, ITask
        {
            public System.Action<ITask> OnFinished;

            public bool Success
            {
                get { return false; }
            }

            public string ErrorMessage
            {
                get { return StoreUnreachable; }
            }

            public void Run()
            {
                OnFinished(this);
            }

            public void Retry()
            {
                Invoke("Run", SdkAndroid.Timeout);
            }
        }
    }

    public class ContentManagerAndroid : IContentManager
    {
    }

    public class PushManagerAndroid : IPushManager
    {
    }
}
