/*
 * A hint that is satisfied when the shower is open and the owner character is placed under a
 * FloatingSlotAnimator. Setting Owner moves the subscriptions: OnPlacedCallback on the owner and
 * OnOpen on the first OpenCloseController under HintManager.StaticRoot. Either event runs
 * CheckForSatisfaction, which raises OnSatisfied when both conditions hold.
 */
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using UnityDI;

namespace DRARITEC.Crafties.UI
{
    public class UseShowerHintData : RandomHintData
    {
        private OpenCloseController _shower;

        public UseShowerHintData(RandomHintData hintData) : base(hintData)
        {
        }

        public UseShowerHintData()
        {
        }

        public override CharacterMovableObject Owner
        {
            get { return base.Owner; }
            set
            {
                // The old owner's and old shower's handlers are removed before the swap, so
                // repeated assignments never stack duplicate handlers.
                if (Owner != null)
                {
                    Owner.OnPlacedCallback -= OwnerOnOnPlacedCallback;
                }

                if (_shower != null)
                {
                    _shower.OnOpen -= ShowerOnOpen;
                }

                base.Owner = value;
                if (Owner != null)
                {
                    Owner.OnPlacedCallback += OwnerOnOnPlacedCallback;
                }

                // Clearing the owner leaves the hint with no event subscriptions.
                if (value == null)
                {
                    return;
                }

                var shower = HintManager.StaticRoot.GetComponentInChildren<OpenCloseController>();
                if (shower == null)
                {
                    return;
                }
                // This returns the same component type from the object just found.
                _shower = shower.GetComponent<OpenCloseController>();
                if (_shower != null)
                {
                    _shower.OnOpen += ShowerOnOpen;
                }
            }
        }
        public override bool IsSatisfied
        {
            get
            {
                // While an owner is set, the getter recomputes the result from the scene and
                // ignores any value stored through the setter.
                if (Owner == null)
                {
                    return base.IsSatisfied;
                }
                var fsa = Owner.GetComponentInParent<FloatingSlotAnimator>();
                return _shower != null && _shower.IsOpened && fsa != null;
            }
            set { base.IsSatisfied = value; }
        }

        private void OwnerOnOnPlacedCallback(MovableObject movableObject)
        {
            CheckForSatisfaction();
        }

        private void ShowerOnOpen(OpenCloseController controller)
        {
            CheckForSatisfaction();
        }

        /// <summary>
        /// Both handlers are attached only while Owner is non-null, so Owner is set here. Both are
        /// detached before OnSatisfied, so one subscription yields at most one satisfaction.
        /// </summary>
        private void CheckForSatisfaction()
        {
            var fsa = Owner.GetComponentInParent<FloatingSlotAnimator>();
            if (fsa != null && _shower != null && _shower.IsOpened)
            {
                _shower.OnOpen -= ShowerOnOpen;
                Owner.OnPlacedCallback -= OwnerOnOnPlacedCallback;
                OnSatisfied();
            }
        }
    }
}
