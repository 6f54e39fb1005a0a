// Stands in for the Unity engine: Debug, which writes the game's log; drawing is plain.
using System;

namespace UnityEngine
{
    public static partial class Debug
    {
        public static void Log(object message)
        {
            Write("", message);
        }

        public static void Log(object message, Object context)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception);
        }

        /// <summary>
        /// The DrawLine and DrawRay methods draw nothing here. Unity draws these lines in the
        /// editor's Scene view, and in the Game view when gizmos are on.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        private static void Write(string prefix, object message)
        {
            var line = prefix + (message == null ? "Null" : message.ToString());
            EngineHost.LogLines.Add(line);
            EngineHost.Log?.WriteLine(line);
        }
    }
}
