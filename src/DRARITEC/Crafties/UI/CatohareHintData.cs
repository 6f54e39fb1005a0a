/*
 * Consume hint for a character that switches between a cat form and a hare form: the cat asks for
 * a carrot and the hare asks for fish. Assigning a non-null Owner runs the ConsumeHintData wiring
 * to the character's consume slot, caches the form controller and records the current form.
 * CanBeShown compares the live form with ConcreteConsumableName, while the accept handler judges
 * dropped items against the recorded form.
 */
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.StatesContainers;

namespace DRARITEC.Crafties.UI
{
    public class CatohareHintData : ConsumeHintData
    {
        private CatoHareCharAnimationController _animationController;
        private CatoHareCharAnimationController.CatohareStates _initialState;
	
        public CatohareHintData() { }

        public CatohareHintData(RandomHintData hintData) : base(hintData)
        {
        }

        public override CharacterMovableObject Owner
        {
            get { return base.Owner; }
            set
            {
                // A null owner is ignored, so the previous owner, slot subscription and recorded
                // form all stay in place.
                if (value == null)
                {
                    return;
                }

                base.Owner = value;

                // The controller is fetched only while the field is null, so later owner
                // assignments keep reading the first character's controller.
                if (_animationController == null)
                {
                    _animationController = Owner.GetComponent<CatoHareCharAnimationController>();
                }
                // Recorded on each assignment; the accept handler checks this value rather than
                // CurrentState, so a form change after assignment does not change which food
                // counts until Owner is set again.
                _initialState = _animationController.CurrentCatohareState;
            }
        }

        public CatoHareCharAnimationController.CatohareStates CurrentState
        {
            get
            {
                // Falls back to Cat when no controller is cached, for example before any owner has
                // been assigned.
                return _animationController == null ? CatoHareCharAnimationController.CatohareStates.Cat : _animationController.CurrentCatohareState;
            }
        }

        public override bool CanBeShown
        {
            get
            {
                // Example: with ConcreteConsumableName "Carrot" the hint shows only while the
                // character is a cat, and with "Fish" only while it is a hare; any other name is
                // never shown.
                if (CurrentState == CatoHareCharAnimationController.CatohareStates.Cat && ConcreteConsumableName == "Carrot")
                {
                    return true;
                }
	            if (CurrentState == CatoHareCharAnimationController.CatohareStates.Hare && ConcreteConsumableName == "Fish")
	            {
		            return true;
	            }

                return false;
            }
        }

        /// <summary>
        /// Replaces the base item-type check: only the dropped object's name or its previous state
        /// decides, and ItemTypes plays no part.
        /// </summary>
        protected override void ConsumeSlotOnAccepted(InteractiveDropObject sender, MovableObject acceptedMovableObject)
        {
            // Without a cached controller no drop satisfies the hint, and the handler stays
            // subscribed.
            if (_animationController != null)
            {
                if (_initialState == CatoHareCharAnimationController.CatohareStates.Cat)
                {
                    if (acceptedMovableObject.name == "Carrot")
                    {
                        OnSatisfied();
                        sender.Accepted -= ConsumeSlotOnAccepted;
                    }
                } else
                {

                    // In hare form, either an object named "Fish" or one whose StatesContainer
                    // previously held a state containing "Fish" counts; both paths detach from the
                    // slot after raising Satisfied.
                    StatesContainer statesContainer = acceptedMovableObject.GetComponentInChildren<StatesContainer>();

                    if (acceptedMovableObject.name == "Fish")
                    {
                        OnSatisfied();
                        sender.Accepted -= ConsumeSlotOnAccepted;
                    }
                    else if (statesContainer != null && statesContainer.PreviousState != null && statesContainer.PreviousState.Contains("Fish")) //cooked fish
                        {
                            OnSatisfied();
                            sender.Accepted -= ConsumeSlotOnAccepted;
                        }
                }
            }
        }
    }
}
