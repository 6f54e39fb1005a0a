/*
 * Hint satisfied when a matching item is dropped into the owner's consume slot. Assigning Owner
 * moves the Accepted subscription from the old consume slot to the one found in the new owner's
 * children. Each accepted item is checked against the ItemTypes flags and, when it has a state
 * history, against rules about soup. A match raises Satisfied and detaches the handler.
 */
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;

namespace DRARITEC.Crafties.UI
{
    public class ConsumeHintData : RandomHintData
    {
        public ItemType ItemTypes;

        private ConsumeSlotDropDetector _consumeSlot;
        public string ConcreteConsumableName;

        public ConsumeHintData() { }

        public ConsumeHintData(RandomHintData hintData) : base(hintData)
        {
        }

        protected virtual void ConsumeSlotOnAccepted(InteractiveDropObject sender, MovableObject acceptedMovableObject)
        {
            // Any overlap between the item's current flags and ItemTypes passes; an item with no
            // shared flag is ignored and the handler stays attached.
            if (ItemTypeHelper.HasAnyFlag(acceptedMovableObject.ItemCurrentFlags, ItemTypes))
            {
                StatesContainer statesContainer = acceptedMovableObject.GetComponentInChildren<StatesContainer>();

                // Items without a StatesContainer or without a previous state skip the soup rules
                // and satisfy the hint directly.
                if (statesContainer != null && statesContainer.PreviousState != null)
                {
                    // For MoneyCat hints, an item whose previous state name contains "Soup" is
                    // rejected.
                    if ((ItemTypes & ItemType.MoneyCat) > 0)
                    {
                        // cooked
                        if (statesContainer.PreviousState.Contains("Soup"))
                        {
                            return;
                        }
                    }
                    // this is not a drink, but a container
                    if ((ItemTypes & ItemType.Drink) == 0)
                    {
                        // For hints without the Drink flag, an item with a previous state counts
                        // only if that state name contains "Soup".
                        if (!statesContainer.PreviousState.Contains("Soup"))
                        {
                            return;
                        }
                    }
                }

                OnSatisfied();
                sender.Accepted -= ConsumeSlotOnAccepted;
            }
        }

        public override CharacterMovableObject Owner
        {
            get { return base.Owner; }
            set
            {
                base.Owner = value;

                if (_consumeSlot != null)
                {
                    // Detaching first keeps a reassigned hint from reacting to drops on the
                    // previous owner's slot.
                    _consumeSlot.Accepted -= ConsumeSlotOnAccepted;
                }

                if (Owner != null)
                {
                    // Uses the owner base.Owner settled on, which may be a permanently named
                    // character rather than value; the owner must have a ConsumeSlotDropDetector
                    // child for the subscription below to succeed.
                    _consumeSlot = Owner.GetComponentInChildren<ConsumeSlotDropDetector>();

                    _consumeSlot.Accepted += ConsumeSlotOnAccepted;
                }
            }
        }
    }
}
