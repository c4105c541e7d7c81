/*
 * Maps integer circle codes to display strings. The constants number each circle from 0 (Unknown)
 * to 23, and each array holds one string per code at that same index, so turning a code into text
 * is plain array indexing. Name reads the full names and CircleNameAndroid reads shorter labels.
 * Abbreviations holds an uppercase code per circle in the same order. Adding a circle means adding
 * a constant, putting a string at the matching position in all three arrays, and raising
 * NUM_CIRCLES.
 */
namespace CDRLib.Shared
{
    public static class Circle
    {
        public const int Unknown = 0;
        /// <summary>
        /// The values run from 1 to 23 without gaps, in the same order as the arrays below.
        /// NUM_CIRCLES is one past the last code, so it equals each array's length, and
        /// CircleOperator sizes its cache with it.
        /// </summary>
        public const int AP = 1, AS = 2, BR = 3, CH = 4, DL = 5, GJ = 6,
            HR = 7, HP = 8, JK = 9, KA = 10, KL = 11, KO = 12, MP = 13,
            MH = 14, MU = 15, NE = 16, OR = 17, PB = 18, RJ = 19,
            TN = 20, UE = 21, UW = 22, WB = 23, NUM_CIRCLES = 24;

        /// <summary>
        /// -1, the value CircleOperator.NA uses, gives the same "N/A" text as
        /// CircleOperator.NA_STR. Any other value is used directly as an index, so a value outside
        /// 0..23 throws IndexOutOfRangeException. Example: Name(Circle.KA) reads Circles[10],
        /// "Karnataka".
        /// </summary>
        public static string Name(int circle)
        {
            return circle == -1 ? "N/A" : Circles[circle];
        }

        /// <summary>
        /// This is an extension method on int, so a code can be written as
        /// Circle.MU.CircleNameAndroid(). Unlike Name, it has no -1 case.
        /// </summary>
        public static string CircleNameAndroid(this int circle)
        {
            return CirclesAndroid[circle];
        }

        public static readonly string[] Circles =
        {
            "Unknown",                                  // 0
            "Andhra Pradesh",                           // 1
            "Assam",                                    // 2
            "Bihar & Jharkhand",                        // 3
            "Chennai",                                  // 4
            "Delhi",                                    // 5
            "Gujarat",                                  // 6
            "Haryana",                                  // 7
            "Himachal Pradesh",                         // 8
            "Jammu & Kashmir",                          // 9
            "Karnataka",                                // 10
            "Kerala",                                   // 11
            "Kolkata",                                  // 12
            "Madhya Pradesh & Chhattisgarh",            // 13
            "Maharashtra",                              // 14
            "Mumbai",                                   // 15
            "North East",                               // 16
            "Orissa",                                   // 17
            "Punjab",                                   // 18
            "Rajasthan",                                // 19
            "Tamil Nadu",                               // 20
            "Uttar Pradesh (East)",                     // 21
            "Uttar Pradesh (West) & Uttarakhand",       // 22
            "West Bengal"                               // 23
        };

        public static readonly string[] Abbreviations =
        {
            "UNKNOWN",  // 0
            "AP",       // 1
            "AS",       // 2
            "BR",       // 3
            "CH",       // 4
            "DL",       // 5
            "GJ",       // 6
            "HR",       // 7
            "HP",       // 8
            "JK",       // 9
            "KA",       // 10
            "KL",       // 11
            "KO",       // 12
            "MP",       // 13
            "MH",       // 14
            "MU",       // 15
            "NE",       // 16
            "OR",       // 17
            "PB",       // 18
            "RJ",       // 19
            "TN",       // 20
            "UE",       // 21
            "UW",       // 22
            "WB"        // 23
        };

        /// <summary>
        /// Same positions as Circles, with shorter labels at 13, 21 and 22.
        /// </summary>
        public static readonly string[] CirclesAndroid =
        {
            "Unknown",              // 0
            "Andhra Pradesh",       // 1
            "Assam",                // 2
            "Bihar & Jharkhand",    // 3
            "Chennai",              // 4
            "Delhi",                // 5
            "Gujarat",              // 6
            "Haryana",              // 7
            "Himachal Pradesh",     // 8
            "Jammu & Kashmir",      // 9
            "Karnataka",            // 10
            "Kerala",               // 11
            "Kolkata",              // 12
            "MP & Chhattisgarh",    // 13
            "Maharashtra",          // 14
            "Mumbai",               // 15
            "North East",           // 16
            "Orissa",               // 17
            "Punjab",               // 18
            "Rajasthan",            // 19
            "Tamil Nadu",           // 20
            "UP (East)",            // 21
            "UP (West) & Uttarakhand",  // 22
            "West Bengal"           // 23
        };
    }
}
