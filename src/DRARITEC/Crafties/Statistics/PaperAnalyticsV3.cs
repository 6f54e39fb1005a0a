/*
 * Sets the Android and iOS tracking codes during the tracker's custom initialization step.
 */
namespace DRARITEC.Crafties.Statistics
{
    public class PaperAnalyticsV3 : GoogleAnalyticsV3
    {
        protected override void PerformCustomInitialization()
        {
            androidTrackingCode = "YOUR_ANDROID_TRACKING_CODE";
            IOSTrackingCode = "YOUR_IOS_TRACKING_CODE";
        }
    }
}
