using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using DRARITEC.Generic.Extensions;
using UnityEngine;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Describes a range from two ints.
	/// </summary>
	[Serializable]
	public class Range
	{
	    [SerializeField]
        private int _lower;
	    [SerializeField]
        private int _upper;

        /// <summary>
        /// Create a new range from the two values.
        /// </summary>
        /// <param name="lower">The lower value.</param>
        /// <param name="upper">The upper value.</param>
        public Range(int lower, int upper)
        {
            // Swapped like FloatRange so that Lower <= Upper after construction. The public
            // setters do not recheck this order.
            if (upper <= lower)
            {
                Lower = upper;
                Upper = lower;
            }
            else
            {
                Lower = lower;
                Upper = upper;
            }
        }

        /// <summary>
        /// Gets the smaller of the two bounds.
        /// </summary>
        public int Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        /// <summary>
        /// Gets the bigger of the two bounds.
        /// </summary>
        public int Upper
        {
            get { return _upper; }
            set { _upper = value; }
        }

		/// <summary>
		/// Parses the range from a string.
		/// </summary>
		/// <param name="str">The string representing the range.</param>
		public static Range Parse(string str)
		{
			// Same text format as FloatRange.Parse, but Int32.Parse makes fractional bounds throw
			// FormatException.
			str = str.Trim('(', ')');
			var bounds = str.IndexOf(';') != -1 ? str.Split(new char[] { ';' }) : str.Split(new char[] { '-' });

			if(bounds.Length == 1)
			{
				return new Range(Int32.Parse(bounds[0]), Int32.Parse(bounds[0]));
			}
			if(bounds.Length != 2)
			{
				throw new FormatException();
			}
			return new Range(Int32.Parse(bounds[0]), Int32.Parse(bounds[1]));
		}

        /// <summary>
        /// Gets a random value from within the range.
        /// </summary>
        /// <returns>A random number within the range or the lower bound if the range is empty.</returns>
        public int Random()
        {
            // Upper is exclusive: (1;3) gives 1 or 2. Equal bounds return Lower, because Next(n,
            // n) returns n.
            return RandomUtils.Range(_lower, _upper);
        }
        
        /// <summary>
        /// Gets a random value from within the range.
        /// </summary>
        /// <param name="random">The internal random number generator to use.</param>
        public int Random(System.Random random)
        {
            return random.Range(_lower, _upper);
        }
	}
}
