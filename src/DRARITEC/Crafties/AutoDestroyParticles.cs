/*
 * Destroys the GameObject after the child particle system's duration plus an extra delay.
 */
using UnityEngine;

namespace DRARITEC.Crafties
{
	public class AutoDestroyParticles : MonoBehaviour
	{
		[SerializeField]
		float _additionalDelay;

		void Start()
		{
			Destroy(gameObject, GetComponentInChildren<ParticleSystem>().duration + _additionalDelay);
		}
	}
}
