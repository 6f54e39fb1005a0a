using UnityEngine;

/// <summary>
/// Toggle extension that allows 2 sprites to toggled simultaneously.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Toggle Ex")]
[ExecuteInEditMode]
public class UIToggleEx : UIToggle
{
	public UISprite backgroundSprite;
    
    public void LateUpdate()
    {
        if (activeSprite != null && backgroundSprite != null)
        {
            // The background alpha is the complement of the active sprite's alpha, so one fades in
            // as the other fades out.
            backgroundSprite.alpha = Mathf.Clamp01( 1f - activeSprite.alpha );
        }
    }
}
