// Stands in for the Unity engine: Resources (files under the output's Resources/ and registered prefabs), TextAsset, ScriptableObject and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        private readonly byte[] _bytes;

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get
            {
                var s = Encoding.UTF8.GetString(_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            var awake = Engine.FindMethod(type, "Awake");
            if (awake != null) Engine.Invoke(so, awake, null);
            var enable = Engine.FindMethod(type, "OnEnable");
            if (enable != null) Engine.Invoke(so, enable, null);
            return so;
        }
    }

    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".csv", ".bytes", ".html", ".htm", ".yaml" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };

        public static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        internal static void Reset()
        {
            Registered.Clear();
        }

        internal static void Register(string path, Object asset)
        {
            var go = asset as GameObject;
            if (go != null) Unregister(go);
            Registered[path] = asset;
        }

        private static void Unregister(GameObject go)
        {
            Engine.Unregister(go);
            foreach (var child in go._transform._children) Unregister(child._gameObject);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (Registered.TryGetValue(path, out asset))
            {
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                var component = (asset as GameObject)?.GetComponent(systemTypeInstance);
                if (component != null) return component;
            }
            var file = FindFile(path);
            if (file != null)
            {
                var extension = Path.GetExtension(file).ToLowerInvariant();
                if (ImageExtensions.Contains(extension) && systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
                {
                    var texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
                    texture.LoadImage(File.ReadAllBytes(file));
                    return texture;
                }
                if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                {
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
                }
            }
            // A missing texture still gives a blank 2x2 texture named after the path here, unlike
            // Unity, whose Load returns null when nothing is found.
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
            {
                return new Texture2D(2, 2) { name = Path.GetFileName(path) };
            }
            return null;
        }

        private static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()) ? 1 : 0)
                .FirstOrDefault(f => TextExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()) || ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
        }
    }

    public static partial class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;

        private static string FilePath
        {
            // Keys live in a JSON file here, unlike Unity, which keeps them in a platform store
            // such as the registry on Windows.
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        private static void Put(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
        }

        public static void SetInt(string key, int value)
        {
            Put(key, value);
        }

        public static void SetString(string key, string value)
        {
            Put(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>Writes the keys to the one file under Application.persistentDataPath.</summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
