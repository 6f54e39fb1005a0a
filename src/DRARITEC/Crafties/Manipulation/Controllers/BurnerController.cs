/*
 * A tap-toggled burner over a ConsumeSlotDropDetector: FireUp and SnuffOut switch _isFiring, play
 * a sound, show or hide the flame, and heat or cool any IHeatable in the slot's attached object.
 * With _burnUsual set, firing also adds Fireable to the slot's accepted flags and snuffing
 * restores the flags saved in Awake. Dropping anything onto the slot fires it up, and only objects
 * lacking CanBePlacedOnFire are consumed. _isFiring is saved and restored through State, and Start
 * applies a restored value and reports it through OnFireCallback.
 */
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Interfaces;
using DRARITEC.Crafties.Manipulation.Tap;
using DRARITEC.Crafties.State;
using DRARITEC.Unity;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    class BurnerController : StaticObject, IConsumeDecision, ISlotAcceptor, ITapDetector, IStateSerializable
    {
        /// <summary>
        /// Receives the new firing state after every change and once in Start.
        /// </summary>
        public delegate void OnBurnerDelegate(bool isFiring);

        public event OnBurnerDelegate OnFireCallback;

        [SerializeField]
        private GameObject _effect;

        [SerializeField]
        private bool _effectIsPrefab;

        [SerializeField]
        private ConsumeSlotDropDetector _slot;

        [SerializeField]
        private bool _burnUsual;

        /// <summary>
        /// Captured in Awake before any Fireable is added, so snuffing out returns to the exact
        /// inspector flags.
        /// </summary>
        private ItemType _defaultSlotFlags;
        private GameObject _spawnedEffect;

        private bool _isFiring;

        public override void Awake()
        {
            base.Awake();
            _defaultSlotFlags = _slot.AcceptedFlags;
        }
        
        public override void Start()
        {
            base.Start();
            
            // Reapplies a state loaded through State, without playing the fire sound.
            if (_isFiring)
            {
                if (_burnUsual)
                {
                    _slot.AcceptedFlags = _defaultSlotFlags | ItemType.Fireable;
                }
                ShowFireEffect();
            }

            if (OnFireCallback != null)
            {
                OnFireCallback(_isFiring);
            }
        }

        public void SnuffOut()
        {
            // The attached object is cooled even when the burner is already off.
            HeatObjectDown();

            if (!_isFiring)
            {
                return;
            }

            Sound.FireDown.Play(transform);
            HideFireEffect();

            if (_burnUsual)
            {
                _slot.AcceptedFlags = _defaultSlotFlags;
            }

            _isFiring = false;

            if (OnFireCallback != null)
            {
                OnFireCallback(_isFiring);
            }
        }

        public void FireUp()
        {
            // Heats the attached object even when already burning; only the flame, sound and flag
            // changes are skipped.
            HeatObjectUp();
            
            if (_isFiring)
            {
                return;
            }

            Sound.FireUp.Play(transform);
            if (_burnUsual)
            {
                _slot.AcceptedFlags = _defaultSlotFlags | ItemType.Fireable;
            }
            ShowFireEffect();

            _isFiring = true;

            if (OnFireCallback != null)
            {
                OnFireCallback(_isFiring);
            }
        }

        public void OnTap()
        {
            if (_isFiring)
            {
                SnuffOut();
            }
            else
            {
                FireUp();
            }
        }

        private void ShowFireEffect()
        {
            if (_effectIsPrefab)
            {
                // A prefab flame is created under the slot and kept so HideFireEffect can destroy
                // it; otherwise a scene object is toggled.
                _spawnedEffect = GameObjectUtils.InstantiatePrefab(_effect, _slot.transform);
            } 
            else
            {
                _effect.SetActive(true);
            }
        }
        
        private void HideFireEffect()
        {
            if (_effectIsPrefab)
            {
                Destroy(_spawnedEffect);
                _spawnedEffect = null;
            }
            else
            {
                _effect.SetActive(false);
            }
        }
        
        void HeatObjectDown()
        {
            if (_slot.AttachedMovableObject != null)
            {
                IHeatable heatable = _slot.AttachedMovableObject.GetComponentInChildren<IHeatable>();

                if (heatable != null)
                    heatable.OnHeatDown();
            }
        }
        
        void HeatObjectUp()
        {
            if (_slot.AttachedMovableObject != null)
            {
                IHeatable heatable = _slot.AttachedMovableObject.GetComponentInChildren<IHeatable>();

                if (heatable != null)
                    heatable.OnHeatUp();
            }
        }

        #region ISlotAccept

        public SlotAcceptResult OnSlotAccept(MovableObject otherObject, SlotDropDetector slot)
        {
            // Any drop lights the burner and is always accepted; FireUp heats whatever the slot
            // already holds at that moment.
            FireUp();
            return SlotAcceptResult.Accept;
        }

        public void OnSlotRejected(MovableObject otherObject, SlotDropDetector slot)
        {
            HeatObjectDown();
        }

        public void OnForceAccept(MovableObject otherObject, SlotDropDetector slot)
        {
            // Forced placement warms the object only if already burning; it does not light the
            // burner.
            if (_isFiring)
            {
                HeatObjectUp();
            }
        }

        #endregion

        #region IConsumeDecision

        public bool NeedToConsume(ConsumeSlotDropDetector slotDropDetector, MovableObject otherObject)
        {
            // Objects flagged CanBePlacedOnFire stay on the burner; all others are consumed.
            return !ItemTypeHelper.HasFlag(otherObject.ItemCurrentFlags, ItemType.CanBePlacedOnFire);
        }

        #endregion

        #region State Serialize

        public UniqueId UniqueId { get; set; }

        public ObjectState State
        {
            get
            {
                return new ObjectState()
                {
                    {"IsFiring", _isFiring}
                };
            }
            // The value must hold a bool under "IsFiring"; the setter only stores it, and the
            // flame shows when Start or a later toggle runs.
            set { _isFiring = (bool) value["IsFiring"]; }
        }
        #endregion
    }
}
