// ******************************************************************************
// LineSegment2Intersection.cs
// ******************************************************************************

using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// The static intersection tests behind the instance methods.
    /// </summary>
    public partial class LineSegment2
    {
        /// <summary>
        /// Intersects the segment with the endless line through linePt along lineDir (z is
        /// dropped). True when the line crosses the segment between or at its ends; parallel
        /// lines and empty segments never intersect, and the point is then zero.
        /// </summary>
        public static bool Intersection(LineSegment2 s, Vector3 linePt, Vector3 lineDir, out Vector2 intersection)
        {
            float t, u;
            if (Solve(s.Bgn, s.Vector, linePt, lineDir, out t, out u) && t >= 0.0f && t <= 1.0f)
            {
                intersection = s.Point(t);
                return true;
            }
            intersection = Vector2.zero;
            return false;
        }

        /// <summary>
        /// Intersects two segments: true when they cross between or at their ends.
        /// </summary>
        public static bool Intersection(LineSegment2 s1, LineSegment2 s2, out Vector2 intersection)
        {
            float t, u;
            if (Solve(s1.Bgn, s1.Vector, s2.Bgn, s2.Vector, out t, out u) && t >= 0.0f && t <= 1.0f && u >= 0.0f && u <= 1.0f)
            {
                intersection = s1.Point(t);
                return true;
            }
            intersection = Vector2.zero;
            return false;
        }

        /// <summary>
        /// Solves p + t * r = q + u * d. False when r and d are parallel or one is zero.
        /// </summary>
        private static bool Solve(Vector2 p, Vector2 r, Vector2 q, Vector2 d, out float t, out float u)
        {
            float denom = r.x * d.y - r.y * d.x;
            Vector2 qp = q - p;
            t = u = 0.0f;
            if (Mathf.Abs(denom) < Epsilon)
            {
                return false;
            }
            t = (qp.x * d.y - qp.y * d.x) / denom;
            u = (qp.x * r.y - qp.y * r.x) / denom;
            return true;
        }
    }
}
