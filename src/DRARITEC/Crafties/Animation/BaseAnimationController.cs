/*
 * Drives an Animator through an AnimatorStateHandler that is built lazily by TryInit on the first
 * Awake or Update. Init first restores serialized settings, then registers each animation event's
 * enter, execute and leave callbacks under its animation name. Each frame can feed a random value
 * to the animator, then advances the handler. Reinitialize only clears the flag, so the rebuild
 * happens on the next Update.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using DRARITEC.Crafties.Audio;
using DRARITEC.Unity.AnimationUtils;
using UnityDI.SceneObjectBinding;
using System.Linq;


namespace DRARITEC.Crafties.Animation
{
    public class BaseAnimationController : SceneObject
    {
        /// <summary>
        /// When true, Update writes a fresh UnityEngine.Random.value (0 to 1 inclusive) to the
        /// animator's "Random" float every frame.
        /// </summary>
        [SerializeField]
        private bool _randomize = true;

        [SerializeField]
        private List<IAnimationEvent> _animationEvents = new List<IAnimationEvent>();

        private Animator _animator;
        private bool _inited;

        #region Properties
        public List<IAnimationEvent> AnimationEvents
        {
            get { return _animationEvents; }
            set { _animationEvents = value; }
        }

        public AnimatorStateHandler Handler { get; protected set; }
        #endregion

        protected Animator Animator
        {
            get
            {
                // The found Animator is cached; if none exists the field stays null, so every
                // later access searches the children again and logs the error again.
                if (_animator == null)
                {
                    _animator = GetComponentInChildren<Animator>();
                    if (_animator == null)
                    {
                        Debug.LogError("Component \"Animator\" not found!");
                    }
                }
                return _animator;
            }
        }

        #region Mono
        public override void Awake()
        {
            base.Awake();
            TryInit();
        }

        public void Update()
        {
            // Running TryInit here lets a Reinitialize call take effect on the following frame.
            TryInit();
            if (_randomize)
            {
                Handler.Animator.SetFloat("Random", UnityEngine.Random.value);
            }
            Handler.Update();
        }
        #endregion

        private void TryInit()
        {
            if (!_inited)
            {
                Init();
                _inited = true;
            }
        }

        protected virtual void Init()
        {
            // Settings are restored before registration so the handlers are built from the
            // restored event list.
            RestoreFromBackup();
            Handler = new AnimatorStateHandler(Animator);
            AnimationEvents.ForEach(evt =>
            {
                Handler.AddEnterHandler(evt.AnimationName, evt.Enter);
                Handler.AddHandler(evt.AnimationName, evt.Execute, evt.TimeToPlay);
                Handler.AddLeaveHandler(evt.AnimationName, evt.Leave);
            });
        }

        public void BackupSettings()
        {
        }

        public void RestoreFromBackup()
        {
            AnimationXMLSerializer.RestoreSettings(this);

            // Sound events without a target fall back to this controller's own GameObject.
            foreach (SoundAnimationEvent evt in AnimationEvents.OfType<SoundAnimationEvent>().Where(ae => ae.TargetGameObject == null))
            {
                evt.TargetGameObject = gameObject;
            }
        }

        public void Reinitialize()
        {
            // Handler is left in place until the next Update runs Init and replaces it with a new
            // handler.
            _inited = false;
        }
    }
}
