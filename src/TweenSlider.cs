/*
 * Tweens the UISlider on the same object from one value to another, blending linearly by the tween
 * factor; Begin sets the start to the slider's current value.
 */
using System;
using UnityEngine;


/// <summary>
/// Tween the holder's slider value.
/// </summary>

[AddComponentMenu("NGUI/Tween/Slider")]
public class TweenSlider : UITweener
{
	[Range(0f, 1f)] public float from = 0.0f;
	[Range(0f, 1f)] public float to = 1.0f;

    private UISlider _slider;

    public float Value
    {
        get { return _slider.value; }
        set { _slider.value = value; }
    }

    void Awake()
    {
        _slider = GetComponent<UISlider>();
    }

    override protected void OnUpdate(float factor, bool isFinished)
    {
        Value = from * (1f - factor) + to * factor;
    }

    public static TweenSlider Begin(GameObject go, float duration, float sliderVal)
    {
        TweenSlider comp = UITweener.Begin<TweenSlider>(go, duration);
        comp.from = comp.Value;
        comp.to = sliderVal;

        if (duration <= 0f)
        {
            // A zero or negative duration applies the end value at once and disables the tween so
            // it does not keep running.
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
