using System;

namespace DRARITEC.Generic
{
	/// <summary>
	/// MathUtils class.
	/// </summary>
	public static class MathUtils
	{
#pragma warning disable 1591
		/// <summary>
		/// Flags let Lower and Upper combine, with Both = 3. None makes both ends exclusive.
		/// </summary>
		[Flags]
		public enum IncludeBoundaries
		{
			None	= 0,
			Lower	= 1 << 0,
			Upper	= 1 << 1,
			Both	= Lower | Upper,
		}
#pragma warning restore 1591
		/// <summary>
		/// Update minimum with a parameter by reference.
		/// </summary>
		/// <param name="v">Value to update.</param>
		/// <param name="x">Value to compare.</param>
		public static bool UpdateMin(ref float v, float x)
		{
			// Only a strictly smaller value replaces v, so ties return false. The result tells the
			// caller whether a new extreme was found.
			if (x < v)
			{
				v = x;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Update maximum with a parameter by reference.
		/// </summary>
		/// <param name="v">Value to update.</param>
		/// <param name="x">Value to compare.</param>
		public static bool UpdateMax(ref float v, float x)
		{
			if (x > v)
			{
				v = x;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Update minimum with a parameter by reference.
		/// </summary>
		/// <param name="v">Value to update.</param>
		/// <param name="x">Value to compare.</param>
		public static bool UpdateMin(ref int v, int x)
		{
			if (x < v)
			{
				v = x;
				return true;
			}
			else
				return false;
		}
		
		/// <summary>
		/// Update maximum with a parameter by reference.
		/// </summary>
		/// <param name="v">Value to update.</param>
		/// <param name="x">Value to compare.</param>
		public static bool UpdateMax(ref int v, int x)
		{
			if (x > v)
			{
				v = x;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Clamp the specified v with min and max.
		/// </summary>
		/// <param name="v">The value.</param>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Max.</param>
		public static int Clamp(int v, int min, int max)
		{
			// Swapped bounds are handled by reordering them. Clamp(15, 10, 0) gives 10, and
			// Clamp(-3, 10, 0) gives 0.
			if (min < max)
				return v < min ? min : v > max ? max : v;
			else
				return v < max ? max : v > min ? min : v;
		}

		/// <summary>
		/// Clamp the specified v with min and max.
		/// </summary>
		/// <param name="v">The value.</param>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Max.</param>
		public static float Clamp(float v, float min, float max)
		{
			if (min < max)
				return v < min ? min : v > max ? max : v;
			else
				return v < max ? max : v > min ? min : v;
		}
		
		/// <summary>
		/// Recalculates the linear function.
		/// </summary>
		/// <param name="v">Value to recalc.</param>
		/// <param name="x1">Function X start.</param>
		/// <param name="x2">Function X end.</param>
		/// <param name="y1">Function Y start.</param>
		/// <param name="y2">Function Y end.</param>
		public static float Rerange(float v , float x1, float x2, float y1, float y2)
		{
			// Maps x1..x2 onto y1..y2 without clamping: Rerange(15, 0, 10, 0, 100) gives 150. When
			// x1 == x2, float division gives Infinity or NaN instead of throwing.
			return (y2 - y1) * (v - x1) / (x2 - x1) + y1;
		}

		/// <summary>
		/// Recalculates the linear function.
		/// </summary>
		/// <param name="v">Value to recalc.</param>
		/// <param name="x1">Function X start.</param>
		/// <param name="x2">Function X end.</param>
		/// <param name="y1">Function Y start.</param>
		/// <param name="y2">Function Y end.</param>
		public static float RerangeClamp(float v , float x1, float x2, float y1, float y2)
		{
			// t is clamped to 0..1, so the result stays between y1 and y2: v = 15 over 0..10 onto
			// 0..100 gives 100.
			var t = (v - x1) / (x2 - x1);
			if (t < 0f)
				t = 0f;
			else if (t > 1f)
				t = 1f;
			return (y2 - y1) * t + y1;
		}

		/// <summary>
		/// Same arithmetic as RerangeClamp. Callers get an Obsolete warning.
		/// </summary>
		[Obsolete]
		public static float LinearClamp(float v, float x1, float x2, float y1, float y2)
		{
			var t = (v - x1) / (x2 - x1);
			if (t < 0f)
				t = 0f;
			else if (t > 1f)
				t = 1f;
			return (y2 - y1) * t + y1;
		}

		/// <summary>
		/// Gets the fractional part of the value.
		/// </summary>
		/// <returns>The fractional part of the value.</returns>
		/// <param name="v"> Value to fract.</param>
		public static float Fpart(float v)
		{
			// The cast truncates toward zero, so negative input gives a negative fraction: -1.25
			// gives -0.25.
			return v - (int) v;
		}

		/// <summary>
		/// Normalizes the angle.
		/// </summary>
		/// <returns>The normalized angle.</returns>
		/// <param name="a">Angle to normalize.</param>
		public static float AngleNormalize(float a)
		{
			// Brings radians into [-PI, PI] by whole turns: 4 becomes about -2.283. The loop count
			// grows with the angle's size.
			while (a < -Math.PI)
				a += UnityEngine.Mathf.PI * 2;
			while (a > Math.PI)
				a -= UnityEngine.Mathf.PI * 2;
			return a;
		}

		/// <summary>
		/// Normalizes the angle to range (0, 2PI).
		/// </summary>
		/// <returns>The normalized angle.</returns>
		/// <param name="a">Angle to normalize.</param>
		public static float AngleNormalize2PI(float a)
		{
			// Brings radians into [0, 2PI]: -1 becomes about 5.283.
			while (a < 0)
				a += UnityEngine.Mathf.PI * 2;
			while (a > Math.PI * 2)
				a -= UnityEngine.Mathf.PI * 2;
			return a;
		}

		/// <summary>
		/// Calculate the difference between angles.
		/// </summary>
		/// <returns>The difference.</returns>
		/// <param name="a">The first angle.</param>
		/// <param name="b">The second angle.</param>
		public static float AngleDiff(float a, float b)
		{
			// Signed shortest turn from a to b: a = 0.1 and b = 6.2 give about -0.183, not 6.1.
			return AngleNormalize(b - a);
		}

		/// <summary>
		/// Checks whether the value is ranged between two values.
		/// </summary>
		/// <param name="first">The lower of the two values.</param>
		/// <param name="second">The bigger of the two values.</param>
		/// <param name="include">Whether to include one of the values in the comparison (inclusively).</param>
		/// <returns>True if it is ranged (inclusively), false otherwise.</returns>
		public static bool IsWithinRange(this int value, int first, int second, IncludeBoundaries include)
		{
			// The bounds may be passed in either order.
			int min, max;
			if(first > second)
			{
				max = first;
				min = second;
			}
			else
			{
				max = second;
				min = first;
			}

			bool ret = true;
			// Each end is tested on its own. For example, 5 against (5, 10) is true with Lower or
			// Both, but false with None or Upper.
			ret &=	(include & IncludeBoundaries.Lower) == IncludeBoundaries.Lower
				?	value >= min
				:	value > min;
			ret &=	(include & IncludeBoundaries.Upper) == IncludeBoundaries.Upper
				?	value <= max
				:	value < max;

			return ret;
		}
	}
}
