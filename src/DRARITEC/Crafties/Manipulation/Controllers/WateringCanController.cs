/*
 * Empties the LiquidContainer each time the parent single-action animation starts.
 */
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation.StatesContainers;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class WateringCanController : InteractiveObjectController
    {
        public override void Awake()
        {
            base.Awake();
            var anim = GetComponentInParent<SingleActionAnimationController>();
            var liquidContainer = GetComponent<LiquidContainer>();

            // Both components are looked up once in Awake and must exist.
            anim.OnAnimationStart += () => liquidContainer.ClearState();
        }
    }
}
