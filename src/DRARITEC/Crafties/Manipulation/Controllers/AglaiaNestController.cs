/*
 * Runs a nest where the character CHA_Aglaia broods: when she sits in the nest slot her
 * AglaiaAnimationController becomes Controller, is set to Brooding, and after _eggCreatingTime an
 * animator flag starts egg or chick creation. Entering the EggCreating or ChickCreating state
 * spawns the egg or chick into the egg slot and disables interaction with the nest contents until
 * that state is left. Slot accept and reject events and the zoom helper's zoom-out callback stop
 * and restart this cycle through Stop and Init. _nestingChick keeps a second chick from starting
 * while one is pending.
 */
using System.Collections;
using DG.Tweening;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    class AglaiaNestController : StaticObject
    {
        private const string ChickCreatingAnim = "Base Layer.Brooding.ChickCreating";
        private const string EggCreatingAnim = "Base Layer.Brooding.EggCreating";
        private const string Egg = "Egg";
        private const string Chick = "PET_Chick";

        [UnityDI.Dependency]
        public MovableObjectSpawner MovableObjectSpawner { get; set; }

        [SerializeField]
        private float _eggCreatingTime = 2f;

        [SerializeField]
        private SlotDropDetector _nestSlot;

        [SerializeField]
        private EggSlotDropDetector _eggSlot;

        private bool _nestingChick;

        [Dependency]
        public ObjectIndexer ObjectIndexer { private get; set; }

        [Dependency]
        public AnimatedZoomHelper ZoomHelper { private get; set; }
            
        private AglaiaAnimationController _controller;
        /// <summary>
        /// The setter moves all six animation handlers from the old controller to the new one, so
        /// handlers never pile up on one controller; assigning null just detaches them.
        /// </summary>
        private AglaiaAnimationController Controller
        {
            get
            {
                return _controller;
            }
            set
            {
                if (_controller == value) return;

                if (_controller != null)
                {
                    _controller.Handler.RemoveEnterHandler(ChickCreatingAnim, DisableNest);
                    _controller.Handler.RemoveLeaveHandler(ChickCreatingAnim, EnableNest);

                    _controller.Handler.RemoveEnterHandler(EggCreatingAnim, DisableNest);
                    _controller.Handler.RemoveLeaveHandler(EggCreatingAnim, EnableNest);

                    _controller.Handler.RemoveEnterHandler(ChickCreatingAnim, ChickSpawn);
                    _controller.Handler.RemoveEnterHandler(EggCreatingAnim, EggSpawn);
                }
                
                _controller = value;

                if (_controller == null) return;
                
                _controller.Handler.AddEnterHandler(ChickCreatingAnim, DisableNest);
                _controller.Handler.AddLeaveHandler(ChickCreatingAnim, EnableNest);
                
                _controller.Handler.AddEnterHandler(EggCreatingAnim, DisableNest);
                _controller.Handler.AddLeaveHandler(EggCreatingAnim, EnableNest);
                
                _controller.Handler.AddEnterHandler(ChickCreatingAnim, ChickSpawn);
                _controller.Handler.AddEnterHandler(EggCreatingAnim, EggSpawn);
            }
        }

        /// <summary>
        /// Identified by GameObject name only.
        /// </summary>
        private bool IsCharacterAglaia
        {
            get
            {
                return _nestSlot.AttachedMovableObject != null &&
                       _nestSlot.AttachedMovableObject.name == "CHA_Aglaia";
            }
        }

        private void DisableNest()
        {
            SetNest(false);
        }

        private void EnableNest()
        {
            SetNest(true);
            // Leaving either creation state clears the chick guard, so the next zoom-out can start
            // another chick.
            _nestingChick = false;
        }

        public override void Awake()
        {
            base.Awake();

            _nestSlot.OnSlotRejectedCallback += OnNestSlotRejected;
            _nestSlot.OnSlotAcceptCallback += OnNestSlotAccepted;

            _eggSlot.EggSlotReject += OnEggSlotRejected;
            _eggSlot.OnSlotAcceptCallback += OnEggSlotAccepted;

            // ZoomHelper must already be injected when Awake runs.
            ZoomHelper.ZoomOutFinishedCallback += ZoomHelperOnZoomOutFinishedCallback;
        }
        
        private void ZoomHelperOnZoomOutFinishedCallback(MovableObject movableObject)
        {
            // Trace: a chick finishes zooming out while an Egg still sits in the egg slot, so
            // another chick starts unless one is pending or no Aglaia is brooding.
            if (movableObject.name == Chick && _eggSlot.AttachedMovableObject != null && _eggSlot.AttachedMovableObject.name == Egg)
            {
                if (!_nestingChick && Controller != null)
                {
                    CreateChicken();
                }
            }
        }
        
        public override void Start()
        {
            base.Start();

            Init();
        }
        
        /// <summary>
        /// Does nothing unless Aglaia occupies the nest slot; otherwise Controller keeps its
        /// current value.
        /// </summary>
        private void Init()
        {
            var nestMovObj = _nestSlot.AttachedMovableObject;
            if (nestMovObj != null && IsCharacterAglaia)
            {
                Controller = nestMovObj.GetComponent<AglaiaAnimationController>();
                Process();
            }
        }

        private void Process()
        {
            Controller.SetBodyState(CharacterBodyState.Brooding);

            // An empty egg slot starts an egg, an Egg starts a chick, and any other object only
            // gets the brooding pose.
            if (_eggSlot.AttachedMovableObject == null)
            {
                CreateEgg();
            }
            else if (_eggSlot.AttachedMovableObject.name == Egg)
            {
                Controller.Handler["EggIdle"] = true;
                CreateChicken();
            }
        }

        private void CreateChicken()
        {
            // Called with false here and with true in ChickSpawn; a failed call here starts
            // nothing.
            if (!ObjectIndexer.TryToRelease(Chick, false))
            {
                return;
            }
            
            // Set before the delay so the zoom-out callback cannot queue a second chick meanwhile.
            _nestingChick = true;
            StartCoroutine(ChickenCoroutine());
        }

        private IEnumerator ChickenCoroutine()
        {
            yield return new WaitForSeconds(_eggCreatingTime);
            // The chick itself appears in ChickSpawn, run on entering ChickCreatingAnim through
            // the handlers attached in Controller.
            Controller.Handler["ChickCreating"] = true;
        }

        private void CreateEgg()
        {
            // No egg is started when ObjectIndexer reports none available.
            if (!ObjectIndexer.IsNewElementAvailable(Egg)) return;

            StartCoroutine(EggCoroutine());
        }

        private IEnumerator EggCoroutine()
        {
            yield return new WaitForSeconds(_eggCreatingTime);
            Controller.Handler["EggCreating"] = true;
        }

        private void ChickSpawn()
        {
            if (ObjectIndexer.TryToRelease(Chick, true))
            {
                SlotSpawn(Chick, true);
            }
        }

        private void EggSpawn()
        {
            SlotSpawn(Egg);
        }

        /// <summary>
        /// Spawns at the egg slot with physics off, plays the Creating animation and blocks
        /// interaction, then places the new object into the egg slot by CodeAccept. For a chick,
        /// clearSlot destroys the egg first so the chick takes its place.
        /// </summary>
        private void SlotSpawn(string toSpawn, bool clearSlot = false)
        {
            Vector3 resultPos;
            
            var newMo = MovableObjectSpawner.Spawn(toSpawn, _eggSlot.transform.position, Ease.Unset,
                PhysicsSpawnState.Disabled, SpawnReason.User);

            newMo.GetComponentInChildren<Animator>().SetBool("Creating", true);
            newMo.DisableInteractiveObjects();

            if (clearSlot)
            {
                _eggSlot.DestroyAttachedObject();
            }

            _eggSlot.Accept(newMo, out resultPos, new AcceptInfo() {AcceptType = AcceptType.CodeAccept});
        }

        private void OnNestSlotRejected(SlotDropDetector slotDropDetector, MovableObject movableObject)
        {
            // Brooding ends when the character leaves the nest: pending delays are cancelled and
            // the handlers detached.
            Stop();
            Controller = null;
        }

        private void OnNestSlotAccepted(SlotDropDetector slotDropDetector, MovableObject movableObject)
        {
            Init();
        }

        private void OnEggSlotAccepted(SlotDropDetector slotDropDetector, MovableObject movableObject)
        {
            Stop();
            Init();
        }

        /// <summary>
        /// Restarts the cycle, then tells the animator the egg was lost if Aglaia is still
        /// brooding.
        /// </summary>
        private void OnEggSlotRejected()
        {
            Stop();
            Init();
            if (Controller != null)
            {
                Controller.Handler["EggLost"] = true;
            }
        }

        /// <summary>
        /// Expects an object in the nest slot; it is reached only through animation handlers
        /// attached while Controller comes from the nest occupant.
        /// </summary>
        private void SetNest(bool enabling)
        {
            Debug.Log("NEST ENABLED: " + enabling);
            if (enabling)
            {
                _nestSlot.AttachedMovableObject.EnableInteractiveObjects();
                if (_eggSlot.AttachedMovableObject != null)
                {
                    _eggSlot.AttachedMovableObject.EnableInteractiveObjects();
                }
            }
            else
            {
                _nestSlot.AttachedMovableObject.DisableInteractiveObjects();
                if (_eggSlot.AttachedMovableObject != null)
                {
                    _eggSlot.AttachedMovableObject.DisableInteractiveObjects();
                }
            }
        }
        
        /// <summary>
        /// Resets every flag the cycle sets, so a restart begins from a clean animator state.
        /// </summary>
        private void ClearStates()
        {
            Controller.Handler["EggLost"] = false;
            Controller.Handler["EggIdle"] = false;
            Controller.Handler["ChickCreating"] = false;
            Controller.Handler["EggCreating"] = false;
        }

        private void Stop()
        {
            if (Controller != null)
            {
                ClearStates();
            }
            // Cancels any pending egg or chick delay.
            StopAllCoroutines();
        }
    }
}
