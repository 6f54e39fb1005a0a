/*
 * Drives an Animator bool named Closed and mirrors it in _closed. Normal changes let the animator
 * transition and raise SwitchCallback. The fast forms also jump layer 0 to the end of the Closed
 * or Opened state and raise no callback.
 */
using System;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Switch
{
    /// <summary>
    /// Opens and closes through the Animator's "Closed" parameter; the fast forms jump to the end
    /// state. A switch: a tap toggles it, and SwitchCallback gets the new Closed.
    /// </summary>
    public class AnimationOpenCloseSwitch : SceneObject, ISwitch
    {
        private const string ClosedParameter = "Closed";

        [SerializeField]
        private bool _closed;

        private Animator _animator;

        public event Action<bool> SwitchCallback;

        public bool Closed
        {
            get { return _closed; }
            // The setter changes only the field; the animator and listeners are not updated until
            // a method below runs.
            set { _closed = value; }
        }

        public override void Awake()
        {
            base.Awake();
            _animator = GetComponentInChildren<Animator>();
        }

        public void Open()
        {
            SetClosed(false);
        }

        public void Close()
        {
            SetClosed(true);
        }

        public void FastOpen()
        {
            SetClosedFast(false);
        }

        public void FastClose()
        {
            SetClosedFast(true);
        }

        public void Switch()
        {
            SetClosed(!_closed);
        }

        private void SetClosed(bool closed)
        {
            _closed = closed;
            _animator.SetBool(ClosedParameter, closed);
            if (SwitchCallback != null) SwitchCallback(closed);
        }

        private void SetClosedFast(bool closed)
        {
            _closed = closed;
            _animator.SetBool(ClosedParameter, closed);
            // A normalized time of 1 starts the state at its end, so opening or closing completes
            // at once.
            _animator.Play(closed ? "Closed" : "Opened", 0, 1f);
        }
    }
}
