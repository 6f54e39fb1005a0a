/*
 * Accepting here transforms the item that owns this detector. When the owner's interaction rules
 * name the dropped item, an effect plays at the owner's position and the owner is despawned. For a
 * MovableObject interaction, an item with the result name is spawned at that spot. The dropped
 * item is then told the interaction is complete.
 */
using System;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Spawn;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Drop
{
    /// <summary>
    /// Added to every item at run time: an item dropped on it that the item rules pair it with
    /// turns it into the rule's result.
    /// </summary>
    public class InteractionDropDetector : InteractiveDropObject
    {
        [Dependency]
        public MovableObjectSpawner Spawner { private get; set; }

        public event Action<InteractionDropDetector> OnStateChangedCallback;

        private MovableObject _movableObject;

        public override void Awake()
        {
            base.Awake();
            // The owner is the nearest MovableObject up the hierarchy; CanAccept and Accept both
            // look up rules on it.
            _movableObject = GetComponentInParent<MovableObject>();
        }

        public override bool CanAccept(MovableObject otherObject)
        {
            // Rules are matched by the dropped item's name, so items sharing a name behave the
            // same.
            return _movableObject.GetInteractionWith(otherObject.name) != InteractionResult.NoInteraction;
        }

        public override SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info)
        {
            // This out value is set before any return; the dropped item keeps its position.
            resultPos = otherObject.transform.position;
            var interaction = _movableObject.GetInteractionWith(otherObject.name);
            if (interaction == InteractionResult.NoInteraction)
            {
                return SlotAcceptResult.DontAccept;
            }

            var position = _movableObject.transform.position;

            Spawner.CreateEffects(Spawner.InteractionEffectPrefab, position);
            Spawner.Despawn(_movableObject);
            // For any other interaction type the owner vanishes with no replacement.
            if (interaction.Interaction == InteractionType.MovableObject)
            {
                Spawner.Spawn(interaction.Result, position);
            }

            if (OnStateChangedCallback != null) OnStateChangedCallback(this);
            otherObject.OnInteractionComplete(this);
            OnAccepted(otherObject);
            return SlotAcceptResult.InteractionAccept;
        }
    }
}
