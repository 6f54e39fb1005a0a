/*
 * Static helpers that hand network checks and opening a Facebook page straight to SdkUtilsAndroid
 * and return its results unchanged.
 */
using GVClient.Android;


namespace GVClient
{
    public static class SdkUtils
    {
        public static bool IsNetworkAvailable()
        {
            return SdkUtilsAndroid.IsNetworkAvailable();
        }
        
        public static bool IsHostReachable(string hostname)
        {
            return SdkUtilsAndroid.IsHostReachable(hostname);
        }
        
        public static void OpenFacebookPage(string pageId)
        {
            SdkUtilsAndroid.OpenFacebookPage(pageId);
        }
    }
}
