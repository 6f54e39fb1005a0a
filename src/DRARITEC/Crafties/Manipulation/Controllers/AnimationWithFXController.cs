/*
 * Plays a particle effect and the parent single-action animation together, calling the caller's
 * callback when DelayDisableParticles reports the effect done.
 */
using System;
using DRARITEC.Crafties.Animation;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class AnimationWithFXController : InteractiveObject, IEffect
    {
        [SerializeField]
        private DelayDisableParticles _effect;

        private SingleActionAnimationController _anim;

        public virtual void Start()
        {
            _anim = GetComponentInParent<SingleActionAnimationController>();
        }
        
        public virtual void Play(Action onAnimationEnd)
        {
            // The caller's callback is added first so it runs before EffectCallback; clearing the
            // delegate there lets the next Play start with only its own callback.
            _effect.Callback += onAnimationEnd;
            _effect.Callback += EffectCallback;            
            _effect.EnableParticles();
            
            if (_anim != null)
            {
                _anim.Play();
            }
        }

        private void EffectCallback()
        {
            _effect.Callback = null;
            if (_anim != null)
            {
                _anim.Stop();
            }
        }
    }
}
