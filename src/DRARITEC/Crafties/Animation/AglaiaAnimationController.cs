/*
 * Clears the Brooding animator flag along with the base class's body states.
 */
namespace DRARITEC.Crafties.Animation
{
    public class AglaiaAnimationController : HandLessCharAnimationController
    {
        protected override void ClearBodyStates()
        {
            base.ClearBodyStates();

            Handler["Brooding"] = false;
        }
    }
}
