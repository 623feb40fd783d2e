using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ZALDEDEX
{
    public static class StringUtil
    {
        /// <summary>
        /// Parses a number as devices send it: '.' as decimal point, surrounding blanks allowed.
        /// </summary>
        public static float Float(string s)
        {
            return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces each %xx (hex) by the character with that code, e.g. "abc%0D" gives "abc\r".
        /// </summary>
        public static string ParseQueryValue(string s)
        {
            return Regex.Replace(s, "%([0-9A-Fa-f]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
        }

        public static string UrlEncode(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }
}
