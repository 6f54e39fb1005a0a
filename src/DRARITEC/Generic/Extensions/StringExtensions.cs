using System;

namespace DRARITEC.Generic.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True for null, empty and whitespace-only text.
        /// </summary>
        public static bool IsBlank(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static bool IsNotBlank(this string str)
        {
            return !str.IsBlank();
        }

        /// <summary>
        /// Removes every leading occurrence of prefix, as TrimStart does with chars:
        /// "ValidateInt" with "Validate" gives "Int".
        /// </summary>
        public static string TrimStart(this string str, string prefix, StringComparison comparison)
        {
            while (prefix.Length > 0 && str.StartsWith(prefix, comparison))
            {
                str = str.Substring(prefix.Length);
            }

            return str;
        }
    }
}
