using UnityEngine;

namespace Tests.UI
{
    /// <summary>
    /// A UI camera whose screen maps one to one onto world x/y around the screen centre, and touches fed
    /// through it one frame each.
    /// </summary>
    internal static class Ui
    {
        public static Camera MakeCamera()
        {
            var go = new GameObject("UI Camera");
            go.transform.position = new Vector3(0f, 0f, -10f);
            var camera = go.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = Screen.height / 2f;
            go.AddComponent<UICamera>();
            return camera;
        }

        /// <summary>An object at x, y with a box collider of w x h, as NGUI gives its buttons.</summary>
        public static GameObject Box(string name, float x, float y, float w, float h, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, 0f);
            go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1f);
            return go;
        }

        public static void Touch(TouchPhase phase, float x, float y)
        {
            EngineHost.Touch(phase, new Vector2(x + Screen.width / 2f, y + Screen.height / 2f));
            EngineHost.Step();
        }

        public static void Tap(float x, float y)
        {
            Touch(TouchPhase.Began, x, y);
            Touch(TouchPhase.Ended, x, y);
        }

        public static void Swipe(float x0, float x1, float y)
        {
            Touch(TouchPhase.Began, x0, y);
            Touch(TouchPhase.Moved, x1, y);
            Touch(TouchPhase.Ended, x1, y);
        }
    }
}
