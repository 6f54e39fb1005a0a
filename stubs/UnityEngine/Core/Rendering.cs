// Stands in for the Unity engine: renderers, materials, shaders, GL and Gizmos, which keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        /// <summary>
        /// Never fails here and always gives a new shader with that name, unlike Unity, whose Find
        /// returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public partial class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(string contents)
        {
            shader = new Shader();
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (var pair in source._properties) _properties[pair.Key] = pair.Value;
            name = source.name;
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = -1;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        private T Get<T>(string key, T fallback)
        {
            object value;
            return _properties.TryGetValue(key, out value) && value is T ? (T)value : fallback;
        }

        public Color GetColor(string propertyName)
        {
            return Get(propertyName, Color.white);
        }

        public void SetColor(string propertyName, Color value)
        {
            _properties[propertyName] = value;
        }

        /// <summary>
        /// Always true here and activates nothing, unlike Unity, where SetPass activates the pass
        /// for immediate-mode drawing and can return false.
        /// </summary>
        public bool SetPass(int pass)
        {
            return true;
        }

        public Texture GetTexture(string propertyName)
        {
            return Get<Texture>(propertyName, null);
        }

        public void SetTexture(string propertyName, Texture value)
        {
            _properties[propertyName] = value;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return Get(propertyName + "_ST_Offset", Vector2.zero);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            _properties[propertyName + "_ST_Offset"] = offset;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            return Get(propertyName + "_ST_Scale", Vector2.one);
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            _properties[propertyName + "_ST_Scale"] = scale;
        }
    }

    /// <summary>A renderer keeps its materials; its own material is copied from the shared one on first use, as the engine does.</summary>
    public partial class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];
        private bool _instanced;

        public Bounds bounds
        {
            // Centred on the world position and sized by the lossy scale alone, unlike Unity,
            // which builds the world box from the renderer's actual geometry.
            get { return new Bounds(transform.position, transform.lossyScale); }
        }

        public Material sharedMaterial
        {
            get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_sharedMaterials.Clone(); }
            set
            {
                _sharedMaterials = (Material[])value.Clone();
                _instanced = false;
            }
        }

        public Material material
        {
            get
            {
                var m = materials;
                return m.Length > 0 ? m[0] : null;
            }
            set { materials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    for (var i = 0; i < _sharedMaterials.Length; i++)
                    {
                        if (_sharedMaterials[i] != null) _sharedMaterials[i] = new Material(_sharedMaterials[i]) { name = _sharedMaterials[i].name + " (Instance)" };
                    }
                    _instanced = true;
                }
                return (Material[])_sharedMaterials.Clone();
            }
            set
            {
                _sharedMaterials = (Material[])value.Clone();
                _instanced = true;
            }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public static partial class GL
    {
        public const int TRIANGLES = 4;
        public const int LINES = 1;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadPixelMatrix()
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Vertex(Vector3 v)
        {
        }

        public static void Color(Color c)
        {
        }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
