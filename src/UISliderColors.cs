/*
 * Each frame colours the sprite from the progress bar's value, or from this object's sprite fill
 * amount when there is no bar, blending between neighbouring entries of colors and keeping the
 * sprite's own alpha.
 */
using UnityEngine;

/// <summary>
/// Simple example script of how a slider's color can be changed dynamically.
/// </summary>

[AddComponentMenu("NGUI/Examples/Slider Colors")]
public class UISliderColors : MonoBehaviour
{
    public UISprite sprite;
    public Color[] colors = new Color[] { Color.red, Color.yellow, Color.green };
    private UIProgressBar mBar;
    private UIBasicSprite mSprite;

    void Start()
    {
        mBar       = GetComponent<UIProgressBar>();
        mSprite    = GetComponent<UIBasicSprite>();
        
        Update();
    }

    void Update()
    {
        if (sprite == null || colors.Length == 0)
            return;

        float val = (mBar != null) ? mBar.value : mSprite.fillAmount;

        // With three colours, value 0.75 becomes 1.5, so i is 1 and f is 0.5, halfway between
        // yellow and green.
        val *= (colors.Length - 1);
        int i = Mathf.FloorToInt(val);

        Color c = colors[0];

        if (i >= 0)
        {
            if (i + 1 < colors.Length)
            {
                float f = val - i;
                c = Color.Lerp(colors[i], colors[i + 1], f);
            }
            else if (i < colors.Length)
            {
                // Value 1 reaches this branch with i equal to the last index, giving the last
                // colour.
                c = colors[i];
            }
            else
            {
                c = colors[colors.Length - 1];
            }
        }

        c.a = sprite.color.a;
        sprite.color = c;
    }
}
