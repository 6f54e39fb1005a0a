/*
 * Keeps the first particle system under this object hidden until EnableParticles shows it. After
 * _delay seconds it is hidden again and Callback is invoked if set.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DRARITEC.Crafties
{
	public class DelayDisableParticles : MonoBehaviour
	{
		public float GetDelay()
		{
			return _delay;
		}

		#region Parameters

		[SerializeField]
		float _delay;

        #endregion

		#region Utilities

		ParticleSystem _fx;

        #endregion

        #region Public Functions

		public void Awake()
		{
            // Passing true finds the system even when it is inactive; at least one ParticleSystem
            // must exist here or in a child.
            _fx = gameObject.GetComponentsInChildren<ParticleSystem>(true)[0];
            _fx.gameObject.SetActive(false);
        }

        public void EnableParticles()
        {
            _fx.gameObject.SetActive(true);
            // Each call starts its own timer, so an earlier call's timer can hide the effect while
            // a later one is still waiting.
            StartCoroutine(Waiting());
        }

        public Action Callback;

        private IEnumerator Waiting()
        {
            yield return new WaitForSeconds(_delay);
            _fx.gameObject.SetActive(false);

            if (Callback != null)
            {
                Callback();
            }
        }

        #endregion
    }
}
