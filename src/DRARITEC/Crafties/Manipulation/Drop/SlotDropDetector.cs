using System;
using System.Collections.Generic;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Crafties.Statistics;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Drop
{
    /// <summary>
    /// Holds one item. An accepted item is attached under the slot first, then each ISlotAcceptor
    /// of the slot's owner is asked; FakeAccept from one means the drop was handled and nothing
    /// stays attached.
    /// </summary>
    public class SlotDropDetector : InteractiveDropObject, IStateSerializable
    {
        public string Id;

        [SerializeField]
        private ItemType _acceptedFlags;

        private bool _acceptEnabled = true;
        private MovableObject _attachedMovableObject;
        private bool _restorePending;

        public event Action<SlotDropDetector, MovableObject> OnSlotAcceptCallback;
        public event Action<SlotDropDetector, MovableObject> OnSlotRejectedCallback;
        public event Action<SlotDropDetector, MovableObject> OnForceAccepted;

        [Dependency]
        public MovableObjectSpawner Spawner { protected get; set; }

        [Dependency]
        public StatsCollector Stats { private get; set; }

        public ItemType AcceptedFlags
        {
            get { return _acceptedFlags; }
            set { _acceptedFlags = value; }
        }

        public bool AcceptEnabled
        {
            get { return _acceptEnabled; }
            set { _acceptEnabled = value; }
        }

        /// <summary>
        /// After a state is loaded, the item it names is attached on first need (it may be spawned after the
        /// slot's owner), at the latest when ManualStart is sent.
        /// </summary>
        public MovableObject AttachedMovableObject
        {
            get
            {
                if (_restorePending) RestoreAttached();
                return _attachedMovableObject;
            }
        }

        /// <summary>
        /// The guid of the item that the loaded state says is attached, or null.
        /// </summary>
        public string AttachedUniqueId { get; private set; }

        public void Start()
        {
            var child = GetComponentInChildren<MovableObject>();
            if (_attachedMovableObject == null && child != null)
            {
                ForceAccept(child);
            }
        }

        /// <summary>
        /// Sent once a location is loaded.
        /// </summary>
        public void ManualStart()
        {
            if (_restorePending) RestoreAttached();
        }

        private void RestoreAttached()
        {
            var movableObject = ObjectIndexer.GetMovableObjectById(AttachedUniqueId);
            if (movableObject != null)
            {
                _restorePending = false;
                ForceAccept(movableObject);
            }
        }

        /// <summary>
        /// Whether the item is of a kind the slot takes; Accept also wants the slot enabled and free.
        /// </summary>
        public override bool CanAccept(MovableObject otherObject)
        {
            return ItemTypeHelper.HasAnyFlag(otherObject.ItemCurrentFlags, _acceptedFlags);
        }

        public override SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info)
        {
            resultPos = otherObject.transform.position;
            if (!AcceptEnabled || _attachedMovableObject != null || !CanAccept(otherObject))
            {
                return SlotAcceptResult.DontAccept;
            }

            Attach(otherObject);
            resultPos = otherObject.HandleProvider.CheckSlotForHandle(this);

            foreach (var acceptor in GetSlotAcceptors())
            {
                var result = acceptor.OnSlotAccept(otherObject, this);
                if (result == SlotAcceptResult.DontAccept)
                {
                    Detach();
                    return SlotAcceptResult.DontAccept;
                }

                if (result == SlotAcceptResult.FakeAccept)
                {
                    if (_attachedMovableObject == otherObject)
                    {
                        Detach();
                    }
                    OnAccepted(otherObject);
                    return SlotAcceptResult.FakeAccept;
                }
            }

            OnAttached(otherObject);

            if (_attachedMovableObject != otherObject)
            {
                OnAccepted(otherObject);
                return SlotAcceptResult.FakeAccept;
            }

            Stats.SlotUsed(this, otherObject);
            if (OnSlotAcceptCallback != null) OnSlotAcceptCallback(this, otherObject);
            OnAccepted(otherObject);
            return SlotAcceptResult.Accept;
        }

        /// <summary>
        /// Called when the acceptors have taken the item and it is attached.
        /// </summary>
        protected virtual void OnAttached(MovableObject otherObject)
        {
        }

        /// <summary>
        /// The item leaves the slot; the acceptors hear of it while it is still attached.
        /// </summary>
        public override void Reject()
        {
            var movableObject = _attachedMovableObject;
            if (movableObject == null)
            {
                return;
            }

            foreach (var acceptor in GetSlotAcceptors())
            {
                acceptor.OnSlotRejected(movableObject, this);
            }
            if (OnSlotRejectedCallback != null) OnSlotRejectedCallback(this, movableObject);

            Detach();
        }

        public void DestroyAttachedObject(GameObject fx = null, Transform pivot = null)
        {
            var movableObject = _attachedMovableObject;
            if (movableObject == null)
            {
                return;
            }

            Detach();
            if (fx != null)
            {
                Spawner.CreateEffects(fx, (pivot != null ? pivot : transform).position);
            }
            Spawner.Despawn(movableObject);
        }

        /// <summary>
        /// Replaces the attached item with a new item of the given name.
        /// </summary>
        public void ChangeAttachedObject(GameObject fx, string result)
        {
            DestroyAttachedObject(fx);
            ForceAccept(Spawner.Spawn(result, transform.position));
        }

        protected void ForceAccept(MovableObject movableObject)
        {
            Attach(movableObject);
            movableObject.HandleProvider.OnPlaced(movableObject);

            foreach (var acceptor in GetSlotAcceptors())
            {
                acceptor.OnForceAccept(movableObject, this);
            }
            if (OnForceAccepted != null) OnForceAccepted(this, movableObject);
        }

        private void Attach(MovableObject movableObject)
        {
            _attachedMovableObject = movableObject;
            movableObject.transform.parent = transform;
            movableObject.IsAttached = true;
            movableObject.EnablePhysics(false);
        }

        private void Detach()
        {
            var movableObject = _attachedMovableObject;
            _attachedMovableObject = null;
            movableObject.transform.parent = null;
            movableObject.IsAttached = false;
        }

        /// <summary>
        /// The acceptors of the slot's owner: from the slot up to the first MovableObject, so a
        /// slot on an item does not ask the slot that holds the item.
        /// </summary>
        private List<ISlotAcceptor> GetSlotAcceptors()
        {
            var acceptors = new List<ISlotAcceptor>();
            for (var t = transform; t != null; t = t.parent)
            {
                acceptors.AddRange(t.GetComponents<ISlotAcceptor>());
                if (t.GetComponent<MovableObject>() != null)
                {
                    break;
                }
            }
            return acceptors;
        }

        public UniqueId UniqueId { get; set; }

        public ObjectState State
        {
            get
            {
                return new ObjectState
                {
                    {"Attached", _attachedMovableObject != null ? _attachedMovableObject.UniqueId.Guid : null}
                };
            }
            set
            {
                AttachedUniqueId = (string) value["Attached"];
                _restorePending = AttachedUniqueId != null;
            }
        }
    }
}
