// ******************************************************************************
// LineSegment.cs
// ******************************************************************************

using System;
using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// A Line is defined as a segement of a line between two points.
    /// Created mainly to do functions like intersecrion on a line but only between the two points and not the rest of the line.
    /// </summary>
    [System.Serializable]
    public partial class LineSegment2
    {
        /// <summary>
        /// Epsilon for comparing two floats.
        /// </summary>
        public const float Epsilon = 0.000001f;  // pretty arbitrary

        /// <summary>
        /// begin of the line point
        /// </summary>
        [SerializeField]
        private Vector2 _bgn;

        /// <summary>
        /// the vector of the line
        /// </summary>
        [SerializeField]
        private Vector2 _vector;

        /// <summary>
        /// direction of the line
        /// </summary>
        [SerializeField]
        private Vector2 _direction;

        /// <summary>
        /// length of the line
        /// </summary>
        [SerializeField]
        private float _length;

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARITEC.Unity.LineSegment2"/> class by point, direction, length.
        /// </summary>
        /// <param name="bgn">first point of the segment</param>
        /// <param name="direction">the vector direction of the line</param>
        /// <param name="length">length of the segment</param>
        public LineSegment2(Vector2 bgn, Vector2 direction, float length)
        {
            Set(bgn, direction, length);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARITEC.Unity.LineSegment2"/> class by 2 points.
        /// </summary>
        /// <param name="bgn">first point of the segment</param>
        /// <param name="end">last point of the segment</param>
        public LineSegment2(Vector2 bgn, Vector2 end)
        {
            Set(bgn, end);
        }

        /// <summary>
        /// Gets the begin of the line point.
        /// </summary>
        /// <value>The point of Beigining of the line</value>
        public Vector2 Bgn
        {
            get { return _bgn; }
        }

        /// <summary>
        /// Gets the last segment point.
        /// </summary>
        /// <value>The point of ending of the line</value>
        public Vector2 End
        {
            get { return _bgn + _vector; }
        }

        /// <summary>
        /// Gets the center of the line.
        /// </summary>
        /// <value>The vector center of the line</value>
        public Vector2 Center
        {
            // Example: from (0, 0) to (4, 2) the center is (2, 1).
            get { return _bgn + (_vector * 0.5f); }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public float Length
        {
            get { return _length; }
        }

        /// <summary>
        /// Gets the normalized vector of the direction for this segment.
        /// </summary>
        /// <value>The direction unit vector.</value>
        public Vector2 Direction
        {
            get { return _direction; }
        }

        /// <summary>
        /// Gets the vector of this segment.
        /// </summary>
        /// <value>the vector segment by begin and end</value>
        public Vector2 Vector
        {
            get { return _vector; }
        }

        /// <summary>
        /// Returns the point t (normalized) along this segment line.
        /// </summary>
        /// <returns>The point.</returns>
        /// <param name="t">a normlized value (o not between zero and segment length) of start position to get.</param>
        public Vector2 Point(float t)
        {
            // t is a fraction of the segment: 0 gives Bgn, 1 gives End and 0.5 gives Center.
            // Values outside 0..1 reach past the ends; nothing is clamped.
            return _bgn + (_vector * t);
        }

        /// <summary>
        /// Projects a point onto this line.
        /// </summary>
        /// <returns>The projection.</returns>
        /// <param name="pt"> A point to project.</param>
        public float Projection(Vector2 pt)
        {
            // Uses the same fraction units as Point. Example: segment (0, 0) to (4, 0) and point
            // (2, 3) give 2 / 4 = 0.5. The result is not clamped, and a zero-length segment always
            // gives 0.
            return (_length > 0.0f) ? Vector3.Dot(pt - Bgn, _direction) / _length : 0.0f;
        }

        /// <summary>
        /// Cross the specified pt.
        /// </summary>
        /// <returns>a value of start direction against a specific point.</returns>
        /// <param name="pt">a point to get the vector to be checked.</param>
        public float Cross(Vector2 pt)
        {
            // 2D cross product of the direction and the vector from Bgn to pt. Positive means pt
            // lies left of the direction (counter-clockwise), negative right, zero on the line.
            // Example: direction (1, 0), Bgn at origin and pt (0, 2) give 2.
            return _direction.x * (pt.y - _bgn.y) - _direction.y * (pt.x - _bgn.x);
        }

        /// <summary>
        /// Returns the intersection point of the line segment and the given line.
        /// </summary>
        /// <returns>true if there is an intersection, false otherwise</returns>
        /// <param name="linePt">Line point.</param>
        /// <param name="lineDir">Line dir.</param>
        /// <param name="intersection">Intersection.</param>
        public bool Intersection(Vector3 linePt, Vector3 lineDir, out Vector2 intersection)
        {
            return Intersection(this, linePt, lineDir, out intersection);
        }

        /// <summary>
        /// Returns the intersection of 2 lines.
        /// </summary>
        /// <returns>Boolean value with true if there is an intersection, otherwise false.</returns>
        /// <param name="s">LineSegment2 to find intersection against.</param>
        /// <param name="intersection">the intersection point (if any).</param>
        public bool Intersection(LineSegment2 s, out Vector2 intersection)
        {
            return Intersection(this, s, out intersection);
        }

        /// <summary>
        /// Convert this vector as a string.
        /// </summary>
        /// <returns>The string form of this vector.</returns>
        public override string ToString()
        {
            // Both endpoints, separated by a comma.
            return Bgn + "," + End;
        }

        /// <summary>
        /// Sets and normalizes a line by begin and end points.
        /// </summary>
        /// <param name="bgn">Beigining of the line</param>
        /// <param name="end">Ending of the line</param>
        private void Set(Vector2 bgn, Vector2 end)
        {
            _bgn = bgn;
            // End is never stored; it is always rebuilt as Bgn plus this vector.
            _vector = end - bgn;
            _length = _vector.magnitude;
            // Example: (0, 0) to (3, 4) gives vector (3, 4), length 5 and direction (0.6, 0.8).
            // Points closer than Epsilon give a zero-length segment with zero direction, so
            // nothing divides by a near-zero length.
            if (_length > Epsilon)
            {
                _direction = _vector / _length;
            }
            else
            {
                _direction = Vector3.zero;
                _length = 0.0f;
            }
        }

        /// <summary>
        /// Sets and normalizes the line by begin, direction and a length.
        /// </summary>
        /// <param name="bgn">Beigining of the line</param>
        /// <param name="direction">the direction of the line</param>
        /// <param name="length">the length of the vector</param>
        public void Set(Vector3 bgn, Vector3 direction, float length)
        {
            // The Vector3 arguments are converted implicitly, so any z is dropped. The direction
            // is normalized after that.
            _bgn = bgn;
            _direction = ((Vector2)direction).normalized;
            _length = length;
            // Lengths at or below Epsilon, negative ones included, collapse to an empty segment.
            if (_length <= Epsilon)
            {
                _direction = Vector3.zero;
                _length = 0.0f;
            }
            // Example: direction (1, 0) and length 3 give vector (3, 0).
            _vector = _direction * _length;
        }
    }
}
