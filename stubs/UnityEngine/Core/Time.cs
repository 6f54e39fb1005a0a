// Stands in for the Unity engine: Time on a fixed step, so runs repeat exactly.
namespace UnityEngine
{
    public static partial class Time
    {
        public const float Step = 1f / 60f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float fixedTime { get; private set; }

        /// <summary>
        /// Defaults to one sixtieth here, unlike Unity's 0.02.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = Step;

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Step;
            time += deltaTime;
            fixedTime = time;
        }

        internal static void Reset()
        {
            time = deltaTime = fixedTime = 0f;
            frameCount = 0;
            fixedDeltaTime = Step;
        }
    }
}
