// Stands in for the Unity engine: colliders, Rigidbody and the physics queries (raycasts, overlaps, sweeps); there is no simulation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Queries test each enabled collider on active objects with plain geometry, boxes by a slab
    /// test and spheres and capsules by solving a quadratic, and nothing is simulated.
    /// </summary>
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Collide
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; set; }
    }

    public abstract partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public abstract Bounds bounds { get; }

        internal abstract bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal);

        public abstract Vector3 ClosestPoint(Vector3 position);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float distance;
            Vector3 normal;
            if (!Cast(ray.origin, ray.direction, out distance, out normal) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = this };
            return true;
        }

        /// <summary>Maps a normal from the collider's space to the world, as the inverse transpose does.</summary>
        internal Vector3 WorldNormal(Vector3 localNormal)
        {
            var m = transform.worldToLocalMatrix;
            return new Vector3(
                m.m00 * localNormal.x + m.m10 * localNormal.y + m.m20 * localNormal.z,
                m.m01 * localNormal.x + m.m11 * localNormal.y + m.m21 * localNormal.z,
                m.m02 * localNormal.x + m.m12 * localNormal.y + m.m22 * localNormal.z).normalized;
        }

        internal float MaxScale
        {
            get
            {
                var s = transform.lossyScale;
                return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal static bool SphereCast(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance)
        {
            distance = 0f;
            var oc = origin - center;
            var b = Vector3.Dot(oc, direction);
            var c = Vector3.Dot(oc, oc) - radius * radius;
            if (c <= 0f) return false;
            var h = b * b - c;
            if (h < 0f) return false;
            distance = -b - Mathf.Sqrt(h);
            return distance >= 0f;
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var m = transform.localToWorldMatrix;
                var b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
                for (var i = 0; i < 8; i++)
                {
                    var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    b.Encapsulate(m.MultiplyPoint3x4(corner));
                }
                return b;
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var m = transform.worldToLocalMatrix;
            var o = m.MultiplyPoint3x4(origin);
            var d = m.MultiplyVector(direction);
            var min = center - size * 0.5f;
            var max = center + size * 0.5f;
            var tNear = float.NegativeInfinity;
            var tFar = float.PositiveInfinity;
            var axis = 0;
            for (var i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                var t1 = (min[i] - o[i]) / d[i];
                var t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    var tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    axis = i;
                }
                tFar = Mathf.Min(tFar, t2);
                if (tNear > tFar) return false;
            }
            if (tNear < 0f) return false;
            var local = Vector3.zero;
            local[axis] = d[axis] > 0f ? -1f : 1f;
            normal = WorldNormal(local);
            distance = tNear;
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            var min = center - size * 0.5f;
            var max = center + size * 0.5f;
            return transform.TransformPoint(Vector3.Max(min, Vector3.Min(max, local)));
        }
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get { return radius * MaxScale; }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2f); }
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            var c = transform.TransformPoint(center);
            normal = Vector3.zero;
            if (!SphereCast(origin, direction, c, WorldRadius, out distance)) return false;
            normal = (origin + direction * distance - c).normalized;
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            var c = transform.TransformPoint(center);
            var offset = position - c;
            return offset.magnitude <= WorldRadius ? position : c + offset.normalized * WorldRadius;
        }
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public int direction { get; set; } = 1;

        private float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                var a = Mathf.Abs(s[(direction + 1) % 3]);
                var b = Mathf.Abs(s[(direction + 2) % 3]);
                return radius * Mathf.Max(a, b);
            }
        }

        private void Segment(out Vector3 a, out Vector3 b)
        {
            var axis = Vector3.zero;
            axis[direction] = Mathf.Max(0f, height * 0.5f - radius);
            a = transform.TransformPoint(center - axis);
            b = transform.TransformPoint(center + axis);
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 a, b;
                Segment(out a, out b);
                var r = Vector3.one * WorldRadius;
                var bounds = new Bounds(a, r * 2f);
                bounds.Encapsulate(new Bounds(b, r * 2f));
                return bounds;
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Vector3 a, b;
            Segment(out a, out b);
            var r = WorldRadius;
            normal = Vector3.zero;
            distance = float.PositiveInfinity;
            if ((ClosestOnSegment(origin, a, b) - origin).sqrMagnitude <= r * r) return false;
            var ba = b - a;
            var oa = origin - a;
            var baba = Vector3.Dot(ba, ba);
            var bard = Vector3.Dot(ba, dir);
            var baoa = Vector3.Dot(ba, oa);
            var rdoa = Vector3.Dot(dir, oa);
            var oaoa = Vector3.Dot(oa, oa);
            var qa = baba - bard * bard;
            if (qa > 1e-8f)
            {
                var qb = baba * rdoa - baoa * bard;
                var qc = baba * oaoa - baoa * baoa - r * r * baba;
                var h = qb * qb - qa * qc;
                if (h >= 0f)
                {
                    var t = (-qb - Mathf.Sqrt(h)) / qa;
                    var y = baoa + t * bard;
                    if (t >= 0f && y > 0f && y < baba) distance = t;
                }
            }
            float capT;
            if (SphereCast(origin, dir, a, r, out capT)) distance = Mathf.Min(distance, capT);
            if (SphereCast(origin, dir, b, r, out capT)) distance = Mathf.Min(distance, capT);
            if (float.IsPositiveInfinity(distance)) return false;
            var p = origin + dir * distance;
            normal = (p - ClosestOnSegment(p, a, b)).normalized;
            return true;
        }

        private static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            var ab = b - a;
            var len = ab.sqrMagnitude;
            return len < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 a, b;
            Segment(out a, out b);
            var c = ClosestOnSegment(position, a, b);
            var offset = position - c;
            return offset.magnitude <= WorldRadius ? position : c + offset.normalized * WorldRadius;
        }
    }

    public partial class Rigidbody : Component
    {
        /// <summary>
        /// This flag has no effect here, since bodies are never simulated; in Unity a kinematic
        /// body is not moved by physics.
        /// </summary>
        public bool isKinematic { get; set; }

        /// <summary>Sweeps the bounds of this body's colliders along the direction, against the other colliders that its layer collides with.</summary>
        public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance = float.PositiveInfinity, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // Unlike Unity, which sweeps the colliders' real shapes and reports surface normals,
            // this stub sweeps one world box around all the body's own colliders and gives every
            // hit the normal opposite the direction.
            var own = GetComponentsInChildren<Collider>().Where(c => c.enabled && c.attachedRigidbody == this).ToArray();
            if (own.Length == 0) return new RaycastHit[0];
            var box = own[0].bounds;
            foreach (var c in own.Skip(1)) box.Encapsulate(c.bounds);
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var other in Physics.Colliders(Physics.AllLayers, queryTriggerInteraction))
            {
                if (own.Contains(other) || Physics.GetIgnoreLayerCollision(gameObject.layer, other.gameObject.layer)) continue;
                var target = other.bounds;
                target.Expand(box.size);
                float distance;
                if (target.Contains(box.center) || !target.IntersectRay(new Ray(box.center, dir), out distance) || distance > maxDistance) continue;
                hits.Add(new RaycastHit { collider = other, distance = distance, point = other.ClosestPoint(box.center + dir * distance), normal = -dir });
            }
            return hits.ToArray();
        }
    }

    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        private static readonly HashSet<int> IgnoredPairs = new HashSet<int>();

        public static bool queriesHitTriggers { get; set; } = true;

        internal static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction triggers)
        {
            var withTriggers = triggers == QueryTriggerInteraction.Collide || triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers;
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (withTriggers || !c.isTrigger));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
            if (ignore) IgnoredPairs.Add(key);
            else IgnoredPairs.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return IgnoredPairs.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2));
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
            }
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Colliders(layerMask, queryTriggerInteraction).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }

    public partial struct LayerMask
    {
        private static string[] _names;

        /// <summary>The project's layer names, one a line in ProjectSettings/Layers.txt beside the program; the line number is the layer.</summary>
        private static string[] Names
        {
            get
            {
                if (_names == null)
                {
                    // A missing file throws here on the first lookup, whereas Unity takes layer
                    // names from the project's settings.
                    var file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
                    _names = File.ReadAllLines(file).Select(l => l.Trim()).ToArray();
                }
                return _names;
            }
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var name in layerNames)
            {
                var layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
