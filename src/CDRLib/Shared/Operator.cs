/*
 * Maps integer operator codes to display strings the same way Circle does for circles. The
 * constants number the operators from 0 (Unknown) to 16, and each array keeps one string per code
 * at that index, so lookups are plain indexing.
 */
namespace CDRLib.Shared
{
    public static class Operator
    {
        public const int Unknown = 0;
        /// <summary>
        /// The values run from 1 to 16 without gaps. NUM_OPERATORS equals each array's length and
        /// is the stride CircleOperator uses. A new operator therefore needs a constant here, a
        /// string at the same position in all three arrays, and a higher count.
        /// </summary>
        public const int Aircel = 1, Airtel = 2, BSNL = 3, Idea = 4, Loop = 5,
            MTNL = 6, MTS = 7, Ping = 8, Reliance = 9, Tata = 10, Uninor = 11,
            Videocon = 12, Vodafone = 13, Etisalat = 14, STEL = 15, Jio = 16,
            NUM_OPERATORS = 17;

        /// <summary>
        /// -1 gives "N/A". Every other value indexes Operators directly and throws outside 0..16;
        /// for example, Name(Operator.Tata) is "Tata Docomo".
        /// </summary>
        public static string Name(int @operator)
        {
            return @operator == -1 ? "N/A" : Operators[@operator];
        }

        /// <summary>
        /// This is an extension on int with no -1 case, and it reads the shorter list.
        /// </summary>
        public static string OperatorNameAndroid(this int @operator)
        {
            return OperatorsAndroid[@operator];
        }

        public static readonly string[] Operators =
        {
            "Unknown",          // 0
            "Aircel",           // 1
            "Airtel",           // 2
            "BSNL",             // 3
            "Idea",             // 4
            "Loop",             // 5
            "MTNL",             // 6
            "MTS",              // 7
            "Ping Mobile",      // 8
            "Reliance",         // 9
            "Tata Docomo",      // 10
            "Uninor",           // 11
            "Videocon",         // 12
            "Vodafone",         // 13
            "Etisalat",         // 14
            "STel",             // 15
            "Jio"               // 16
        };

        public static readonly string[] Abbreviations =
        {
            "UNKNOWN",      // 0
            "AIRCEL",       // 1
            "AIRTEL",       // 2
            "BSNL",         // 3
            "IDEA",         // 4
            "LOOP",         // 5
            "MTNL",         // 6
            "MTS",          // 7
            "PINGMOBILE",   // 8
            "RELIANCE",     // 9
            "TATADOCOMO",   // 10
            "UNINOR",       // 11
            "VIDEOCON",     // 12
            "VODAFONE",     // 13
            "ETISALAT",     // 14
            "STEL",         // 15
            "JIO"           // 16
        };

        /// <summary>
        /// Differs from Operators only at 8 and 10, where shorter names are used.
        /// </summary>
        public static readonly string[] OperatorsAndroid =
        {
            "Unknown",              // 0
            "Aircel",               // 1
            "Airtel",               // 2
            "BSNL",                 // 3
            "Idea",                 // 4
            "Loop",                 // 5
            "MTNL",                 // 6
            "MTS",                  // 7
            "Ping",                 // 8
            "Reliance",             // 9
            "Tata",                 // 10
            "Uninor",               // 11
            "Videocon",             // 12
            "Vodafone",             // 13
            "Etisalat",             // 14
            "STel",                 // 15
            "Jio"                   // 16
        };
    }
}
