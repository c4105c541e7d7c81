/*
 * Holds one mobile network's MCC, MNC, circle and operator. It turns text that starts with an
 * MCC/MNC into the matching entry from NetworkManager's table.
 */
using System;

namespace CDRLib.Shared
{
    public class Network
    {
        public const int MIN_MCC_MNC_LENGTH = 5;

        public readonly int Mcc, Mnc, Circle, Operator;

        public Network(int mcc, int mnc, int circle, int @operator)
        {
            Mcc = mcc;
            Mnc = mnc;
            Circle = circle;
            Operator = @operator;
        }

        public static bool TryParse(string s, out Network network)
        {
            int length;
            return TryParse(s, out network, out length);
        }

        /// <summary>
        /// Reads a 3-digit MCC and accepts only 404 or 405, then tries a 2-digit MNC. Only for 405
        /// does it fall back to 3 digits, and length reports how many characters were consumed.
        /// Example: "405854..." finds no 405/85, then finds 405/854, Jio in Andhra Pradesh, with
        /// length 6.
        /// </summary>
        public static bool TryParse(string s, out Network network, out int length)
        {
            network = null;
            length = 0;

            if (s == null || s.Length < MIN_MCC_MNC_LENGTH) return false;

            int mcc, mnc;
            if (IntEx.TryParse(s, 0, 3, out mcc) && (mcc == 404 || mcc == 405))
            {
                if (IntEx.TryParse(s, 3, 2, out mnc) &&
                    NetworkManager.TryGetValueFromMccMnc(mcc, mnc, out network))
                {
                    length = 5;
                    return true;
                }
                if (mcc == 405 && s.Length > 5 && IntEx.TryParse(s, 3, 3, out mnc) &&
                    NetworkManager.TryGetValueFromMccMnc(mcc, mnc, out network))
                {
                    length = 6;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Expects MCC and MNC as separate fields split on '-' or '_', as in "405-854". Fields
        /// after the second are ignored.
        /// </summary>
        public static bool TryParseEx(string s, out Network network)
        {
            network = null;
            var values = s.Split(Separators);
            int mcc, mnc;
            if (values.Length >= 2 &&
                IntEx.TryParse(values[0], out mcc) &&
                IntEx.TryParse(values[1], out mnc) &&
                NetworkManager.TryGetValueFromMccMnc(mcc, mnc, out network))
            {
                return true;
            }
            return false;
        }

        public static char[] Separators = { '-', '_' };
    }
}
