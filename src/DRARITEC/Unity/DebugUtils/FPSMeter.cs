/*
 * Component serializing a scale and two frame-rate thresholds, each paired with a colour, as
 * inspector settings; it holds no logic of its own.
 */
using UnityEngine;

namespace DRARITEC.Unity.DebugUtils
{
	public class FPSMeter : MonoBehaviour
	{
    [SerializeField]
    private float _scale = 30.0f;
    [SerializeField]
    private float _minFps = 10.0f;
    [SerializeField]
    private Color _minFpsColor = Color.red;
    [SerializeField]
    private float _maxFps = 60.0f;
    [SerializeField]
    private Color _maxFpsColor = Color.green;
  }
}
