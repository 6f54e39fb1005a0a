/*
 * Plays a one-off animation by raising the animator's "Action" flag. The flag is lowered when the
 * animator leaves the Base Layer.Action state or when Stop is called. OnAnimationStart is invoked
 * before the flag is raised.
 */
using System;

namespace DRARITEC.Crafties.Animation
{
    public class SingleActionAnimationController : BaseAnimationController
    {
        public Action OnAnimationStart;

        protected override void Init()
        {           
            base.Init();
            
            Handler.AddLeaveHandler("Base Layer.Action", OnAnimationEnd);
        }

        public void Play()
        {
            if (OnAnimationStart != null)
            {
                OnAnimationStart();
            }
            
            Handler["Action"] = true;            
        }
        
        public void Stop()
        {
            Handler["Action"] = false;            
        }

        private void OnAnimationEnd()
        {
            Handler["Action"] = false;            
        }


    }
}
