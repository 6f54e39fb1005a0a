// Stands in for the Unity engine: the host's own handle (not a Unity API) that steps frames, feeds input and registers content.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Where the game's log goes; null keeps it in LogLines only.</summary>
        public static TextWriter Log = Console.Out;

        /// <summary>Every line logged since the last Reset.</summary>
        public static readonly List<string> LogLines = new List<string>();

        /// <summary>When true an exception in a script stops the run; when false it is logged, as the engine does.</summary>
        public static bool ThrowExceptions = true;

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Random.InitState(1);
            Input.Reset();
            Resources.Reset();
            SceneLoader.Reset();
            SetScreen(1280, 720);
            LogLines.Clear();
        }

        public static void Step(int frames = 1)
        {
            for (var i = 0; i < frames; i++) Engine.Frame();
        }

        public static void StepSeconds(float seconds)
        {
            Step(Mathf.CeilToInt(seconds / Time.Step - 1e-3f));
        }

        public static void Touch(TouchPhase phase, Vector2 position, int fingerId = 0)
        {
            Input.SetTouch(phase, position, fingerId);
        }

        public static void ClearTouches()
        {
            Input.ClearTouches();
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        public static void SetMouse(Vector2 position, bool button0)
        {
            Input.SetMouse(position, button0);
        }

        public static void SetScreen(int width, int height, float dpi = 160f)
        {
            Screen.SetResolution(width, height, true);
            Screen.dpi = dpi;
        }

        public static void RegisterPrefab(string resourcePath, Object prefab)
        {
            Resources.Register(resourcePath, prefab);
        }

        public static void RegisterScene(string name, Action builder)
        {
            SceneLoader.Register(name, builder);
        }

        public static void Pause(bool paused)
        {
            Engine.SendToAll("OnApplicationPause", paused);
        }

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }
}
