/*
 * Draws debug shapes through one shared singleton whose backend can be switched at runtime. Every
 * shape is reduced to a point array and handed to one of two delegates, one for line strips and
 * one for triangle fans. SetRendererType points these delegates at the GL, screen-space GL,
 * Debug.DrawLine or Gizmos implementations. Color, DepthTest and Duration are read at the moment
 * each shape is drawn, so they act as shared drawing state across calls. Curved shapes are sampled
 * with EdgeCount segments.
 */
using UnityEngine;

namespace DRARITEC.Unity.DebugUtils
{
	/// <summary>
	/// Simple method for calling debug rendering routines without caring about underliyng rendering implementation.
	/// </summary>
	public class DebugDraw
	{
    public enum RendererType
    {
      GL, // Geometry is rendered directly into scene view. Precise. Requires finding existing scene objects.
      GL2D, // Geometry is rendered into 2D screen plane. Precise. Requires finding existing scene objects.
      DEBUG, // Lines are rendered into scene view. Imprecise. Does not support filled shapes.
      GIZMO, // Lines are rendered into scene view. Imprecise. Does not support filled shapes.
    }

    /// <summary>
    /// Line strips get closed=true to add a segment from the last point back to the first.
    /// </summary>
    private delegate void RenderLinesCallback(Vector3[] points, bool closed);
    private delegate void RenderTrianglesCallback(Vector3[] points);

    /// <summary>
    /// Set only by SetRendererType; the shape methods call through these without a null check, and
    /// the static constructor sets them before any caller can reach Instance.
    /// </summary>
    private RenderLinesCallback _currentRenderLinesCallback;
    private RenderTrianglesCallback _currentRenderTrianglesCallback;

    /// <summary>
    /// A value outside the four cases leaves the previous callbacks in place. DEBUG and GIZMO route
    /// filled shapes to a method that throws.
    /// </summary>
    public void SetRendererType(RendererType rendererType)
    {
      switch (rendererType)
      {
        case RendererType.GL:
          _currentRenderLinesCallback = RenderLinesGL;
          _currentRenderTrianglesCallback = RenderTrianglesGL;
          break;
        case RendererType.GL2D:
          _currentRenderLinesCallback = RenderLinesGL2D;
          _currentRenderTrianglesCallback = RenderTrianglesGL2D;
          break;
        case RendererType.DEBUG:
          _currentRenderLinesCallback = RenderLinesDebug;
          _currentRenderTrianglesCallback = RenderNotImplemented;
          break;
        case RendererType.GIZMO:
          _currentRenderLinesCallback = RenderLinesGizmo;
          _currentRenderTrianglesCallback = RenderNotImplemented;
          break;
      }
    }

    /// <summary>
    /// Read on every draw call, so a change affects all later shapes until it is changed again.
    /// </summary>
    public Color Color { get; set; }
    /// <summary>
    /// Segment count used by Circle, CircleFilled, StarFilled and the capsule arcs; 16 gives 22.5
    /// degree steps.
    /// </summary>
    public int EdgeCount { get; set; }
    /// <summary>
    /// Used only by the DEBUG renderer, as the time Debug.DrawLine keeps each line visible.
    /// </summary>
    public float Duration { get; set; }
    /// <summary>
    /// GL renderers pick the depth-tested material when true, DEBUG passes it to Debug.DrawLine,
    /// and GIZMO ignores it.
    /// </summary>
    public bool DepthTest { get; set; }

    /// <summary>
    /// Both fields point at the same material when DebugDrawSettings supplies one, so DepthTest
    /// then makes no visible difference.
    /// </summary>
    private Material _glRenderersMaterialZTest;
    private Material _glRenderersMaterialNoZTest;

    /// <summary>
    /// Private so that Instance stays the single object.
    /// </summary>
    private DebugDraw()
    {
    }

    /// <summary>
    /// Runs once, on first use of the type, so InitRenderers searches the scene for
    /// DebugDrawSettings only at that moment; a settings object added later is not picked up.
    /// </summary>
    static DebugDraw()
    {
      Instance = new DebugDraw();
      Instance.SetRendererType(RendererType.GL);
      Instance.InitRenderers();
      Instance.Color = Color.white;
      Instance.EdgeCount = 16;
      Instance.Duration = 0.1f;
      Instance.DepthTest = true;
    }

    public static DebugDraw Instance { get; private set; }

    public void Line(Vector3 start, Vector3 end)
    {
      Vector3[] points = { start, end };
      _currentRenderLinesCallback(points, false);
    }

    /// <summary>
    /// Fewer than two points only logs a warning. Exactly two draws one segment and ignores closed,
    /// since closing would retrace it.
    /// </summary>
    public void PolyLine(Vector3[] points, bool closed = false)
    {
      if (points.Length < 2)
      {
        Debug.LogWarning("DebugDraw::PolyLine: Not enough points: " + points.Length);
      }
      else if (points.Length == 2)
      {
        Line(points[0], points[1]);
      }
      else
      {
        _currentRenderLinesCallback(points, closed);
      }
    }

    /// <summary>
    /// One point draws a zero-length line and two draw a single segment. Three or more go to the
    /// triangle fan, which radiates from points[0] and so fills convex outlines correctly.
    /// </summary>
    public void Polygon(Vector3[] points)
    {
      if (points.Length == 1)
      {
        Line(points[0], points[0]);
      }
      else if (points.Length == 2)
      {
        Line(points[0], points[1]);
      }
      else
      {
        _currentRenderTrianglesCallback(points);
      }
    }

    /// <summary>
    /// Places EdgeCount points on the unit circle in the local XY plane, then scales, rotates and
    /// moves them with one TRS matrix; with EdgeCount 4 the points sit at 0, 90, 180 and 270
    /// degrees.
    /// </summary>
    public void Circle(Vector3 position, Quaternion rotation, float radius)
    {
      Vector3[] points = new Vector3[EdgeCount];
      float angleStep = 2.0f * Mathf.PI / EdgeCount;
      Matrix4x4 m = Matrix4x4.TRS(position, rotation, Vector3.one * radius);
      for (var i = 0; i < EdgeCount; i++)
      {
        float angle = i * angleStep;
        points[i] = m.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)));
      }
      PolyLine(points, true);
    }

    /// <summary>
    /// Same sampling as Circle, but the rim points go to Polygon, which fans them from the first
    /// rim point.
    /// </summary>
    public void CircleFilled(Vector3 position, Quaternion rotation, float radius)
    {
      Vector3[] points = new Vector3[EdgeCount];
      float angleStep = 2.0f * Mathf.PI / EdgeCount;
      Matrix4x4 m = Matrix4x4.TRS(position, rotation, Vector3.one * radius);
      for (var i = 0; i < EdgeCount; i++)
      {
        float angle = i * angleStep;
        points[i] = m.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)));
      }
      Polygon(points);
    }

    /// <summary>
    /// Doubles EdgeCount to alternate outer and inner tips and puts the centre at points[0] so the
    /// fan radiates from it. It samples edgeCount+1 angles so the last rim point repeats the first
    /// and closes the fan. The matrix scales by maxRadius, so odd indices use minRadius/maxRadius;
    /// with EdgeCount 16 that is 32 tips, 34 points and 32 triangles.
    /// </summary>
    public void StarFilled(Vector3 position, Quaternion rotation, float minRadius, float maxRadius)
    {
      int edgeCount = EdgeCount * 2;
      Vector3[] points = new Vector3[edgeCount + 2];
      float angleStep = 2.0f * Mathf.PI / edgeCount;
      Matrix4x4 m = Matrix4x4.TRS(position, rotation, Vector3.one * maxRadius);
      points[0] = m.MultiplyPoint3x4(Vector3.zero);
      float radiusRatio = minRadius / maxRadius;
      for (var i = 0; i < edgeCount + 1; i++)
      {
        float angle = i * angleStep;
        float radius = 1.0f;
        if ((i & 1) != 0) radius = radiusRatio;
        points[i + 1] = m.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius);
      }
      Polygon(points);
    }

    /// <summary>
    /// Corners lie in the local XY plane at z = 0 and run counter-clockwise from xMin,yMin, so the
    /// closed strip traces the outline.
    /// </summary>
    public void Rectangle(Vector3 position, Quaternion rotation, Rect rect)
    {
      Matrix4x4 m = Matrix4x4.TRS(position, rotation, Vector3.one);
      Vector3[] points =
      {
        m.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMin, 0)),
        m.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMin, 0)),
        m.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMax, 0)),
        m.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMax, 0)),
      };
      PolyLine(points, true);
    }

    /// <summary>
    /// The four corners fan from the first into two triangles, (0,1,2) and (0,2,3).
    /// </summary>
    public void RectangleFilled(Vector3 position, Quaternion rotation, Rect rect)
    {
      Matrix4x4 m = Matrix4x4.TRS(position, rotation, Vector3.one);
      Vector3[] points =
      {
        m.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMin, 0)),
        m.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMin, 0)),
        m.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMax, 0)),
        m.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMax, 0)),
      };
      Polygon(points);
    }

    /// <summary>
    /// Bounds are local to position and rotation. points holds the max-z face and points2 the min-z
    /// face in the same corner order, so the four Line calls join matching corners into the side
    /// edges.
    /// </summary>
    public void Box(Vector3 position, Quaternion rotation, Bounds bounds)
    {
      Matrix4x4 m = Matrix4x4.TRS(position, rotation, Vector3.one);
      Vector3 mi = bounds.min;
      Vector3 ma = bounds.max;
      Vector3[] points =
      {
        m.MultiplyPoint3x4(new Vector3(ma.x, ma.y, ma.z)),
        m.MultiplyPoint3x4(new Vector3(ma.x, mi.y, ma.z)),
        m.MultiplyPoint3x4(new Vector3(mi.x, mi.y, ma.z)),
        m.MultiplyPoint3x4(new Vector3(mi.x, ma.y, ma.z)),
      };
      Vector3[] points2 =
      {
        m.MultiplyPoint3x4(new Vector3(ma.x, ma.y, mi.z)),
        m.MultiplyPoint3x4(new Vector3(ma.x, mi.y, mi.z)),
        m.MultiplyPoint3x4(new Vector3(mi.x, mi.y, mi.z)),
        m.MultiplyPoint3x4(new Vector3(mi.x, ma.y, mi.z)),
      };
      PolyLine(points, true);
      PolyLine(points2, true);
      for (int i = 0; i < 4; ++i) Line(points[i], points2[i]);
    }

    /// <summary>
    /// Collider center and size are scaled by the transform's localScale, then drawn at the world
    /// position and rotation.
    /// </summary>
    public void BoxCollider(BoxCollider collider)
    {
      Transform t = collider.transform;
      Bounds bounds = new Bounds(Vector3.Scale(collider.center, t.localScale), Vector3.Scale(collider.size, t.localScale));
      Box(t.position, t.rotation, bounds);
    }

    /// <summary>
    /// Three great circles in the rotated XY, YZ and XZ planes outline the sphere.
    /// </summary>
    public void Sphere(Vector3 position, Quaternion rotation, float radius)
    {
      Circle(position, rotation, radius);
      Circle(position, rotation * Quaternion.Euler(0.0f, 90.0f, 0.0f), radius);
      Circle(position, rotation * Quaternion.Euler(90.0f, 0.0f, 0.0f), radius);
    }

    /// <summary>
    /// The collider centre is rotated into world space and added to the position; the radius is
    /// used as stored.
    /// </summary>
    public void SphereCollider(SphereCollider collider)
    {
      Transform t = collider.transform;
      Sphere(t.position + (t.rotation * collider.center), t.rotation, collider.radius);
    }

    /// <summary>
    /// Draws one flat outline of a capsule in the local XY plane, with its axis along local Y. The
    /// matrix scales by radius, so offset is half the straight length in radius units: radius 0.5
    /// and height 2 give h 1 and offset 1, which is 0.5 world units. With EdgeCount 16 each arc
    /// gets 9 points at pi/8 steps.
    /// </summary>
    public void CapsuleProjection(Vector3 position, Quaternion rotation, float radius, float height)
    {
      float h = Mathf.Max(0.0f, height - radius * 2.0f);
      Matrix4x4 m = Matrix4x4.TRS(position, rotation, Vector3.one * radius);
      int edgeCount = (EdgeCount / 2) + 1;
      Vector3[] points = new Vector3[edgeCount * 2];
      // Each arc's points run from one end of the half turn to the other, so the straight sides stay parallel.
      float angleStep = Mathf.PI / (edgeCount - 1);
      Vector2 offset = new Vector2(0.0f, h / 2.0f / radius);
      for (int i = 0; i < edgeCount; i++)
      {
        float angle = i * angleStep;
        Vector2 pt = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) + offset;
        points[i] = m.MultiplyPoint3x4(pt);
      }
      // The index is shifted by one so the second arc starts at angle pi. Points 8 and 9 then
      // share x at opposite ends and form one straight side, and closing the strip from point 17
      // back to point 0 forms the other.
      offset = -offset;
      for (int i = edgeCount; i < edgeCount * 2; i++)
      {
        float angle = (i - 1) * angleStep;
        Vector2 pt = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) + offset;
        points[i] = m.MultiplyPoint3x4(pt);
      }
      PolyLine(points, true);
    }

    /// <summary>
    /// direction follows the collider convention 0 = X, 1 = Y, 2 = Z and is clamped into that
    /// range; the matching rotation turns local Y onto that axis.
    /// </summary>
    public void Capsule(Vector3 position, Quaternion rotation, float radius, float height, int direction)
    {
      Quaternion[] k_DirMatrix = new Quaternion[] { Quaternion.Euler(0.0f, 0.0f, 90.0f), Quaternion.identity, Quaternion.Euler(90.0f, 0.0f, 0.0f) };
      Quaternion q = rotation * k_DirMatrix[Mathf.Clamp(direction, 0, 2)];
      float h = Mathf.Max(0.0f, height - radius * 2.0f);
      // Draws two outlines 90 degrees apart around the axis, plus two rings where the straight
      // part meets each hemisphere. r0 tilts the circle plane across the axis, and d0 moves each
      // ring half the straight length along it.
      CapsuleProjection(position, q, radius, height);
      CapsuleProjection(position, q * Quaternion.Euler(0.0f, 90.0f, 0.0f), radius, height);
      Vector3 d0 = (q * Vector3.up) * (h / 2.0f);
      Quaternion r0 = q * Quaternion.Euler(90.0f, 0.0f, 0.0f);
      Circle(position + d0, r0, radius);
      Circle(position - d0, r0, radius);
    }
    
    /// <summary>
    /// Builds a Y-direction capsule at the midpoint, with height equal to the endpoint distance and
    /// no rotation, so it stays upright whatever the direction from from to to.
    /// </summary>
    public void VertCapsule(Vector3 from, Vector3 to, float radius)
    {
      Capsule((from + to) / 2f, Quaternion.identity, radius, (to - from).magnitude, 1);
    }

    public void CapsuleCollider(CapsuleCollider collider)
    {
      Transform t = collider.transform;
      Capsule(t.position + (t.rotation * collider.center), t.rotation, collider.radius, collider.height, collider.direction);
    }

    /// <summary>
    /// Three lines of length 2*halfsize through position, along the rotated forward, left and up
    /// axes.
    /// </summary>
    public void Cross(Vector3 position, Quaternion rotation, float halfsize)
    {
      Vector3 axisZ = rotation * Vector3.forward;
      Vector3 axisX = rotation * Vector3.left;
      Vector3 axisY = rotation * Vector3.up;
      Line(position - axisZ * halfsize, position + axisZ * halfsize);
      Line(position - axisX * halfsize, position + axisX * halfsize);
      Line(position - axisY * halfsize, position + axisY * halfsize);
    }

	  #region GL

    /// <summary>
    /// Runs only while the no-depth-test material is unset. A DebugDrawSettings Material is used as
    /// is; otherwise its Shader builds one hidden material; otherwise two materials are built from
    /// inline shader source. Those two are alpha-blended without depth writes and differ only in
    /// ZTest. HideAndDontSave keeps the created objects out of the hierarchy and out of saved
    /// scenes.
    /// </summary>
    private void InitRenderers()
    {
      if (_glRenderersMaterialNoZTest == null)
      {
        DebugDrawSettings settings = Object.FindObjectOfType<DebugDrawSettings>();
        if (settings != null && settings.Material != null)
        {
          _glRenderersMaterialZTest = settings.Material;
          _glRenderersMaterialNoZTest = _glRenderersMaterialZTest;
        }
        else if (settings != null && settings.Shader != null)
        {
          _glRenderersMaterialZTest = new Material(settings.Shader);
          _glRenderersMaterialZTest.hideFlags = HideFlags.HideAndDontSave;
          _glRenderersMaterialZTest.shader.hideFlags = HideFlags.HideAndDontSave;
          _glRenderersMaterialNoZTest = _glRenderersMaterialZTest;
        }
        else
        {
          string shaderZtest = "Shader \"DebugDraw3D ZTest\" {" +
                               "SubShader { Pass { " +
                               "\tBlend SrcAlpha OneMinusSrcAlpha " +
                               "\tZTest On ZWrite Off Cull Off Fog { Mode Off } " +
                               "\tBindChannels {" +
                               "\tBind \"vertex\", vertex Bind \"color\", color }} } }";
          _glRenderersMaterialZTest = new Material(shaderZtest);
          _glRenderersMaterialZTest.hideFlags = HideFlags.HideAndDontSave;
          _glRenderersMaterialZTest.shader.hideFlags = HideFlags.HideAndDontSave;

          string shaderNoZtest = "Shader \"DebugDraw3D No ZTest\" {" +
                                 "SubShader { Pass { " +
                                 "\tBlend SrcAlpha OneMinusSrcAlpha " +
                                 "\tZTest Off ZWrite Off Cull Off Fog { Mode Off } " +
                                 "\tBindChannels {" +
                                 "\tBind \"vertex\", vertex Bind \"color\", color }} } }";
          _glRenderersMaterialNoZTest = new Material(shaderNoZtest);
          _glRenderersMaterialNoZTest.hideFlags = HideFlags.HideAndDontSave;
          _glRenderersMaterialNoZTest.shader.hideFlags = HideFlags.HideAndDontSave;
        }
      }
    }

    /// <summary>
    /// Must run before GL.Begin, since the pass set by SetPass applies to the immediate-mode
    /// geometry that follows; with neither material present no pass is set.
    /// </summary>
    private void SelectMaterial()
    {
      if (DepthTest && _glRenderersMaterialZTest != null) _glRenderersMaterialZTest.SetPass(0);
      else if (_glRenderersMaterialNoZTest != null) _glRenderersMaterialNoZTest.SetPass(0);
    }

    /// <summary>
    /// GL.LINES draws independent pairs, so every segment emits both endpoints: n points give n-1
    /// segments, plus one when closed. GL output shows up when issued from rendering callbacks such
    /// as OnRenderObject or OnPostRender.
    /// </summary>
    private void RenderLinesGL(Vector3[] points, bool closed)
    {
      SelectMaterial();
      // PushMatrix and PopMatrix leave the caller's matrices unchanged after drawing.
      GL.PushMatrix();
      GL.Begin(GL.LINES);
      GL.Color(Color);
      for (int i = 0; i < points.Length - 1; ++i)
      {
        GL.Vertex(points[i]);
        GL.Vertex(points[i + 1]);
      }
      if (closed)
      {
        GL.Vertex(points[points.Length - 1]);
        GL.Vertex(points[0]);
      }
      GL.End();
      GL.PopMatrix();
    }

    private void RenderLinesGL2D(Vector3[] points, bool closed)
    {
      SelectMaterial();
      GL.PushMatrix();
      // LoadPixelMatrix turns x and y into screen pixel coordinates with the origin at the bottom
      // left, so points here are not world positions.
      GL.LoadPixelMatrix();
      GL.Begin(GL.LINES);
      GL.Color(Color);
      for (int i = 0; i < points.Length - 1; ++i)
      {
        GL.Vertex(points[i]);
        GL.Vertex(points[i + 1]);
      }
      if (closed)
      {
        GL.Vertex(points[points.Length - 1]);
        GL.Vertex(points[0]);
      }
      GL.End();
      GL.PopMatrix();
    }

    /// <summary>
    /// Debug.DrawLine lines persist for Duration seconds and are drawn by the editor rather than
    /// through GL.
    /// </summary>
    private void RenderLinesDebug(Vector3[] points, bool closed)
    {
      for (int i = 0; i < points.Length - 1; ++i)
      {
        Debug.DrawLine(points[i], points[i + 1], Color, Duration, DepthTest);
      }
      if (closed)
      {
        Debug.DrawLine(points[points.Length - 1], points[0], Color, Duration, DepthTest);
      }
    }

    /// <summary>
    /// Gizmos calls take effect only inside OnDrawGizmos or OnDrawGizmosSelected; the previous
    /// Gizmos.color is restored afterwards.
    /// </summary>
    private void RenderLinesGizmo(Vector3[] points, bool closed)
    {
      Color savedColor = Gizmos.color;
      Gizmos.color = Color;
      for (int i = 0; i < points.Length - 1; ++i)
        Gizmos.DrawLine(points[i], points[i + 1]);
      if (closed)
        Gizmos.DrawLine(points[points.Length - 1], points[0]);
      Gizmos.color = savedColor;
    }

    /// <summary>
    /// Triangle fan from points[0]: n points give n-2 triangles, so 5 points give (0,1,2), (0,2,3)
    /// and (0,3,4).
    /// </summary>
    private void RenderTrianglesGL(Vector3[] points)
    {
      SelectMaterial();
      GL.PushMatrix();
      GL.Begin(GL.TRIANGLES);
      GL.Color(Color);
      for (int i = 1; i < points.Length - 1; ++i)
      {
        GL.Vertex(points[0]);
        GL.Vertex(points[i]);
        GL.Vertex(points[i + 1]);
      }
      GL.End();
      GL.PopMatrix();
    }

    private void RenderTrianglesGL2D(Vector3[] points)
    {
      SelectMaterial();
      GL.PushMatrix();
      GL.LoadPixelMatrix();
      GL.Begin(GL.TRIANGLES);
      GL.Color(Color);
      for (int i = 1; i < points.Length - 1; ++i)
      {
        GL.Vertex(points[0]);
        GL.Vertex(points[i]);
        GL.Vertex(points[i + 1]);
      }
      GL.End();
      GL.PopMatrix();
    }

    /// <summary>
    /// Assigned for DEBUG and GIZMO, so any filled-shape call throws while those renderers are
    /// active.
    /// </summary>
    private void RenderNotImplemented(Vector3[] points)
    {
      throw new System.NotSupportedException("DebugDraw: filled shapes are not supported by this renderer type.");
    }
    #endregion
  }
}
