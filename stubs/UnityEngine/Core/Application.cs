// Stands in for the Unity engine: Application, scene loading and AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static partial class Application
    {
        private static string _persistentDataPath;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string version { get; set; } = "1.0";

        /// <summary>
        /// Fixed at NotReachable here, whatever the machine's network; Unity reports the device's
        /// current connection.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }

        /// <summary>Set from the environment variable UNITY_PERSISTENT_DATA_PATH, else a folder under the system's temp.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-data");
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            // Settable here; in Unity this path is read-only and chosen by the platform.
            set { _persistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get
            {
                // Kept under persistentDataPath here; Unity gives the platform's own separate
                // cache folder.
                var path = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string loadedLevelName
        {
            get { return SceneLoader.LoadedName; }
        }

        public static void LoadLevel(string name)
        {
            SceneLoader.Request(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return SceneLoader.Request(name);
        }

        /// <summary>
        /// Only writes the link to the console; Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    internal static class SceneLoader
    {
        private static readonly List<KeyValuePair<string, Action>> Builders = new List<KeyValuePair<string, Action>>();
        private static string _pendingName;
        private static AsyncOperation _pendingOperation;

        internal static string LoadedName = "";
        internal static int LoadedIndex;

        internal static void Reset()
        {
            Builders.Clear();
            _pendingName = null;
            _pendingOperation = null;
            LoadedName = "";
            LoadedIndex = 0;
        }

        internal static void Register(string name, Action builder)
        {
            Builders.RemoveAll(b => b.Key == name);
            Builders.Add(new KeyValuePair<string, Action>(name, builder));
        }

        internal static AsyncOperation Request(string name)
        {
            _pendingName = name;
            _pendingOperation = new AsyncOperation();
            return _pendingOperation;
        }

        internal static void ProcessPending()
        {
            if (_pendingName == null) return;
            var name = _pendingName;
            var operation = _pendingOperation;
            _pendingName = null;
            _pendingOperation = null;
            Load(name);
            operation.isDone = true;
        }

        /// <summary>Destroys what is not kept, builds the named scene and tells every script.</summary>
        internal static void Load(string name)
        {
            foreach (var go in Engine.AllGameObjects())
            {
                if (go._transform._parent == null && !go._dontDestroyOnLoad) Engine.DestroyNow(go);
            }
            LoadedName = name;
            LoadedIndex = Builders.FindIndex(b => b.Key == name);
            var builder = Builders.FirstOrDefault(b => b.Key == name).Value;
            if (builder != null) Engine.BuildScene(builder);
            Engine.SendToAll("OnLevelWasLoaded", LoadedIndex);
        }
    }
}
