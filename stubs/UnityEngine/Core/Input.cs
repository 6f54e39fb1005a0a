// Stands in for the Unity engine: Input (touches, mouse, keys and gyro as the host feeds them), Screen and SystemInfo.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Input replays what the host feeds: fed touches, keys and mouse state show only from the next
    /// frame start, and ended touches drop out at frame end.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 rawPosition { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public int tapCount { get; set; }

        public TouchPhase phase { get; set; }
    }

    public partial class Gyroscope
    {
        public bool enabled { get; set; }

        /// <summary>
        /// The attitude stays at whatever was set, identity by default, unlike Unity, where it
        /// follows the device sensor.
        /// </summary>
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public static partial class Input
    {
        private static readonly Dictionary<int, Touch> Next = new Dictionary<int, Touch>();
        private static readonly Dictionary<int, Touch> Current = new Dictionary<int, Touch>();
        private static readonly HashSet<KeyCode> KeysNext = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> KeysNow = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> KeysBefore = new HashSet<KeyCode>();
        private static Vector2 _mouseNext;
        private static Vector3 _mouse;

        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        public static Touch[] touches
        {
            get { return Current.Values.OrderBy(t => t.fingerId).ToArray(); }
        }

        public static Vector3 mousePosition
        {
            get { return _mouse; }
        }

        public static bool GetKey(KeyCode key)
        {
            return KeysNow.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return KeysNow.Contains(key) && !KeysBefore.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        #region Host feed

        internal static void Reset()
        {
            Next.Clear();
            Current.Clear();
            KeysNext.Clear();
            KeysNow.Clear();
            KeysBefore.Clear();
            _mouseNext = Vector2.zero;
            _mouse = Vector3.zero;
            gyro = new Gyroscope();
        }

        internal static void SetTouch(TouchPhase phase, Vector2 position, int fingerId)
        {
            Touch previous;
            var known = Current.TryGetValue(fingerId, out previous);
            // tapCount is always 1 in this stub, whereas Unity counts repeated taps.
            Next[fingerId] = new Touch
            {
                fingerId = fingerId,
                phase = phase,
                position = position,
                rawPosition = position,
                deltaPosition = known && phase != TouchPhase.Began ? position - previous.position : Vector2.zero,
                deltaTime = Time.Step,
                tapCount = 1
            };
        }

        internal static void ClearTouches()
        {
            Next.Clear();
            Current.Clear();
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down) KeysNext.Add(key);
            else KeysNext.Remove(key);
        }

        internal static void SetMouse(Vector2 position, bool button0)
        {
            _mouseNext = position;
            SetKey(KeyCode.Mouse0, button0);
        }

        internal static void BeginFrame()
        {
            foreach (var pair in Next) Current[pair.Key] = pair.Value;
            Next.Clear();
            KeysBefore.Clear();
            KeysBefore.UnionWith(KeysNow);
            KeysNow.Clear();
            KeysNow.UnionWith(KeysNext);
            _mouse = _mouseNext;
        }

        /// <summary>An ended touch leaves; one that was not fed again stays where it is.</summary>
        internal static void EndFrame()
        {
            foreach (var touch in Current.Values.ToArray())
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    Current.Remove(touch.fingerId);
                }
                else
                {
                    var stationary = touch;
                    stationary.phase = TouchPhase.Stationary;
                    stationary.deltaPosition = Vector2.zero;
                    Current[touch.fingerId] = stationary;
                }
            }
        }

        #endregion
    }

    public static partial class Screen
    {
        public static int width { get; private set; } = 1280;

        public static int height { get; private set; } = 720;

        public static float dpi { get; internal set; } = 160f;

        /// <summary>
        /// The fullscreen argument is ignored here, unlike Unity, which switches fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static partial class SystemInfo
    {
        public static int systemMemorySize
        {
            // A fixed 2048 in this stub, unlike Unity, which reports the device's memory in
            // megabytes.
            get { return 2048; }
        }
    }
}
