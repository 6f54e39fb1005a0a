/*
 * Drives a ColorCorrectionCurves effect on this object or a parent. At Start it applies the three
 * serialized curves once. Afterwards the effect is enabled only while the first child is active,
 * and it is disabled when this object is destroyed.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class AnimationColorCorrection : MonoBehaviour
{
	[SerializeField]
	AnimationCurve _redChannel;

	[SerializeField]
	AnimationCurve _greenChannel;

	[SerializeField]
	AnimationCurve _blueChannel;

	GameObject _animationPivot;

	ColorCorrectionCurves _colorCorrection;

	void Start()
	{
		_animationPivot = transform.GetChild(0).gameObject;
		_colorCorrection = GetComponentInParent<ColorCorrectionCurves>();
		_colorCorrection.enabled = true;
		_colorCorrection.redChannel = _redChannel;
		_colorCorrection.greenChannel = _greenChannel;
		_colorCorrection.blueChannel = _blueChannel;
		_colorCorrection.UpdateParameters();
	}

	void Update()
	{
		_colorCorrection.enabled = _animationPivot.activeSelf;
	}

	void OnDestroy()
	{
		_colorCorrection.enabled = false;
	}
}
