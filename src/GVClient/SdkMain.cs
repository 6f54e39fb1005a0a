/*
 * Static entry point that forwards the timeout, app id setup and the purchase, content and push
 * managers to SdkAndroid. SetAppId logs the log threshold and creates the message queue before
 * passing the app id on.
 */
using UnityEngine;
using GVClient.Android;
using GVClient.IAP;
using GVClient.RemoteContent;
using GVClient.Push;

namespace GVClient
{
    public class SdkMain
    {
        public SdkMain()
        {
        }

        static public float Timeout
        {
            get { return SdkAndroid.Timeout; }
            set { SdkAndroid.Timeout = value; }
        }

        static public void SetAppId(string appId)
        {
            // Uses a null url.
            SetAppId(appId, null);
        }

        static public void SetAppId(string appId, string url)
        {
            Debug.Log("Log threshold: " + Log.Threshold);
            MessageQueue.CreateMessageQueue();
            SdkAndroid.SetAppId(appId, url);
        }

        static public IInAppPurchaseManager IAP
        {
            get { return SdkAndroid.GetInAppPurchaseManager(); }
        }

        static public IContentManager Content
        {
            get { return SdkAndroid.GetContentManager(); }
        }

        static public IPushManager Push
        {
            get { return SdkAndroid.GetPushManager(); }
        }

    }
}
