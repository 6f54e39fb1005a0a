/*
 * A choppable beam that moves through four states, Beam, Beam_medium, Beam_choped and Empty, each
 * time its child SlotDropDetector rejects an object. Each chop plays a wooden burst, advances the
 * StatesContainer, and spawns at a free spot from the child IFreeSpace either a Log or, on the
 * chop that reaches Empty, a wooden toy. A StateChanged handler keeps the one collider that
 * matches the current state enabled. Start runs Restate before reading the state index, so
 * _currentState matches a beam that was reset from Empty.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.FreeSpace;
using DRARITEC.Crafties.Manipulation.StatesContainers;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using DRARITEC.Unity;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation
{
    class BeamController : InteractiveObjectController
    {
        #region Editor

        [SerializeField]
        private Collider _beam;

        [SerializeField]
        private Collider _mediumBeam;

        [SerializeField]
        private Collider _chopedBeam;
        
        [SerializeField]
        private GameObject _woodenExplodePrefab;

        #endregion

        [Dependency]
        public MovableObjectSpawner MovableObjectSpawner { protected get; set; }
        [Dependency]
        public ObjectIndexer ObjectIndexer { private get; set; }

        private StatesContainer _statesContainer;

        private SlotDropDetector _slot;
        private IFreeSpace _freeSpace;

        /// <summary>
        /// Index into _states, read from the container in Start and advanced only by Chop; the two
        /// must stay in step.
        /// </summary>
        private int _currentState;
        /// <summary>
        /// Order matters: Chop advances by position, and UpdateContainers and Restate compare
        /// against fixed positions.
        /// </summary>
        private readonly List<string> _states = new List<string>() {"Beam", "Beam_medium", "Beam_choped", "Empty"};

        private readonly string[] _toysName = new string[] {"Wooden_hare", "Wooden_horse", "WoodenBoat"};

        public override void Awake()
        {
            base.Awake();

            _statesContainer = GetComponent<StatesContainer>();

            _slot = GetComponentInChildren<SlotDropDetector>();
            _slot.OnSlotRejectedCallback += Chop;

            _freeSpace = GetComponentInChildren<IFreeSpace>();
        }

        public override void Start()
        {
            Restate();

            _statesContainer.StateChanged += UpdateContainers;

            // If the container's state is not one of _states, IndexOf gives -1 and the next chop
            // moves to Beam.
            _currentState = _states.IndexOf(_statesContainer.CurrentState);
            // Called directly because Restate ran before the handler was subscribed.
            UpdateContainers();
        }

        void Chop(SlotDropDetector ignored, MovableObject movableObject)
        {
            // The burst plays even when the beam is already Empty and nothing else changes.
            GameObjectUtils.InstantiatePrefab(_woodenExplodePrefab, transform);

            if (_statesContainer.CurrentState == _states[3])
            {
                return;
            }

            _currentState++;
            _statesContainer.ChangeState(_states[_currentState]);

            var freeTransform = _freeSpace.GetFreeTransform();

            // Trace from Beam: the first two chops spawn a Log, the third reaches Empty and spawns
            // a toy, and a fourth only plays the burst.
            if (_statesContainer.CurrentState == _states[3])
            {
                // Prefers toys with no extra copies counted by ObjectIndexer; if every toy already
                // has one, any of the three may be picked.
                var notExisted = _toysName.Where(t => ObjectIndexer.CountOfExtraElement(t) == 0).ToArray();

                MovableObjectSpawner.SpawnRandom(notExisted.Any() ? notExisted : _toysName ,
                    freeTransform.position);
            }
            else
            {
                MovableObjectSpawner.Spawn("Log", freeTransform.position, Ease.OutQuint, PhysicsSpawnState.Disabled,
                    SpawnReason.User);
            }
        }

        private void UpdateContainers()
        {
            _beam.enabled = false;
            _mediumBeam.enabled = false;
            _chopedBeam.enabled = false;

            if (_statesContainer.CurrentState == _states[0])
            {
                _beam.enabled = true;
            }

            if (_statesContainer.CurrentState == _states[1])
            {
                _mediumBeam.enabled = true;
            }


            // Empty reuses the chopped collider.
            if (_statesContainer.CurrentState == _states[2] || _statesContainer.CurrentState == _states[3])
            {
                _chopedBeam.enabled = true;
            }
        }

        private void Restate()
        {
            // An Empty beam goes back to a full Beam when ObjectIndexer reports the Beam
            // sub-element available again.
            if (_statesContainer.CurrentState == _states[3]
                && ObjectIndexer.IsCreationSubElementAvailable(_states[0]))
            {
                _statesContainer.ChangeState(_states[0]);
            }
        }
    }
}
