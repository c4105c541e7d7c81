/*
 * Parses decimal and hexadecimal digit runs the same way IntEx does, but into long, so runs too
 * long for int still fit. On any non-digit, result is reset to 0 and false is returned.
 */
namespace CDRLib.Shared
{
    public static class LongEx
    {
        /// <summary>
        /// Empty input returns true with result 0, and a sign or a space fails.
        /// </summary>
        public static bool TryParse(string s, out long result)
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

        public static bool TryParseHex(string s, out long result)
        {
            result = 0;
            // Unlike TryParse, an empty string is rejected. "FF" gives 15, then 15 × 16 + 15 =
            // 255.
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

        /// <summary>
        /// The slice form has no empty check, so a length of 0 returns true with 0.
        /// </summary>
        public static bool TryParseHex(string s, int startIndex, int length, out long result)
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
