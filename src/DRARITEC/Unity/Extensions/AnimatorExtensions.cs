/*
 * Checks for, and waits on, an Animator layer settling in a named state, treating any transition
 * as not yet there.
 */
using System.Collections;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
  public static class AnimatorExtensions
  {
    public static bool IsInState(this Animator animator, string stateName, int layerIndex = 0)
    {
      return animator.IsInTransition(layerIndex) == false &&
             animator.GetCurrentAnimatorStateInfo(layerIndex).IsName(stateName);
    }

    /// <summary>
    /// Coroutine that checks once per frame and finishes without yielding if the state is already
    /// reached.
    /// </summary>
    public static IEnumerator WaitUntilStateIsReached(this Animator animator, string stateName, int layerIndex = 0)
    {
      while (IsInState(animator, stateName, layerIndex) == false)
        yield return null;
    }
  }

}
