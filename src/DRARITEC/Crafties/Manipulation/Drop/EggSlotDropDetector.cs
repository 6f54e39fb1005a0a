using System;

namespace DRARITEC.Crafties.Manipulation.Drop
{
    /// <summary>
    /// The nest's egg place: it tells when its egg or chick is taken away.
    /// </summary>
    public class EggSlotDropDetector : SlotDropDetector
    {
        public event Action EggSlotReject;

        public override void Reject()
        {
            var hadObject = AttachedMovableObject != null;
            base.Reject();
            if (hadObject && EggSlotReject != null) EggSlotReject();
        }
    }
}
