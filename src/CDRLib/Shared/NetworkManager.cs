/*
 * Holds a fixed table of Indian mobile networks and two lookups built from it. One lookup is keyed
 * by MCC and MNC and is used by Network's parsers; the other is keyed by circle and operator for
 * the reverse direction. Each dictionary packs its pair of numbers into one int key and is built
 * once, at type initialization, from the list. TryGetValueFromMccMnc and
 * TryGetValueFromCircleOperator wrap them and return false when a key is absent.
 */
using System.Collections.Generic;
using System.Linq;

namespace CDRLib.Shared
{
    /// <summary>
    /// Static fields initialize in textual order, so Networks must stay declared above the two
    /// dictionaries; if it moved below them, ToDictionary would get a null list and type
    /// initialization would fail. Networks is a public List and can still be changed later, but
    /// neither dictionary sees such changes: an entry added to or removed from the list after
    /// startup is invisible to both lookups.
    /// </summary>
    public static class NetworkManager
    {
        /// <summary>
        /// This is the largest MNC in the table and is also the MNC of its last entry; the 404
        /// block uses only two-digit MNCs, so 932 bounds both MCCs. Every MNC has to stay below
        /// 1000 for the MCC × 1000 + MNC key to be unique. An MNC of 1000 under 404 would give
        /// 405000, the same key as 405/0.
        /// </summary>
        public const int Max_MNC = 932;

        /// <summary>
        /// Entries are grouped by MCC, 404 then 405, and sorted by MNC within each group; the order
        /// does not affect lookups. All 404 MNCs have two digits, while 405 mixes two-digit ones (1
        /// to 70) with three-digit ones (750 to 932). Network.TryParse tries a two-digit 405 MNC
        /// before a three-digit one. So a three-digit MNC is reachable from text only when its
        /// first two digits are not themselves a 405 MNC here: 854 works because 85 is absent, but
        /// adding 405/85 would hide 850 to 859. 228 is only the list's starting capacity.
        /// </summary>
        public static readonly List<Network> Networks = new List<Network>(228)
        {
            // India (404)

            new Network(404, 1, Circle.HR, Operator.Vodafone),
            new Network(404, 2, Circle.PB, Operator.Airtel),
            new Network(404, 3, Circle.HP, Operator.Airtel),
            new Network(404, 4, Circle.DL, Operator.Idea),
            new Network(404, 5, Circle.GJ, Operator.Vodafone),
            new Network(404, 7, Circle.AP, Operator.Idea),
            new Network(404, 9, Circle.AS, Operator.Reliance),
            new Network(404, 10, Circle.DL, Operator.Airtel),
            new Network(404, 11, Circle.DL, Operator.Vodafone),
            new Network(404, 12, Circle.HR, Operator.Idea),
            new Network(404, 13, Circle.AP, Operator.Vodafone),
            new Network(404, 14, Circle.PB, Operator.Idea),
            new Network(404, 15, Circle.UE, Operator.Vodafone),
            new Network(404, 16, Circle.NE, Operator.Airtel),
            new Network(404, 17, Circle.WB, Operator.Aircel),
            new Network(404, 18, Circle.HP, Operator.Reliance),
            new Network(404, 19, Circle.KL, Operator.Idea),
            new Network(404, 20, Circle.MU, Operator.Vodafone),
            new Network(404, 21, Circle.MU, Operator.Loop),
            new Network(404, 22, Circle.MH, Operator.Idea),
            new Network(404, 24, Circle.GJ, Operator.Idea),
            new Network(404, 25, Circle.BR, Operator.Aircel),
            new Network(404, 27, Circle.MH, Operator.Vodafone),
            new Network(404, 28, Circle.OR, Operator.Aircel),
            new Network(404, 29, Circle.AS, Operator.Aircel),
            new Network(404, 30, Circle.KO, Operator.Vodafone),
            new Network(404, 31, Circle.KO, Operator.Airtel),
            new Network(404, 33, Circle.NE, Operator.Aircel),
            new Network(404, 34, Circle.HR, Operator.BSNL),
            new Network(404, 35, Circle.HP, Operator.Aircel),
            new Network(404, 36, Circle.BR, Operator.Reliance),
            new Network(404, 37, Circle.JK, Operator.Aircel),
            new Network(404, 38, Circle.AS, Operator.BSNL),
            new Network(404, 39, Circle.DL, Operator.BSNL),
            new Network(404, 40, Circle.CH, Operator.Airtel),
            new Network(404, 41, Circle.CH, Operator.Aircel),
            new Network(404, 42, Circle.TN, Operator.Aircel),
            new Network(404, 43, Circle.TN, Operator.Vodafone),
            new Network(404, 44, Circle.KA, Operator.Idea),
            new Network(404, 45, Circle.KA, Operator.Airtel),
            new Network(404, 46, Circle.KL, Operator.Vodafone),
            new Network(404, 49, Circle.AP, Operator.Airtel),
            new Network(404, 50, Circle.NE, Operator.Reliance),
            new Network(404, 51, Circle.HP, Operator.BSNL),
            new Network(404, 52, Circle.OR, Operator.Reliance),
            new Network(404, 53, Circle.PB, Operator.BSNL),
            new Network(404, 54, Circle.UW, Operator.BSNL),
            new Network(404, 55, Circle.UE, Operator.BSNL),
            new Network(404, 56, Circle.UW, Operator.Idea),
            new Network(404, 57, Circle.GJ, Operator.BSNL),
            new Network(404, 58, Circle.MP, Operator.BSNL),
            new Network(404, 59, Circle.RJ, Operator.BSNL),
            new Network(404, 60, Circle.RJ, Operator.Vodafone),
            new Network(404, 62, Circle.JK, Operator.BSNL),
            new Network(404, 64, Circle.CH, Operator.BSNL),
            new Network(404, 65, Circle.MU, Operator.BSNL),
            new Network(404, 66, Circle.MH, Operator.BSNL),
            new Network(404, 67, Circle.MP, Operator.Reliance),
            new Network(404, 68, Circle.DL, Operator.MTNL),
            new Network(404, 69, Circle.MU, Operator.MTNL),
            new Network(404, 70, Circle.RJ, Operator.Airtel),
            new Network(404, 71, Circle.KA, Operator.BSNL),
            new Network(404, 72, Circle.KL, Operator.BSNL),
            new Network(404, 73, Circle.AP, Operator.BSNL),
            new Network(404, 74, Circle.WB, Operator.BSNL),
            new Network(404, 75, Circle.BR, Operator.BSNL),
            new Network(404, 76, Circle.OR, Operator.BSNL),
            new Network(404, 77, Circle.NE, Operator.BSNL),
            new Network(404, 78, Circle.MP, Operator.Idea),
            new Network(404, 80, Circle.TN, Operator.BSNL),
            new Network(404, 81, Circle.KO, Operator.BSNL),
            new Network(404, 82, Circle.HP, Operator.Idea),
            new Network(404, 83, Circle.KO, Operator.Reliance),
            new Network(404, 84, Circle.CH, Operator.Vodafone),
            new Network(404, 85, Circle.WB, Operator.Reliance),
            new Network(404, 86, Circle.KA, Operator.Vodafone),
            new Network(404, 87, Circle.RJ, Operator.Idea),
            new Network(404, 88, Circle.PB, Operator.Vodafone),
            new Network(404, 89, Circle.UE, Operator.Idea),
            new Network(404, 90, Circle.MH, Operator.Airtel),
            new Network(404, 91, Circle.KO, Operator.Aircel),
            new Network(404, 92, Circle.MU, Operator.Airtel),
            new Network(404, 93, Circle.MP, Operator.Airtel),
            new Network(404, 94, Circle.TN, Operator.Airtel),
            new Network(404, 95, Circle.KL, Operator.Airtel),
            new Network(404, 96, Circle.HR, Operator.Airtel),
            new Network(404, 97, Circle.UW, Operator.Airtel),
            new Network(404, 98, Circle.GJ, Operator.Airtel),

            // India (405)

            new Network(405, 1, Circle.AP, Operator.Reliance),
            new Network(405, 5, Circle.DL, Operator.Reliance),
            new Network(405, 6, Circle.GJ, Operator.Reliance),
            new Network(405, 7, Circle.HR, Operator.Reliance),
            new Network(405, 9, Circle.JK, Operator.Reliance),
            new Network(405, 10, Circle.KA, Operator.Reliance),
            new Network(405, 11, Circle.KL, Operator.Reliance),
            new Network(405, 13, Circle.MH, Operator.Reliance),
            new Network(405, 15, Circle.MU, Operator.Reliance),
            new Network(405, 18, Circle.PB, Operator.Reliance),
            new Network(405, 19, Circle.RJ, Operator.Reliance),
            new Network(405, 20, Circle.TN, Operator.Reliance),
            new Network(405, 21, Circle.UE, Operator.Reliance),
            new Network(405, 22, Circle.UW, Operator.Reliance),
            new Network(405, 24, Circle.PB, Operator.Ping),
            new Network(405, 25, Circle.AP, Operator.Tata),
            new Network(405, 26, Circle.AS, Operator.Tata),
            new Network(405, 27, Circle.BR, Operator.Tata),
            new Network(405, 28, Circle.CH, Operator.Tata),
            new Network(405, 29, Circle.DL, Operator.Tata),
            new Network(405, 30, Circle.GJ, Operator.Tata),
            new Network(405, 31, Circle.HR, Operator.Tata),
            new Network(405, 32, Circle.HP, Operator.Tata),
            new Network(405, 33, Circle.JK, Operator.Tata),
            new Network(405, 34, Circle.KA, Operator.Tata),
            new Network(405, 35, Circle.KL, Operator.Tata),
            new Network(405, 36, Circle.KO, Operator.Tata),
            new Network(405, 37, Circle.MH, Operator.Tata),
            new Network(405, 38, Circle.MP, Operator.Tata),
            new Network(405, 39, Circle.MU, Operator.Tata),
            new Network(405, 40, Circle.NE, Operator.Tata),
            new Network(405, 41, Circle.OR, Operator.Tata),
            new Network(405, 42, Circle.PB, Operator.Tata),
            new Network(405, 43, Circle.RJ, Operator.Tata),
            new Network(405, 44, Circle.TN, Operator.Tata),
            new Network(405, 45, Circle.UE, Operator.Tata),
            new Network(405, 46, Circle.UW, Operator.Tata),
            new Network(405, 47, Circle.WB, Operator.Tata),
            new Network(405, 51, Circle.WB, Operator.Airtel),
            new Network(405, 52, Circle.BR, Operator.Airtel),
            new Network(405, 53, Circle.OR, Operator.Airtel),
            new Network(405, 54, Circle.UE, Operator.Airtel),
            new Network(405, 55, Circle.JK, Operator.Airtel),
            new Network(405, 56, Circle.AS, Operator.Airtel),
            new Network(405, 66, Circle.UW, Operator.Vodafone),
            new Network(405, 67, Circle.WB, Operator.Vodafone),
            new Network(405, 70, Circle.BR, Operator.Idea),
            new Network(405, 750, Circle.JK, Operator.Vodafone),
            new Network(405, 751, Circle.AS, Operator.Vodafone),
            new Network(405, 752, Circle.BR, Operator.Vodafone),
            new Network(405, 753, Circle.OR, Operator.Vodafone),
            new Network(405, 754, Circle.HP, Operator.Vodafone),
            new Network(405, 755, Circle.NE, Operator.Vodafone),
            new Network(405, 756, Circle.MP, Operator.Vodafone),
            new Network(405, 799, Circle.MU, Operator.Idea),
            new Network(405, 800, Circle.DL, Operator.Aircel),
            new Network(405, 801, Circle.AP, Operator.Aircel),
            new Network(405, 802, Circle.GJ, Operator.Aircel),
            new Network(405, 803, Circle.KA, Operator.Aircel),
            new Network(405, 804, Circle.MH, Operator.Aircel),
            new Network(405, 805, Circle.MU, Operator.Aircel),
            new Network(405, 806, Circle.RJ, Operator.Aircel),
            new Network(405, 807, Circle.HR, Operator.Aircel),
            new Network(405, 808, Circle.MP, Operator.Aircel),
            new Network(405, 809, Circle.KL, Operator.Aircel),
            new Network(405, 810, Circle.UE, Operator.Aircel),
            new Network(405, 811, Circle.UW, Operator.Aircel),
            new Network(405, 812, Circle.PB, Operator.Aircel),
            new Network(405, 813, Circle.HR, Operator.Uninor),
            new Network(405, 814, Circle.HP, Operator.Uninor),
            new Network(405, 815, Circle.JK, Operator.Uninor),
            new Network(405, 816, Circle.PB, Operator.Uninor),
            new Network(405, 817, Circle.RJ, Operator.Uninor),
            new Network(405, 818, Circle.UW, Operator.Uninor),
            new Network(405, 819, Circle.AP, Operator.Uninor),
            new Network(405, 820, Circle.KA, Operator.Uninor),
            new Network(405, 821, Circle.KL, Operator.Uninor),
            new Network(405, 822, Circle.KO, Operator.Uninor),
            new Network(405, 823, Circle.AP, Operator.Videocon),
            new Network(405, 824, Circle.AS, Operator.Videocon),
            new Network(405, 825, Circle.BR, Operator.Videocon),
            new Network(405, 826, Circle.DL, Operator.Videocon),
            new Network(405, 827, Circle.GJ, Operator.Videocon),
            new Network(405, 828, Circle.HR, Operator.Videocon),
            new Network(405, 829, Circle.HP, Operator.Videocon),
            new Network(405, 830, Circle.JK, Operator.Videocon),
            new Network(405, 831, Circle.KA, Operator.Videocon),
            new Network(405, 832, Circle.KL, Operator.Videocon),
            new Network(405, 833, Circle.KO, Operator.Videocon),
            new Network(405, 834, Circle.MP, Operator.Videocon),
            new Network(405, 835, Circle.MH, Operator.Videocon),
            new Network(405, 836, Circle.MU, Operator.Videocon),
            new Network(405, 837, Circle.NE, Operator.Videocon),
            new Network(405, 838, Circle.OR, Operator.Videocon),
            new Network(405, 839, Circle.RJ, Operator.Videocon),
            new Network(405, 840, Circle.WB, Operator.Jio),
            new Network(405, 841, Circle.UE, Operator.Videocon),
            new Network(405, 842, Circle.UW, Operator.Videocon),
            new Network(405, 843, Circle.WB, Operator.Videocon),
            new Network(405, 844, Circle.DL, Operator.Uninor),
            new Network(405, 845, Circle.AS, Operator.Idea),
            new Network(405, 846, Circle.JK, Operator.Idea),
            new Network(405, 848, Circle.KO, Operator.Idea),
            new Network(405, 849, Circle.NE, Operator.Idea),
            new Network(405, 850, Circle.OR, Operator.Idea),
            new Network(405, 852, Circle.TN, Operator.Idea),
            new Network(405, 853, Circle.WB, Operator.Idea),
            new Network(405, 854, Circle.AP, Operator.Jio),
            new Network(405, 855, Circle.AS, Operator.Jio),
            new Network(405, 856, Circle.BR, Operator.Jio),
            new Network(405, 857, Circle.GJ, Operator.Jio),
            new Network(405, 858, Circle.HR, Operator.Jio),
            new Network(405, 859, Circle.HP, Operator.Jio),
            new Network(405, 860, Circle.JK, Operator.Jio),
            new Network(405, 861, Circle.KA, Operator.Jio),
            new Network(405, 862, Circle.KL, Operator.Jio),
            new Network(405, 863, Circle.MP, Operator.Jio),
            new Network(405, 864, Circle.MH, Operator.Jio),
            new Network(405, 865, Circle.NE, Operator.Jio),
            new Network(405, 866, Circle.OR, Operator.Jio),
            new Network(405, 867, Circle.PB, Operator.Jio),
            new Network(405, 868, Circle.RJ, Operator.Jio),
            new Network(405, 869, Circle.TN, Operator.Jio),
            new Network(405, 870, Circle.UW, Operator.Jio),
            new Network(405, 871, Circle.UE, Operator.Jio),
            new Network(405, 872, Circle.DL, Operator.Jio),
            new Network(405, 873, Circle.KO, Operator.Jio),
            new Network(405, 874, Circle.MU, Operator.Jio),
            new Network(405, 875, Circle.AS, Operator.Uninor),
            new Network(405, 876, Circle.BR, Operator.Uninor),
            new Network(405, 877, Circle.NE, Operator.Uninor),
            new Network(405, 878, Circle.OR, Operator.Uninor),
            new Network(405, 879, Circle.UE, Operator.Uninor),
            new Network(405, 880, Circle.WB, Operator.Uninor),
            new Network(405, 925, Circle.TN, Operator.Uninor),
            new Network(405, 926, Circle.MU, Operator.Uninor),
            new Network(405, 927, Circle.GJ, Operator.Uninor),
            new Network(405, 928, Circle.MP, Operator.Uninor),
            new Network(405, 929, Circle.MH, Operator.Uninor),
            new Network(405, Max_MNC, Circle.PB, Operator.Videocon),
        };

        /// <summary>
        /// The key is MCC × 1000 + MNC, so 405 and 854 give 405854. ToDictionary throws on a
        /// repeated key, so a second entry with the same MCC and MNC makes the whole class fail to
        /// initialize instead of shadowing the first. This dictionary is public and mutable.
        /// Entries put into it directly are found by TryGetValueFromMccMnc but never reach the
        /// reverse lookup or the list.
        /// </summary>
        public static readonly Dictionary<int, Network> MccMncDict = Networks.ToDictionary(n => n.Mcc * 1000 + n.Mnc);
        /// <summary>
        /// The key is circle × 100 + operator, so Karnataka (10) with Jio (16) gives 1016, the
        /// entry 405/861. Operator codes stay below 100, so distinct pairs never share a key. Each
        /// circle/operator pair appears at most once in the table. A second network for the same
        /// pair would make ToDictionary throw during type initialization, so a new entry for an
        /// existing pair cannot simply be appended.
        /// </summary>
        static readonly Dictionary<int, Network> CircleOperatorDict = Networks.ToDictionary(n => n.Circle * 100 + n.Operator);

        /// <summary>
        /// Leading zeros are gone by the time this runs: Network.TryParse turns "40401" into 404
        /// and 1, giving key 404001, Vodafone in Haryana. TryGetValueFromMccMnc(405, 932, ...)
        /// computes 405932 and returns the Punjab Videocon entry. A pair missing from the table,
        /// such as 404/6, returns false with network set to null.
        /// </summary>
        public static bool TryGetValueFromMccMnc(int mcc, int mnc, out Network network)
        {
            return MccMncDict.TryGetValue(mcc * 1000 + mnc, out network);
        }

        /// <summary>
        /// The key is computed as in CircleOperatorDict, so Circle.PB (18) with Operator.Ping (8)
        /// gives 1808 and returns 405/24. Not every pair has an entry: Jio has none for Chennai
        /// (key 416), and Unknown codes never appear. Callers must therefore handle false and a
        /// null network.
        /// </summary>
        public static bool TryGetValueFromCircleOperator(int circle, int @operator, out Network network)
        {
            return CircleOperatorDict.TryGetValue(circle * 100 + @operator, out network);
        }
    }
}
