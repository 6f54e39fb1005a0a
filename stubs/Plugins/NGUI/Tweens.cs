// Stands in for NGUI: UITweener and the alpha, scale, position, colour and fill tweens, advanced by the frames.
using UnityEngine;

/// <summary>
/// Plays once, with no delay, looping or onFinished callbacks, all of which NGUI's tweener offers.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float _factor;
    private float _direction = 1f;

    private float AmountPerDelta
    {
        get { return duration > 0f ? 1f / duration : 1000f; }
    }

    void Update()
    {
        // Uses scaled time, so a tween halts while Time.timeScale is 0, whereas NGUI's tweener
        // ignores time scale by default.
        _factor += _direction * AmountPerDelta * Time.deltaTime;
        if (duration == 0f || _factor > 1f || _factor < 0f)
        {
            _factor = Mathf.Clamp01(_factor);
            Sample(_factor, true);
            enabled = false;
        }
        else
        {
            Sample(_factor, false);
        }
    }

    /// <summary>
    /// Feeds the clamped factor straight to OnUpdate, whereas NGUI first maps it through the
    /// tween's animation curve.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    private void Play(float direction)
    {
        _direction = direction;
        enabled = true;
        Update();
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// Restarts the object's tween of type T (adding one if needed) from factor 0 over duration.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp._factor = 0f;
        comp._direction = 1f;
        comp.enabled = true;
        return comp;
    }

    /// <summary>
    /// A tween of no duration lands on its end value at once and stops.
    /// </summary>
    protected static T EndIfInstant<T>(T comp, float duration) where T : UITweener
    {
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Drives only the alpha of a UIWidget found on the object or below it, whereas NGUI's
        // TweenAlpha also drives sprite renderers and materials.
        GetComponentInChildren<UIWidget>().alpha = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = go.GetComponentInChildren<UIWidget>().alpha;
        comp.to = alpha;
        return EndIfInstant(comp, duration);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        GetComponentInChildren<UIWidget>().color = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = go.GetComponentInChildren<UIWidget>().color;
        comp.to = color;
        return EndIfInstant(comp, duration);
    }
}

public class TweenFillAmount : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        GetComponent<UIBasicSprite>().fillAmount = Mathf.Lerp(from, to, factor);
    }

    public static TweenFillAmount Begin(GameObject go, float duration, float fillAmount)
    {
        TweenFillAmount comp = Begin<TweenFillAmount>(go, duration);
        comp.from = go.GetComponent<UIBasicSprite>().fillAmount;
        comp.to = fillAmount;
        return EndIfInstant(comp, duration);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return EndIfInstant(comp, duration);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return EndIfInstant(comp, duration);
    }
}
