using System;
using System.Globalization;

namespace DRARITEC.Generic
{
    /// <summary>
    /// Class containing various parsing utilities.
    /// </summary>
    public static class Parse
    {
        /// <summary>
        /// Parses a float from a string.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static float ToFloat(string s)
        {
			// Rewrites '.' or ',' to the current culture's separator, so both "1.5" and "1,5"
			// parse. Thousands separators are not allowed, so in a dot culture "1,000" reads as 1.
			var format = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			s = format == "," ? s.Replace(".", format) : s.Replace(",", format);

            // Exponents are accepted, so "1e3" gives 1000. Currency symbols and thousands groups
            // are rejected.
            return float.Parse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowExponent | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign);
        }

		/// <summary>
		/// Parses a double from a string.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static double ToDouble(string s)
		{
			var format = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			s = format == "," ? s.Replace(".", format) : s.Replace(",", format);

			return double.Parse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowExponent | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign);
		}

		/// <summary>
		/// Parses an integer from a string.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static int ToInt(string s)
		{
			// Uses the current culture and accepts an optional sign and surrounding white space.
			return int.Parse(s, NumberStyles.Integer);
		}

		/// <summary>
		/// Parses an enum from & int string.
		/// </summary>
		/// <typeparam name="T">The enum to parse to.</typeparam>
		/// <param name="str"></param>
		/// <returns></returns>
		public static T ToEnumFromInt<T>(string str)
        {
			// Enum.ToObject accepts any int, including values that match no named member.
			return (T)Enum.ToObject(typeof(T), int.Parse(str));
		}

		/// <summary>
		/// Parses an enum from string.
		/// </summary>
		/// <typeparam name="T">The enum to parse to.</typeparam>
		/// <param name="str"></param>
		/// <returns></returns>
		public static T ToEnum<T>(string str)
		{
			// Name matching is case-insensitive. Enum.Parse also accepts numeric strings and
			// comma-separated flag names.
			return (T) Enum.Parse(typeof(T), str, true);
		}
	}
}
