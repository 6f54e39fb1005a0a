// Stands in for the Unity engine: Time on a fixed step, so runs repeat exactly.
namespace UnityEngine
{
    public static partial class Time
    {
        public const float Step = 1f / 60f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float fixedTime { get; private set; }

        public static float fixedDeltaTime { get; set; } = Step;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            unscaledTime += Step;
            realtimeSinceStartup += Step;
            deltaTime = Step * timeScale;
            time += deltaTime;
            fixedTime = time;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = Step;
        }
    }
}
