/*
 * Sets the attached Animator's "offset" float parameter once, on Start, to a random value from 0
 * to 1.
 */
using UnityEngine;

namespace DRARITEC.Crafties
{
    class RandomAnimationOffset : MonoBehaviour
    {
        public void Start()
        {
            var animator = GetComponent<Animator>();
            animator.SetFloat("offset", UnityEngine.Random.value);
        }
    }
}
