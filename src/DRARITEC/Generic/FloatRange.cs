using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DRARITEC.Generic.Extensions;
using UnityEngine;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Describes a range from two floats.
	/// </summary>
	[Serializable]
	public class FloatRange : IXmlSerializable
	{
		[SerializeField]
		private float _lower;
		[SerializeField]
		private float _upper;

		/// <summary>
		/// Create a new range from 0 to 0.
		/// </summary>
		public FloatRange()
		{
		}

		/// <summary>
		/// Create a new range from the two values.
		/// </summary>
		/// <param name="lower">The lower value.</param>
		/// <param name="upper">The upper value.</param>
		public FloatRange(float lower, float upper)
		{
			// Swapping when upper <= lower keeps Lower never above Upper, so Distance is never
			// negative and Contains and Clamp can rely on the order. For example, (5, 2) is stored
			// as Lower 2 and Upper 5.
			if(upper <= lower)
			{
				_lower = upper;
				_upper = lower;
			}
			else
			{
				_lower = lower;
				_upper = upper;
			}
		}

		/// <summary>
		/// Create a new range from the given range.
		/// </summary>
		/// <param name="r">The range to copy.</param>
		public FloatRange(FloatRange r)
		{
			_lower = r.Lower;
			_upper = r.Upper;
		}

		/// <summary>
		/// Gets the smaller of the two bounds.
		/// </summary>
		public float Lower
		{
			get { return _lower; }
		}

		/// <summary>
		/// Gets the bigger of the two bounds.
		/// </summary>
		public float Upper
		{
			get { return _upper; }
		}

		/// <summary>
		/// Gets the value in the middle of the two boundaries.
		/// </summary>
		public float Middle
		{
			// The midpoint of both bounds: (2;6) gives 4.
			get { return (_lower + _upper) * 0.5f; }
		}

		/// <summary>
		/// Gets the distance between the boundaries.
		/// </summary>
		public float Distance
		{
			get { return _upper - _lower; }
		}

		/// <summary>
		/// Interpolates between the range.
		/// </summary>
		/// <param name="t">A value between 0 and 1.</param>
		public float Lerp(float t)
		{
			// t is not clamped, so values outside 0..1 extrapolate. For (2;6), t = 1.5 gives 8 and
			// t = -0.5 gives 0.
			return (_upper - _lower) * t + _lower;
		}

		/// <summary>
		/// Gets a random value from within the range.
		/// </summary>
		/// <returns>A random number within the range or the lower bound if the range is empty.</returns>
		public float GetRandom()
		{
			// A zero-width range returns Lower directly and never calls the generator.
			return (_lower != _upper ? RandomUtils.Range(_lower, _upper) : _lower);
		}

		/// <summary>
		/// Gets a random value from within the range.
		/// </summary>
		/// <param name="random">The internal random number generator to use.</param>
		public float GetRandom(System.Random random)
		{
			return (_lower != _upper ? random.Range(_lower, _upper) : _lower);
		}

		/// <summary>
		/// Checks whether the specified value is located between the lower and the upper bounds.
		/// </summary>
		/// <param name="v">The value to check.</param>
		/// <returns>True if it is withing the range, false otherwise.</returns>
		public bool Contains(float v)
		{
			// Both bounds are inclusive, so a zero-width range still contains its single value.
			return v >= _lower && v <= _upper;
		}

		/// <summary>
		/// Checks whether the given range intersects with this one at some point.
		/// </summary>
		/// <param name="range">The range to check.</param>
		/// <returns>True if they intersect, false otherwise.</returns>
		public bool Intersect(FloatRange range)
		{
			// Ranges that only touch count as intersecting: (0;1) and (1;2) share 1.
			return Upper >= range.Lower && range.Upper >= Lower;
		}

		/// <summary>
		/// Clamps the given value between the two boundaries.
		/// </summary>
		/// <param name="v">The value to check.</param>
		/// <returns>The value within the range.</returns>
		public float Clamp(float v)
		{	
			if(v < _lower)
			{
				return _lower;
			}
			if(v > _upper)
			{
				return _upper;
			}
			return v;
		}

		/// <summary>
		/// Converts to a parsable representation.
		/// </summary>
		/// <returns>The parsable representation.</returns>
		public override string ToString()
		{
			// The semicolon keeps the bounds apart even where the current culture writes the
			// decimal separator as a comma. Parse reads this format back.
			return string.Format("({0};{1})", _lower, _upper);
		}

		#region comparison operators/functions

		/// <summary>
		/// Compares this range with the given object.
		/// </summary>
		/// <param name="obj">Object to compare.</param>
		/// <returns>True if they are the same, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			FloatRange r = obj as FloatRange;
			if(r == null)
			{
				return false;
			}
			return _lower == r.Lower && _upper == r.Upper;
		}

		/// <summary>
		/// Gets the hash code unique for the given range.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			// Bounds are truncated to int before mixing. Equal ranges always hash alike, and
			// ranges that differ only in their fractions also share a hash.
			return ((int) Lower) ^ ((int) Upper);
		}

		#endregion

		#region parsers

		/// <summary>
		/// Parses the range from a string.
		/// </summary>
		/// <param name="str">The string representing the range.</param>
		/// <returns>A parsed range.</returns>
		public static FloatRange Parse(string str)
		{
			// Accepts "(a;b)", "a;b", "a-b" or a single number. The '-' split is used only when no
			// ';' is present.
			str = str.Trim('(', ')');
			string[] bounds =
				str.IndexOf(';') != -1 ? str.Split(new[] { ';' }) : str.Split(new[] { '-' });

			// A single number gives a zero-width range.
			if(bounds.Length == 1)
			{
				return new FloatRange(DRARITEC.Generic.Parse.ToFloat(bounds[0]), DRARITEC.Generic.Parse.ToFloat(bounds[0]));
			}
			// Three or more parts throw FormatException.
			if(bounds.Length != 2)
			{
				throw new FormatException();
			}
			return new FloatRange(DRARITEC.Generic.Parse.ToFloat(bounds[0]), DRARITEC.Generic.Parse.ToFloat(bounds[1]));
		}
		
		#endregion

		#region IXmlSerializable

		/// <summary>
		/// Gets the XML schema.
		/// </summary>
		/// <returns>Always null.</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads from the given XML.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void ReadXml(XmlReader reader)
		{
			// Reads the same text WriteXml writes. Going through Parse and the constructor puts
			// the bounds back in order.
			FloatRange r = FloatRange.Parse(reader.ReadElementContentAsString());
			_lower = r.Lower;
			_upper = r.Upper;
		}

		/// <summary>
		/// Writes to the given XML.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteString(ToString());
		}

		#endregion

		#region operators
	    /// <summary>
	    /// Equality operator.
	    /// </summary>
	    /// <param name="left">The left exptression.</param>
	    /// <param name="right">The right expression.</param>
	    /// <returns>True if they are equal, false otherwise.</returns>
	    public static bool operator ==(FloatRange left, FloatRange right)
	    {
	        // object.Equals checks references and nulls before calling the override. That keeps
	        // the "r == null" test inside Equals from recursing.
	        return object.Equals(left, right);
	    }
        
	    /// <summary>
	    /// Inequality operator.
	    /// </summary>
	    /// <param name="left">The left exptression.</param>
	    /// <param name="right">The right expression.</param>
	    /// <returns>True if they aren't equal, false otherwise.</returns>
	    public static bool operator !=(FloatRange left, FloatRange right)
	    {
	        return !object.Equals(left, right);
	    }

		#endregion
	}
}
