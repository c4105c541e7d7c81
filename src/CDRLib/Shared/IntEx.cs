/*
 * Parses unsigned decimal and hexadecimal digit runs into int, either from a whole string or from
 * a slice given by start index and length. There is no handling of culture, signs or whitespace.
 * Parse trusts its input. The TryParse forms check each character, and on the first non-digit they
 * reset result to 0 and return false.
 */
using System.Runtime.CompilerServices;

namespace CDRLib.Shared
{
    public static class IntEx
    {
        /// <summary>
        /// Each character is assumed to be a digit; its distance from '0' is added after shifting
        /// one decimal place. For example, "305" goes 3, 30, 305. An empty string gives 0.
        /// </summary>
        public static int Parse(string s)
        {
            var r = 0;
            for (int i = 0, n = s.Length; i < n; i++)
                r = r * 10 + s[i] - '0';
            return r;
        }

        public static int Parse(string s, int startIndex, int length)
        {
            var r = 0;
            for (var end = startIndex + length; startIndex < end; startIndex++)
                r = r * 10 + s[startIndex] - '0';
            return r;
        }

        /// <summary>
        /// An empty string returns true with result 0, unlike TryParseHex.
        /// </summary>
        public static bool TryParse(string s, out int result)
        {
            result = 0;
            for (int i = 0, n = s.Length; i < n; i++)
            {
                var c = s[i];
                if (c >= '0' && c <= '9')
                    result = result * 10 + c - '0';
                else
                {
                    result = 0;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads s[startIndex] through s[startIndex + length - 1]. A length of 0 returns true with
        /// 0, and a slice past the end of s throws IndexOutOfRangeException.
        /// </summary>
        public static bool TryParse(string s, int startIndex, int length, out int result)
        {
            result = 0;
            for (var end = startIndex + length; startIndex < end; startIndex++)
            {
                var c = s[startIndex];
                if (c >= '0' && c <= '9')
                    result = result * 10 + c - '0';
                else
                {
                    result = 0;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each digit shifts the result four bits left and adds its value, with letters A-F in
        /// either case worth 10-15. For example, "1A" gives 1, then 16 + 10 = 26.
        /// </summary>
        public static bool TryParseHex(string s, out int result)
        {
            result = 0;
            if (s.Length == 0) return false;
            for (int i = 0, n = s.Length; i < n; i++)
            {
                var c = s[i];
                if (c >= '0' && c <= '9')
                    result = (result << 4) + c - '0';
                else if (c >= 'A' && c <= 'F')
                    result = (result << 4) + (c - 'A' + 10);
                else if (c >= 'a' && c <= 'f')
                    result = (result << 4) + (c - 'a' + 10);
                else
                {
                    result = 0;
                    return false;
                }
            }
            return true;
        }

        public static bool TryParseHex(string s, int startIndex, int length, out int result)
        {
            result = 0;
            for (var end = startIndex + length; startIndex < end; startIndex++)
            {
                var c = s[startIndex];
                if (c >= '0' && c <= '9')
                    result = (result << 4) + c - '0';
                else if (c >= 'A' && c <= 'F')
                    result = (result << 4) + (c - 'A' + 10);
                else if (c >= 'a' && c <= 'f')
                    result = (result << 4) + (c - 'a' + 10);
                else
                {
                    result = 0;
                    return false;
                }
            }
            return true;
        }
    }
}
