using UnityEngine;

/// <summary>
/// Simple example script that rotates the window around the Y axis based on its horizontal position on screen.
/// </summary>

[AddComponentMenu("NGUI/Examples/Window Auto-Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
    public int updateOrder = 0;

    /// <summary>
    /// The UI camera. If not specified, defaults to the camera that draws this object's layer.
    /// </summary>

    public Camera uiCamera;

    /// <summary>
    /// Maximum amount of auto-yaw
    /// </summary>

    public float yawAmount = 20f;

    Transform mTrans;

    void OnDisable()
    {
        // Undo the yaw so a disabled window is left unrotated.
        mTrans.localRotation = Quaternion.identity;
    }

    void OnEnable()
    {
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        mTrans = transform;
    }

    void Update()
    {
        if (uiCamera != null)
        {
            Vector3 pos = uiCamera.WorldToViewportPoint(mTrans.position);
            // Viewport x runs 0..1 and is mapped to -1..1. The window yaws -yawAmount at the left
            // edge, 0 at the centre and +yawAmount at the right edge.
            mTrans.localRotation = Quaternion.Euler(0f, (pos.x * 2f - 1f) * yawAmount, 0f);
        }
    }
}
