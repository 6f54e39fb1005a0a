using IxroLix;

namespace DRARITEC.Crafties.Statistics
{
    class IxroLixInitializer: IxroLixMain
    {
        protected override void SetupIdentity()
        {
            var appAlias = "appAlias";
            var appSecret = "appSecret";
#if android_full
            appAlias = "YOUR_APP_ALIAS";
            appSecret = "YOUR_APP_SECRET";
#endif
            this.Init(appAlias, UnityEngine.Application.version, appSecret);
        }
    }
}
