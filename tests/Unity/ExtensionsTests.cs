/*
 * Exercises the DRARITEC.Unity extension methods and static helpers, with each fact building a
 * small scene or set of values and checking exact results. The constructor resets the engine host
 * before every fact, so objects made by one fact don't reach the next. The facts cover hierarchy
 * search and paths, component lookup, layer and parent changes, vector, colour and curve helpers,
 * prefab instantiation, and 2D and 3D segment maths.
 */
using System.Linq;
using System.Threading.Tasks;
using DRARITEC.Unity;
using DRARITEC.Unity.Extensions;
using UnityEngine;
using Xunit;

namespace Tests.Unity
{
    /// <summary>
    /// Classes in the same xUnit collection never run in parallel, which matters because each fact
    /// changes the shared engine host.
    /// </summary>
    [Collection("Engine")]
    public class ExtensionsTests
    {
        public class Marker : MonoBehaviour
        {
        }

        public ExtensionsTests()
        {
            // xUnit builds a new instance for every fact, so this reset runs before each one.
            EngineHost.Reset();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            // Passing false for worldPositionStays leaves the new child at zero local position
            // under its parent.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        [Fact]
        public void GameObjectAndTransformSearch()
        {
            // Builds Root with children A (holding B) and C (holding D); D is tagged and C
            // deactivated, so D sits under an inactive parent.
            var root = new GameObject("Root");
            var a = Child(root, "A");
            var b = Child(a, "B");
            var c = Child(root, "C");
            var d = Child(c, "D");
            d.tag = "Respawn";
            c.SetActive(false);

            // FindChild takes a slash path from the object, so a grandchild's bare name gives
            // null, while FindChildRecursively and FindChildByName reach D two levels down.
            Assert.Same(b, root.FindChild("A/B"));
            Assert.Null(root.FindChild("B"));
            Assert.Same(d, root.FindChildRecursively("D"));
            Assert.Same(d.transform, root.transform.FindChildByName("D"));
            // With no argument the path starts at the scene root; with an ancestor it starts below
            // that ancestor.
            Assert.Equal("Root/A/B", b.GetPath());
            Assert.Equal("A/B", b.GetPath(root));
            // With C inactive, only the (true, false) argument pair finds D; the other two calls
            // expect null. Once B is tagged too, the same call returns B, which comes before C's
            // subtree.
            Assert.Null(root.transform.SearchThroughChildrenWithTag("Respawn", true));
            Assert.Null(root.transform.SearchThroughChildrenWithTag("Respawn", false, false));
            Assert.Same(d.transform, root.transform.SearchThroughChildrenWithTag("Respawn", true, false));
            b.tag = "Respawn";
            Assert.Same(b.transform, root.transform.SearchThroughChildrenWithTag("Respawn", true, false));
            // Only direct children are returned, in sibling order.
            Assert.Equal(new[] { a, c }, root.GetChildren());
            // Unity names the copy "A(Clone)"; GetPrefabName is expected to give back "A".
            Assert.Equal("A", Object.Instantiate(a).GetPrefabName());

            var marker = a.GetOrAddComponent<Marker>();
            // The second call must return the existing Marker rather than add another.
            Assert.Same(marker, a.GetOrAddComponent<Marker>());
            Assert.True(a.HasComponent<Marker>() && !c.HasComponent<Marker>());
            Assert.Same(marker, root.FindComponentInChildren<Marker>("A"));
            var hiddenMarker = d.AddComponent<Marker>();
            // The Marker on D is found under inactive C by default; passing false makes the lookup
            // return null.
            Assert.Same(hiddenMarker, root.FindComponentInChildren<Marker>("C/D"));
            Assert.Null(root.FindComponentInChildren<Marker>("C/D", false));
            // D's Marker is left out, so only A's is returned.
            Assert.Equal(new[] { marker }, root.GetChildrenComponents<Marker>());

            root.SetLayerRecursively(5);
            // The layer reaches D even though C is inactive.
            Assert.Equal(5, d.layer);

            b.transform.localPosition = new Vector3(1, 2, 3);
            // A moves to x 10 first; after Reparent onto C, B still has local position (1,2,3), so
            // the local rather than world position is kept.
            a.transform.position = new Vector3(10, 0, 0);
            b.transform.Reparent(c.transform);
            Assert.Equal(new Vector3(1, 2, 3), b.transform.localPosition);
        }

        [Fact]
        public void VectorColorAndCurveHelpers()
        {
            // XyToXz puts the given height into y and the Vector2's y into z.
            Assert.Equal(new Vector3(2, 3, 5), new Vector2(2, 5).XyToXz(3));
            Assert.Equal(new Vector2(2, 5), new Vector3(2, 3, 5).XzToXy());
            Assert.Equal(new Vector3(1, 9, 3), new Vector3(1, 2, 3).SetY(9));
            // Right (1,0) turned clockwise gives (0,-1), counterclockwise (0,1).
            Assert.Equal(new Vector2(0, -1), Vector2.right.Rotate90CW());
            Assert.Equal(new Vector2(0, 1), Vector2.right.Rotate90CCW());
            // Translate then Scale: (1,2)+(1,1) is (2,3), times (10,0.5) gives (20,1.5).
            Assert.Equal(new[] { new Vector2(20, 1.5f) }, new[] { new Vector2(1, 2) }.Translate(Vector2.one).Scale(new Vector2(10, 0.5f)));
            Assert.Equal(new[] { new Vector3(1, 2, 0) }, new[] { new Vector2(1, 2) }.To3());

            var color = new Color(1f, 0.2f, 0f, 0.4f);
            // 0.2 of 255 is 51, hex 33; alpha 0.4 gives 102, hex 66, placed first in ARGB.
            Assert.Equal("FF3300", color.ToStringHexRGB());
            Assert.Equal("66FF3300", color.ToStringHexARGB());
            Assert.Equal(new Color(1f, 0.2f, 0f, 1f), color.SetAlpha(1f));

            // Keys at times 1 and 3 give a duration of 3-1=2; a curve with no keys gives 0.
            var curve = AnimationCurve.Linear(1, 0, 3, 4);
            Assert.Equal(2f, curve.Duration());
            Assert.Equal(0f, new AnimationCurve().Duration());
            // The curve gives 2 at time 2; after Rerange(0,4,0,2) the test expects 1, to three
            // decimals.
            Assert.Equal(1f, curve.Rerange(0, 4, 0, 2).Evaluate(2), 3);
            // The curve is 2(t-1), so the value 2.5 is reached once, at t 2.25.
            Assert.InRange(curve.InverseEvaluate(2.5f).Single(), 2.24f, 2.26f);
            // The inverse curve's keys carry the original key times 1 and 3 as their values.
            Assert.Equal(new[] { 1f, 3f }, curve.Inverse().keys.Select(k => k.value));

            // A stepped jump from 0 to 1 at time 1 never reaches 0.5; the search ends at the jump.
            var step = new AnimationCurve(new Keyframe(0, 0, 0, float.PositiveInfinity), new Keyframe(1, 1), new Keyframe(2, 1));
            // Runs on a worker with a five-second wait so a search that never ends fails the test
            // instead of hanging it.
            var jump = Task.Run(() => step.InverseEvaluate(0.5f).Single());
            Assert.True(jump.Wait(5000));
            Assert.Equal(1f, jump.Result, 3);
        }

        [Fact]
        public void GameObjectUtilsInstantiateAndFind()
        {
            var prefab = new GameObject("Prefab");
            // The prefab's local x of 1 is kept relative to the parent at y 5, giving world
            // (1,5,0).
            prefab.transform.localPosition = new Vector3(1, 0, 0);
            var parent = new GameObject("Parent");
            parent.transform.position = new Vector3(0, 5, 0);

            var instance = GameObjectUtils.InstantiatePrefab(prefab, parent.transform);
            Assert.Same(parent.transform, instance.transform.parent);
            Assert.Equal(new Vector3(1, 5, 0), instance.transform.position);
            // The prefab has no Marker, so null is returned and a message is logged.
            Assert.Null(GameObjectUtils.InstantiatePrefabAndGetComponent<Marker>(prefab));
            Assert.Contains("Couldn't find any components of type", EngineHost.LogLines.Last());

            var hidden = Child(parent, "Hidden").AddComponent<Marker>();
            hidden.gameObject.SetActive(false);
            // The Marker on the inactive Hidden object is still found.
            Assert.Equal(new[] { hidden }, GameObjectUtils.FindComponentsInScene<Marker>());
            // The walk yields Parent before its child; the predicate drops the "Prefab(Clone)"
            // instance made above.
            Assert.Equal(new[] { "Parent", "Hidden" }, GameObjectUtils.FindObjects(parent, go => go.name != "Prefab(Clone)").Select(go => go.name));
        }

        [Fact]
        public void VectorUtilsAndLineSegments()
        {
            // 15 on the 0..10 input range extrapolates to x 15; LinearClamp stops at the end
            // value, x 10.
            Assert.Equal(new Vector3(15, 0, 0), VectorUtils.Linear(15, 0, 10, Vector3.zero, new Vector3(10, 0, 0)));
            Assert.Equal(new Vector3(10, 0, 0), VectorUtils.LinearClamp(15, 0, 10, Vector3.zero, new Vector3(10, 0, 0)));
            // A right triangle with legs 3 and 4 has area 3*4/2=6.
            Assert.Equal(6f, VectorUtils.TriangleArea(Vector2.zero, new Vector2(3, 0), new Vector2(0, 4)), 4);
            Assert.False(VectorUtils.Equals(new Vector3(1, 0, 0), new Vector3(5, 0, 0)));
            Assert.True(VectorUtils.Equals(Vector3.zero, Vector3.zero));
            // A 0.0005 difference still counts as equal, while a gap of 4 or vectors on different
            // axes do not.
            Assert.True(VectorUtils.Equals(new Vector3(1, 0, 0), new Vector3(1, 0.0005f, 0)));
            Assert.False(VectorUtils.Equals(Vector3.right, Vector3.up));
            // The angle is in radians: pi/2 with length 2 gives (0,2).
            Assert.Equal(0f, (VectorUtils.MakeByAngle(Mathf.PI / 2, 2) - new Vector2(0, 2)).magnitude, 4);

            Vector2 point;
            var diagonal = new LineSegment2(Vector2.zero, new Vector2(2, 2));
            // The two diagonals of the 2x2 square cross at (1,1).
            Assert.True(diagonal.Intersection(new LineSegment2(new Vector2(0, 2), new Vector2(2, 0)), out point));
            Assert.Equal(new Vector2(1, 1), point);
            // Segments that only share the end (1,0) still count as intersecting.
            Assert.True(new LineSegment2(Vector2.zero, Vector2.right).Intersection(new LineSegment2(Vector2.right, Vector2.one), out point));
            Assert.Equal(Vector2.right, point);
            // The line x 3 would meet the diagonal at (3,3), past its end at (2,2), so false; the
            // segment from (1,0) to (3,2) runs parallel to it, also false.
            Assert.False(diagonal.Intersection(new LineSegment2(new Vector2(3, 0), new Vector2(3, 5)), out point));
            Assert.False(diagonal.Intersection(new LineSegment2(Vector2.right, new Vector2(3, 2)), out point));
            // Expects (1.5,1.5), the diagonal's point at x 1.5; at x 3 the point lies past the
            // segment and the call returns false.
            Assert.True(diagonal.Intersection(new Vector3(1.5f, 9, 0), Vector3.up, out point));
            Assert.Equal(new Vector2(1.5f, 1.5f), point);
            Assert.False(diagonal.Intersection(new Vector3(3, 0, 0), Vector3.up, out point));
            // Projection is the fraction along the segment: (2,3) falls at x 2 of 4, so 0.5, and
            // the sideways offset doesn't count.
            Assert.Equal(0.5f, new LineSegment2(Vector2.zero, new Vector2(4, 0)).Projection(new Vector2(2, 3)));

            var segment = new LineSegment3(Vector3.zero, new Vector3(0, 0, 10));
            // The same in 3D: z 5 of 10 gives 0.5.
            Assert.Equal(0.5f, segment.Projection(new Vector3(1, 2, 5)));
            Assert.Equal(Vector3.forward, segment.Direction);
            Assert.Equal(new Vector3(0, 0, 10), segment.Vector);
            // A zero-length segment is expected to give 0.
            Assert.Equal(0f, new LineSegment3(Vector3.one, Vector3.one).Projection(Vector3.zero));
        }
    }
}
