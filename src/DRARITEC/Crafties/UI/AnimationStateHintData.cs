/*
 * Hint data that is satisfied when a character reaches one of a listed set of body states.
 * Assigning Owner moves the body-state subscription from the previous character's animation
 * controller to the new one. IsSatisfied is computed live from that controller's state, and the
 * event handler raises Satisfied once a matching state arrives, then detaches itself.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation.Controllers;

namespace DRARITEC.Crafties.UI
{
    public class AnimationStateHintData : RandomHintData
    {
        public List<CharacterBodyState> CheckBodyStates = new List<CharacterBodyState>();

        private HandLessCharAnimationController _animationController;

        public AnimationStateHintData() { }

        public AnimationStateHintData(RandomHintData hintData) : base(hintData)
        {
        }

        public override bool IsSatisfied
        {
            get
            {
                // Computed from the live controller, not from the stored base flag, so the setter
                // never changes what this getter returns; it is false while no controller is
                // known.
                return _animationController != null && CheckBodyStates.Any(state => state == _animationController.BodyState);
            }
            set { base.IsSatisfied = value; }
        }

        public override CharacterMovableObject Owner
        {
            get { return base.Owner; }
            set
            {
                base.Owner = value;
			
                if (_animationController != null)
                {
                    _animationController.OnBodyStateChangedCallback -= CharacterAnimationControllerOnBodyStateChanged;
                }

                // The controller is read from the passed value, while base.Owner may have settled
                // on a different, permanently named character.
                _animationController = value == null ? null : value.GetComponent<HandLessCharAnimationController>();
            
                // Subscribing is skipped when the current state already matches, so no later state
                // change raises Satisfied for this owner.
                if (_animationController != null && !IsSatisfied)
                {
                    _animationController.OnBodyStateChangedCallback += CharacterAnimationControllerOnBodyStateChanged;
                }
            }
        }

        private void CharacterAnimationControllerOnBodyStateChanged(HandLessCharAnimationController sender, CharacterBodyState characterBodyState)
        {
            if (CheckBodyStates.Contains(characterBodyState))
            {
                // Detaching before raising Satisfied means each subscription raises Satisfied at
                // most once.
                sender.OnBodyStateChangedCallback -= CharacterAnimationControllerOnBodyStateChanged;
                OnSatisfied();
            }
        }
    }
}
