/*
 * UI widget that shows one hint above its owning character and hides it when the hint's data
 * reports satisfaction. Data must be assigned before Owner, because the Owner setter forwards the
 * value to Data.Owner and keeps whatever owner the data settled on. Show plays the tween forward,
 * plays a sound and starts a timer that hides the widget after Data.Lifetime seconds. Every frame,
 * Update projects the owner's hint point from the main camera into UIRoot coordinates, and it
 * hides the widget once the owner is gone.
 */
using System.Collections;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Audio;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Statistics;
using NodeCanvas.Framework;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.UI
{
    public class Hint : SceneObject
    {
        /// <summary>
        /// Injected by the container; used to report satisfaction and editor-launch events.
        /// </summary>
        [Dependency]
        public StatsCollector StatsCollector { private get; set; }

        public GameObject SpriteHint;
        public GameObject ActionHint;

        private HintData _data;
        private UIRoot _uiRoot;
        private UITweener _tweener;

        private string _id;
        [SerializeField]
        private UISprite _sprite;

        [SerializeField]
        private CharacterMovableObject _owner;

        public HintData Data
        {
            get
            {
                return _data;
            }
            set
            {
                // Unsubscribing from the previous data stops an old hint's satisfaction from
                // hiding this widget; the assigned value must be non-null for the subscription
                // below.
                if (_data != null)
                {
                    _data.Satisfied -= DataOnSatisfied;
                }

                _data = value;
                _data.Satisfied += DataOnSatisfied;
            }
        }

        private void DataOnSatisfied()
        {
            Hide();
            StatsCollector.SendHintDesireSatisfactionEvent(_data.Id);
        }

        public bool IsVisible { get; private set; }

        public bool DontDestroy { get; set; }

        public string Id
        {
            get { return _id; }
            set
            {
                // Assigning the same id again leaves the sprite untouched; otherwise the sprite
                // name follows the id.
                if (value == _id)
                {
                    return;
                }

                if (_sprite != null)
                {
                    _sprite.spriteName = value;
                }

                _id = value;
            }
        }

        private HandLessCharAnimationController _animationController;
        public CharacterMovableObject Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                Data.Owner = value;
                // Reads the owner back from Data instead of using value, because HintData may swap
                // in a permanently named character and CatohareHintData ignores null.
                _owner = Data.Owner;

                if (_owner != null)
                {
                    _animationController = _owner.GetComponent<HandLessCharAnimationController>();
                }
            }
        }

        public void Show()
        {
            // Calling Show while already visible does not restart the timer, and data that refuses
            // to be shown leaves the widget as it is.
            if (IsVisible || !Data.CanBeShown)
            {
                return;
            }

            if (Owner == null)
            {
                Hide();
                return;
            }

            IsVisible = true;
            // Awake disables the tweener, so it stays at its start until the first Show.
            if (!_tweener.enabled)
            {
                _tweener.enabled = true;
            }
            _tweener.PlayForward();
            SoundExtensions.Play(Sound.HintAppear);

            // Stopping the earlier timer keeps a WaitAndHide from a previous showing from hiding a
            // re-shown hint early.
            if (_waitAndHideCoroutine != null)
            {
                StopCoroutine(_waitAndHideCoroutine);
            }
            _waitAndHideCoroutine = WaitAndHide();
            StartCoroutine(_waitAndHideCoroutine);
        }

        public void Hide()
        {
            // The reverse tween plays even when already hidden, but the sound and flag change only
            // on a visible-to-hidden transition, so Update calling Hide every frame without an
            // owner stays silent.
            _tweener.PlayReverse();

            if (!IsVisible)
            {
                return;
            }

            SoundExtensions.Play(Sound.HintDisappear);
            IsVisible = false;
        }

        public void SetCurrentCharacterName()
        {
            StatsCollector.SendHintDesireSatisfactionEvent("Launch editor");
            // Sends the owner's name with a global graph event, so Owner must be set.
            Graph.SendGlobalEvent("OnLaunchEditorConcreteCharPressed", Owner.name);
        }


        private IEnumerator _waitAndHideCoroutine;
        private IEnumerator WaitAndHide()
        {
            yield return new WaitForSeconds(Data.Lifetime);

            Hide();
        }

        public override void Awake()
        {
            base.Awake();
            
            _tweener = GetComponentInChildren<UITweener>();
            _tweener.enabled = false;

            // The UIRoot is looked up once here; Update needs its manual size and transform each
            // frame.
            _uiRoot = FindObjectOfType<UIRoot>();
        }

        public void Update()
        {
            if (Owner != null)
            {
                HintTarget ht = Owner.HintTarget;
                // The target is the HintTarget position, or 2 units above the owner's transform
                // when the owner has no HintTarget.
                Vector3 normWorldPos = Camera.main.WorldToViewportPoint(
                    ht == null ? (Owner.transform.position + Vector3.up * 2) : ht.GetPosition(_animationController));
                // Viewport coordinates from 0 to 1 are mapped onto the manual size centred on
                // zero: with manualWidth 1024 and viewport x 0.75, x = 768 - 512 = 256.
                float x = _uiRoot.manualWidth * normWorldPos.x - _uiRoot.manualWidth / 2f,
                    y = _uiRoot.manualHeight * normWorldPos.y - _uiRoot.manualHeight / 2f;
                // Scaling by the first element of the root's local-to-world matrix converts UI
                // units to world units.
                transform.position = new Vector3(x, y) * _uiRoot.transform.localToWorldMatrix.m00;
            } else
            {
                Hide();
            }
        }
    }
}
