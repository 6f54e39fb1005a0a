// ******************************************************************************
// LineSegment.cs
// ******************************************************************************

using System;
using UnityEngine;

namespace DRARITEC.Unity
{
	/// <summary>
	/// Line segment.
	/// </summary>
	[System.Serializable]
	public class LineSegment3
	{
		/// <summary>
		/// The begin of the line.
		/// </summary>
		[SerializeField]
		private Vector3 _origin;

		/// <summary>
		/// The direction of the line.
		/// </summary>
		[SerializeField]
		private Vector3 _direction;

		/// <summary>
		/// The vector of the line.
		/// </summary>
		[SerializeField]
		private Vector3 _vector;

		/// <summary>
		/// The length of the line.
		/// </summary>
		[SerializeField]
		private float _length;

		/// <summary>
		/// Initializes a new instance of the <see cref="DRARITEC.Unity.LineSegment3"/> class.
		/// </summary>
		/// <param name="origin">Origin beginning point.</param>
	    /// <param name="direction">Direction of the line.</param>
	    /// <param name="length">length of the segment.</param>
    	public LineSegment3(Vector3 origin, Vector3 direction, float length)
        {
			Set (origin, direction, length);
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="DRARITEC.Unity.LineSegment3"/> class.
		/// </summary>
		/// <param name="bgn">Begin of the segment.</param>
		/// <param name="end">End of the segment.</param>
		public LineSegment3(Vector3 bgn, Vector3 end)
		{
			Set(bgn, end);
		}

		/// <summary>
		/// Gets the origin vector.
		/// </summary>
		/// <value>The origin.</value>
		public Vector3 Bgn
		{
			get { return _origin; }
		}

		/// <summary>
		/// Gets the end point of the segment.
		/// </summary>
		/// <value>The end.</value>
		public Vector3 End
		{
			get { return _origin + _vector; }
		}

		/// <summary>
		/// Gets the center of the segment.
		/// </summary>
		/// <value>The center.</value>
		public Vector3 Center
		{
			get { return _origin + (_vector*0.5f); }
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
		/// Gets the normalized vector direction for the segment.
		/// </summary>
		/// <value>The direction unit vector.</value>
		public Vector3 Direction
		{
			get { return _direction; }
		}
		
		/// <summary>
		/// Gets the vector of this segment.
		/// </summary>
		/// <value>The vector.</value>
		public Vector3 Vector
		{
			get { return _vector; }
		}

		/// <summary>
		/// Returns the point t (normalized) along this segment.
		/// </summary>
		/// <returns>The point.</returns>
		/// <param name="t">A value normalized start position to get.</param>
    	public Vector3 Point(float t)
		{
			// 0 gives Bgn and 1 gives End; values outside 0..1 are not clamped.
			return _origin + (_vector * t);
		}

		/// <summary>
		/// Projects a point onto this segment.
		/// </summary>
		/// <returns>The projection.</returns>
		/// <param name="pt">Point to project.</param>
		public float Projection(Vector3 pt)
		{
			// Fraction along the segment. Example: (0, 0, 0) to (0, 0, 10) with pt (1, 2, 5) gives
			// 5 / 10 = 0.5. A zero-length segment gives 0.
			return (_length > 0.0f) ? Vector3.Dot(pt-Bgn, _direction)/_length : 0.0f;
		}

		/// <summary>
		/// Sets the line by begin and end points.
		/// </summary>
		/// <param name="bgn">Begining of the line.</param>
		/// <param name="end">Ending of the line.</param>
		public void Set(Vector3 bgn, Vector3 end)
		{
			_origin = bgn;
			_vector = end - bgn;
			_length = _vector.magnitude;
			// Same threshold as LineSegment2. Example: (0, 0, 0) to (2, 0, 0) gives length 2 and
			// direction (1, 0, 0).
			if (_length > LineSegment2.Epsilon) 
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
		/// Normalizes the direction and length and sets a line by begin, direction and a length.
		/// </summary>
		/// <param name="origin">beginning of the line.</param>
		/// <param name="direction">Direction of the line.</param>
        /// <param name="length">length of the segment.</param>
		public void Set(Vector3 origin, Vector3 direction, float length)
		{
			_origin = origin;
			// Normalized, so Vector's magnitude is length.
			_direction = direction.normalized;
			_length = length;
			// Lengths at or below the threshold, negative ones included, collapse to an empty
			// segment with zero direction.
			if(_length <= LineSegment2.Epsilon)
			{	
				_direction = Vector3.zero;
				_length = 0.0f;
			}
			_vector = _direction * _length;
		}
	}
}
