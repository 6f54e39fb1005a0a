using System.Collections.Generic;
using DRARITEC.Generic;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
  public static class AnimationCurveExtensions
  {
    /// <summary>
    /// Determines the duration of a curve. Will use the time key of the first and last frame.
    /// Since curves can be negative before or beyond any key frame, this doesn't take that into account.
    /// </summary>
    /// <param name="curve">Curve for which to determine the duration.</param>
    /// <returns>Time based difference from the first key frame to the last key frame.</returns>
    public static float Duration(this AnimationCurve curve)
    {
      if (null != curve && 0 < curve.length)
        return curve.keys[curve.length - 1].time - curve.keys[0].time;
      else
        return 0f;
    }

    public static AnimationCurve Inverse(this AnimationCurve curve)
    {
      Keyframe[] keys = curve.keys;
      Keyframe[] inverseKeys = new Keyframe[keys.Length];
      for (int i = 0; i < keys.Length; ++i)
      {
        inverseKeys[i] = new Keyframe(keys[i].value, keys[i].time);
      }
      AnimationCurve inverseCurve = new AnimationCurve();
      inverseCurve.keys = inverseKeys;
      for (int i = 0; i < keys.Length; ++i)
      {
        inverseCurve.SmoothTangents(i, 1f);
      }
      return inverseCurve;
    }

    public static AnimationCurve Rerange(this AnimationCurve curve, float v0Min, float v0Max, float v1Min, float v1Max)
    {
      Keyframe[] keys = curve.keys;
      Keyframe[] rerangedKeys = new Keyframe[keys.Length];
      float tangentScale = (v1Max - v1Min) / (v0Max - v0Min);
      for (int i = 0; i < keys.Length; ++i)
      {
        rerangedKeys[i] = new Keyframe()
        {
          time = keys[i].time,
          value = MathUtils.Rerange(keys[i].value, v0Min, v0Max, v1Min, v1Max),
          inTangent = keys[i].inTangent * tangentScale,
          outTangent = keys[i].outTangent * tangentScale,
          tangentMode = keys[i].tangentMode
        };
      }
      return new AnimationCurve() {keys = rerangedKeys};
    }

    public static IEnumerable<float> InverseEvaluate(this AnimationCurve curve, float value, float e = 0.01f)
    {
      FloatRange range = new FloatRange(curve.keys[0].time, curve.keys[curve.length - 1].time);
      foreach (FloatRange interval in InverseEvaluateIntervals(curve, value, range, range.Distance / 100f))
      {
        float xl = interval.Lower;
        float xu = interval.Upper;
        float yl = curve.Evaluate(xl);
        float yu = curve.Evaluate(xu);
        float xm;
        float ym;
        do
        {
          xm = (xl + xu) * 0.5f;
          ym = curve.Evaluate(xm);
          float k = yl < yu ? 1 : -1;
          if (ym * k < value * k)
          {
            xl = xm;
            yl = ym;
          }
          else
          {
            xu = xm;
            yu = ym;
          }
          // Also stops once the interval can no longer be halved, as at a stepped jump that never
          // comes within e of the value.
        } while (Mathf.Abs(ym - value) > e && (xl + xu) * 0.5f != xm);
        yield return xm;
      }
    }

    private static IEnumerable<FloatRange> InverseEvaluateIntervals(AnimationCurve curve, float value, FloatRange range, float step)
    {
      float xl = range.Lower;
      float yl = curve.Evaluate(xl);
      do
      {
        float xu = Mathf.Clamp(xl + step, range.Lower, range.Upper);
        float yu = curve.Evaluate(xu);
        // A value met exactly at a step boundary was already matched by the interval before it.
        if (((yl <= value && yu >= value) || (yu <= value && yl >= value)) && (yl != value || xl == range.Lower))
        {
          yield return new FloatRange(xl, xu);
        }
        yl = yu;
        xl = xu;
      } while (xl < range.Upper);
    }

  }
}
