/*
 * Extension helpers that pose or start a named clip on a legacy Animation component. Each looks up
 * the clip's AnimationState and throws NullReferenceException naming the object path when the clip
 * is missing.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
  public static class AnimationExtensions
  {
    /// <summary>
    /// Enables the state at full weight only for the Sample call, which applies the pose at that
    /// time at once. It then disables the state so it neither plays nor blends afterwards.
    /// </summary>
    public static void Sample(this Animation animation, string clip, float time)
    {
      AnimationState animationState = animation[clip];
      if (animationState == null)
        throw new NullReferenceException("Animation '" + clip + "' not found in '" + animation.gameObject.GetPath() + "'");
      animationState.time = time;
      animationState.enabled = true;
      animationState.weight = 1.0f;
      animation.Sample();
      animationState.enabled = false;
    }

    /// <summary>
    /// Same as Sample, but the time is a fraction of clip length, so 0.5 poses the middle.
    /// </summary>
    public static void SampleNormalized(this Animation animation, string clip, float normalizedTime)
    {
      AnimationState animationState = animation[clip];
      if (animationState == null)
        throw new NullReferenceException("Animation '" + clip + "' not found in '" + animation.gameObject.GetPath() + "'");
      animationState.normalizedTime = normalizedTime;
      animationState.enabled = true;
      animationState.weight = 1.0f;
      animation.Sample();
      animationState.enabled = false;
    }

    /// <summary>
    /// startTime is normalized, so 0.5 starts halfway through; speed and weight are set before Play
    /// so playback starts with them.
    /// </summary>
    public static void Play(this Animation animation, string clip, float speed, float startTime)
    {
      AnimationState animationState = animation[clip];
      if (animationState == null)
        throw new NullReferenceException("Animation '" + clip + "' not found in '" + animation.gameObject.GetPath() + "'");
      animationState.speed = speed;
      animationState.weight = 1.0f;
      animationState.normalizedTime = startTime;
      animation.Play(animationState.name);
    }
  }
}
